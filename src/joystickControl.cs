/*
 * Disables itself in Start, so its empty Update is never called.
 */
using UnityEngine;

public class joystickControl : MonoBehaviour {

	float prevX;
	float prevY;

	bool ButtonSquare;
	bool ButtonTriangle;
	bool ButtonCircle;
	bool ButtonX;

	// joystick specific
	string joystickName;

	bool haveJoystick;

	void Start () {
		enabled = false;
	}
	
	void Update () {
	}
}
