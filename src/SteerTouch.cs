/*
 * Acts as an on-screen steering wheel. Update follows one finger that touched down within half the
 * screen width of the wheel's screen position. It turns that finger's angle about this point into
 * per-frame changes summed in totalRotation, clamped to ±450 degrees, and eases the shown rotation
 * 54% of the way there each frame.
 */
using UnityEngine;

public class SteerTouch : MonoBehaviour {
	private Vector2 pos;
	private int fingerID = -1;
	private float targetAngle = 0;
	private float prevAngle = 0;
	private float currentAngle = 0;
	private float distance;

	private float maxRotation = 450f;

	private float totalRotation;
	private float targetRotation;

	private float prevZ;

	void Start() {
		distance = Screen.width * 0.5f;
		Vector3 pos3d = Main.instance.UICam.ScreenCamera.WorldToScreenPoint(transform.position);
		pos = new Vector2(pos3d.x, pos3d.y);
	}

	void Update() {
		int cnt = Input.touchCount;

		if ( cnt == 0 ) {
			fingerID = -1;
			targetAngle = 0;
		} else {
			while ( cnt > 0 ) {
				cnt--;
				// Touches are scanned from last to first; only a Began touch can claim the wheel,
				// and only while none is held.
				Touch touch = Input.touches[cnt];

				switch ( touch.phase ) {
					case TouchPhase.Began:
					if ( fingerID == -1 ) {
						Vector2 check = (touch.position - pos);

						if ( check.magnitude < distance ) {
							fingerID = touch.fingerId;
							prevAngle = Mathf.Atan2(touch.position.y - pos.y, touch.position.x - pos.x);
						}
					} 
					break;

					case TouchPhase.Ended:
					case TouchPhase.Canceled:
					if ( fingerID == touch.fingerId ) {
						fingerID = -1;
						targetAngle = 0;
					}
					break;

					case TouchPhase.Moved:
					if ( fingerID == touch.fingerId ) {
						targetAngle = Mathf.Atan2(touch.position.y - pos.y, touch.position.x - pos.x) - prevAngle;
					}
					break;
				}
			}
		}

		if ( fingerID == -1 ) {
			prevZ = transform.rotation.eulerAngles.z;

			// With no finger the wheel returns 15 degrees per frame toward centre, independent of
			// frame time.
			totalRotation = Mathf.MoveTowards(totalRotation, 0, 15);
		} else {

			float newZ = targetAngle * Mathf.Rad2Deg;

			float deltaZ = prevZ - newZ;

			// Wrapping keeps one step within ±180 degrees: prevZ 170 and newZ -170 give 340,
			// reduced to -20.
			if ( deltaZ >= 180 ) {
				deltaZ -= 360;
			} else if ( deltaZ <= -180 ) {
				deltaZ += 360;
			}

			prevZ = newZ;

			totalRotation = Mathf.Clamp(totalRotation-deltaZ, -maxRotation, maxRotation);
		}

		targetRotation = Mathf.Lerp(targetRotation, totalRotation, 0.54f);

		Quaternion rot = Quaternion.Euler(Vector3.forward * targetRotation);
		
		transform.rotation = rot;
	}
}
