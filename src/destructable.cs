/*
 * Gives a prop the "Obstacle" tag and knocks it loose when a contact faster than 1.4 comes from
 * anything but an "Animal". Knocking it loose turns physics on, plays any attached sound and
 * clears the tag. Once both the prop and its start spot are more than 60 units from
 * Main.instance.humanControl, it is put back and armed again.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class destructable : MonoBehaviour {

	Vector3 initPos;
	Quaternion initRot;
	bool canCrash = true;

	void Start () {
		initPos = transform.position;
		initRot = transform.rotation;
		// The tag is what carController.checkImpact tests for, so an intact prop counts as an
		// obstacle.
		tag = "Obstacle";
	}

	public void OnCollisionEnter (Collision col) {
		// Only the first contact point's collider is tested for the "Animal" tag.
		if (canCrash && col.contacts[0].otherCollider.tag != "Animal") {
			if (col.relativeVelocity.magnitude > 1.4f) {
				rigidbody.isKinematic = false;

				AudioSource aud = GetComponent<AudioSource> ();
				if (aud != null) {
					aud.Play ();
				}
				tag = "Untagged";
				canCrash = false;
			}
		}
	}

	void Update () {
		if (canCrash) {
			return;
		}

		// reset the object once the player is far from both its current and initial position
		float dist = (transform.position - Main.instance.humanControl.transform.position).magnitude;
		// Restoring out of sight needs the current spot at 60 or more and the start spot beyond
		// 60, so a prop knocked back near home stays put while the player is close.
		if (dist >= 60f) {
			Vector3 vec = initPos - Main.instance.humanControl.transform.position;
			if (vec.magnitude > 60f) {
				tag = "Obstacle";
				rigidbody.isKinematic = true;
				transform.position = initPos;
				transform.rotation = initRot;
				canCrash = true;
			}
		}
	}
}
