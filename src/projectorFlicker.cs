/*
 * Switches the Projector component on and off every delay seconds; state is first applied at the
 * first toggle, not in Start.
 */
using UnityEngine;

public class projectorFlicker : MonoBehaviour {

	public bool state = true;
	public float delay = 0.3f;
	
	float timer;
	Projector obj;

	void Start () {
		timer = delay;
		obj = GetComponent<Projector>();
	}
	
	void Update () {
		if (timer <= 0f) {
			state = !state;
			obj.enabled = state;
			timer = delay;
		} else {
			timer -= Time.deltaTime;
		}
	}
}
