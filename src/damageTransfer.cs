/*
 * Relays collisions on this object's collider to a carController's checkImpact, on the first
 * contact and on every frame the contact lasts.
 */
using UnityEngine;

public class damageTransfer : MonoBehaviour {

	public carController transferTarget;

	void Start () {
	}

	public void OnCollisionEnter (Collision col) {
		transferTarget.checkImpact(col);
	}

	public void OnCollisionStay (Collision col) {
		transferTarget.checkImpact(col);
	}
	
	void Update () {
	}
}
