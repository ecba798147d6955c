/*
 * Spins the object 10 degrees a frame about its local x-axis.
 */
using UnityEngine;

public class constantWheelTurn : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		transform.Rotate(Vector3.right * 10f);
	}
}
