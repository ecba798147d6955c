/*
 * Moves a CharacterController in first person: the setters store 0 or 1 per direction, and Update
 * walks along the forward flag only. One touch that begins on the left three quarters of the
 * screen is tracked for aiming. Its horizontal drag turns the body, and its vertical drag tilts
 * sniperCamera within -80 to 60 degrees. Recoil offsets decay each frame. Main.instance.gameCam is
 * then copied from sniperCamera with a small bob while walking.
 */
using UnityEngine;

public class humanController : MonoBehaviour {
	
	CharacterController controller;
	public Transform sniperCamera;

	float forward;
	float back;
	float left;
	float right;
	float rotateHori;
	float rotateVert;

	public float recoilY;
	public float recoilX;

	Vector3 euler = Vector3.zero;

	float bodyShake;
	/// <summary>
	/// A value of -1 means no finger is tracked; it is reset whenever no touches remain or the
	/// tracked finger lifts.
	/// </summary>
	public int touchID = -1;
	public float aimAlter = 30f;

	void Start () {
		controller = GetComponent<CharacterController> ();
		Main.instance.humanControl = this;
	}

	public void setForward (bool value) {
		if (value) {
			forward = 1f;
		} else {
			forward = 0f;
		}
	}

	public void setBack (bool value) {
		if (value) {
			back = 1f;
		} else {
			back = 0f;
		}
	}

	public void setLeft (bool value) {
		if (value) {
			left = 1f;
		} else {
			left = 0f;
		}
	}

	public void setRight (bool value) {
		if (value) {
			right = 1f;
		} else {
			right = 0f;
		}
	}

	void Update () {
		Vector3 vec = transform.forward * forward;

		int tCount = Input.touchCount;
		if (tCount == 0) {
			touchID = -1;
		}
		while (tCount > 0) {
			tCount--;
			Touch touch = Input.touches[tCount];
			switch(touch.phase) {
			case TouchPhase.Began:
				if (touchID == -1) {
					if (touch.position.x < Screen.width * 0.75f) {
						touchID = touch.fingerId;
					}
				}
				break;
			case TouchPhase.Moved:
				if (touch.fingerId == touchID) {
					// rotateHori is replaced, not added up, and is zeroed after use. For example
					// aimAlter 30, a drag of 2 pixels and 0.016 s give 0.96 degrees of turn.
					rotateHori = aimAlter * touch.deltaPosition.x * Time.deltaTime;
					// Vertical aim builds up over frames and is clamped, with an upward drag
					// lowering the angle.
					rotateVert = Mathf.Clamp(rotateVert - aimAlter * touch.deltaPosition.y * Time.deltaTime, -80f, 60f);
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (touch.fingerId == touchID) {
					touchID = -1;
				}
				break;
			}
		}

		// head and body moves
		if (forward > 0f) {
			// bodyShake gains 0.25 per walking frame, and its sine lifts the camera by up to 0.1
			// either way.
			bodyShake += 0.25f;
		}

		euler.x = rotateVert - recoilY;
		euler.y = recoilX;
		// Recoil loses 10% a frame, for example 5 becomes 4.5 and then 4.05.
		recoilY *= 0.9f;
		recoilX *= 0.9f;

		transform.Rotate (Vector3.up * rotateHori);
		rotateHori = 0f;
		// SimpleMove takes a speed per second (5 units, what 300 * deltaTime gave at 60 fps); it applies
		// gravity itself and ignores vertical speed.
		controller.SimpleMove (vec * 5f);

		// Update the viewports
		Main.instance.humanControl.sniperCamera.transform.localRotation = Quaternion.Euler(euler);
		Vector3 pos = sniperCamera.position;
		pos.y += Mathf.Sin(bodyShake) * 0.1f;
		Main.instance.gameCam.transform.position = pos;
		Main.instance.gameCam.transform.rotation = sniperCamera.rotation;
	}
}
