/*
 * Keeps the object at the midpoint of wheelR and wheelL every frame.
 */
using UnityEngine;

public class suspensionHandler : MonoBehaviour {

	public Transform wheelR;
	public Transform wheelL;

	void Start () {
	}
	
	void Update () {
		Vector3 vec = (wheelR.position + wheelL.position) / 2f;
		transform.position = vec;
	}
}
