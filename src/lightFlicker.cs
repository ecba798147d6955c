/*
 * Blinks the renderer, flipping state every delay seconds; Start shows the initial state and the
 * first flip comes after a full delay.
 */
using UnityEngine;

public class lightFlicker : MonoBehaviour {

	public bool state = true;
	public float delay = 0.3f;

	float timer;

	void Start () {
		timer = delay;
		renderer.enabled = state;
	}
	
	void Update () {
		if (timer <= 0f) {
			state = !state;
			renderer.enabled = state;
			timer = delay;
		} else {
			timer -= Time.deltaTime;
		}
	}
}
