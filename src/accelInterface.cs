/*
 * Drives the car's throttle from a vertical slider. updateTouch clamps the touch's height above
 * the control to -1..1, draws the pointer at 1.5 times that, and sets throttle or brake from its
 * sign, swapped while CurrentGear is 0.
 */
using UnityEngine;

public class accelInterface : MonoBehaviour {
	public GameObject pointer;

	void Start () {
	
	}

	public void init() {
		gameObject.SetActive(true);
		
		float value = AdvanceCarController.instance.throttleInput;
		pointer.transform.localPosition = new Vector3(0, value*1.5f, -1);
	}

	public void updateTouch(Vector3 pos) {

		float value = Mathf.Clamp(pos.y - transform.position.y, -1, 1);

		pointer.transform.localPosition = new Vector3(0, value*1.5f, -1);

		// A value of exactly 0 counts as braking.
		bool forw = false, back = true;
		
		if ( value > 0 ) {
			forw = true;
			back = false;
		}

		if ( AdvanceCarController.instance.CarEngine.CurrentGear == 0 ) {
			forw = !forw;
			back = !back;
		}
		
		AdvanceCarController.instance.ThrottlePressed = forw;
		AdvanceCarController.instance.BrakePressed = back;
		
		AdvanceCarController.instance.throttleInput = value;
	}

	void Update () {
	
	}
}
