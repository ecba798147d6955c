/*
 * Each frame matches checker's rotation, then turns about local up by that rotation's angle in
 * degrees.
 */
using UnityEngine;

public class RotationError : MonoBehaviour {

	public Transform checker;
	
	void Start() {
	}
	
	void Update() {
		float angle = 0;
		Vector3 axis = Vector3.left;

		checker.rotation.ToAngleAxis(out angle, out axis);

		transform.rotation = checker.rotation;
		transform.Rotate(Vector3.up*angle);
	}
}
