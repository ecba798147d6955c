using UnityEngine;

public class MapPointer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// World position is scaled down 200 times into map space, with world z mapped to the map's
		// y.
		Vector3 pos = Main.instance.humanControl.transform.position;
		pos.x = pos.x/200f;
		pos.y = pos.z/200f;
		pos.z = -1;

		Vector3 forwards = Main.instance.humanControl.transform.forward;
		// Heading on the ground plane in degrees, measured from world x toward world z.
		float angle = Mathf.Atan2(forwards.z, forwards.x)*180/Mathf.PI;

		transform.localPosition = pos;
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
	}
}
