/*
 * Drives a steering UI for AdvanceCarController.instance. init draws the car's current steer on
 * two wheel graphics and on a steering wheel turned twelve times as far. updateTouch turns a
 * touch's x offset from this object into steerInput and redraws the graphics the same way.
 */
using UnityEngine;

public class steerInterface : MonoBehaviour {

	public GameObject pointer;
	public GameObject wheelLeft;
	public GameObject wheelRight;
	public GameObject steeringWheel;

	void Start () {
	}

	public void init () {
		gameObject.SetActive(true);

		float input = AdvanceCarController.instance.steer;
		// Positive steer rotates the graphics negatively about z, that is clockwise.
		Quaternion rot = Quaternion.Euler(new Vector3(0f,0f, AdvanceCarController.maxSteerAngle * -input));
		wheelLeft.transform.rotation = rot;
		wheelRight.transform.rotation = rot;
		steeringWheel.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, AdvanceCarController.maxSteerAngle * -input * 12f));
	}

	public void updateTouch (Vector3 pos) {
		// The offset is clamped to -1..1. For example a touch 0.4 to the right gives steering 0.4
		// and a pointer x of 0.6, and a touch 3 to the right gives 1.
		float newSteering = Mathf.Clamp(pos.x - transform.position.x, -1f, 1f);
		pointer.transform.localPosition = new Vector3(newSteering * 1.5f, 0f, -2f);

		AdvanceCarController.instance.steerInput = newSteering;
		Quaternion rot = Quaternion.Euler(new Vector3(0f,0f, AdvanceCarController.maxSteerAngle * -newSteering));
		wheelLeft.transform.rotation = rot;
		wheelRight.transform.rotation = rot;

		steeringWheel.transform.rotation = Quaternion.Euler(new Vector3(0f,0f, AdvanceCarController.maxSteerAngle * -newSteering * 12f));
	}
	
	void Update () {
	}
}
