/*
 * Keeps the object one unit above Main.instance.humanControl, flashes the light at random
 * intervals and spawns copies of rainDrop.
 */
using UnityEngine;

public class rainHandler : MonoBehaviour {

	public GameObject rainDrop;
	public Light light;

	private float intensity;
	private float delay;
	private float dropDelay;

	void Start () {
		light.intensity = intensity;
		// The first flash comes after 10 to 12 seconds and the first drop after 4 to 19 seconds.
		delay = 10f + Random.value * 2f;
		dropDelay = 4f + Random.value * 15f;
	}
	
	void Update () {
		transform.position = Main.instance.humanControl.transform.position + Vector3.up;

		if (delay <= 0f) {
			// A flash raises intensity to at least 1.6 to about 1.93 and never lowers it; later
			// gaps are 0 to 12 seconds.
			intensity = Mathf.Max (Random.value/3f + 1.6f, intensity);
			delay = Random.value * 12f;
		} else {
			delay -= Time.deltaTime;
		}

		if (dropDelay <= 0f) {
			Instantiate(rainDrop);
			dropDelay = 8f + Random.value * 5f;
		} else {
			dropDelay -= Time.deltaTime;

		}

		if (intensity > 0f) {
			// Intensity fades 6% per frame, for example 1.6 becomes 1.504 and then about 1.414.
			intensity *= 0.94f;
			light.intensity = intensity;
		}
	}
}
