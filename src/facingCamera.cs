/*
 * Turns the object each frame so it faces Main.instance.humanControl.
 */
using UnityEngine;

public class facingCamera : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		transform.LookAt(Main.instance.humanControl.transform.position);
	}
}
