/*
 * Alternates a Light between onIntensity and offIntensity, with the first switch after
 * initialTimer seconds and later ones every delay seconds.
 */
using UnityEngine;

public class emergencyLight : MonoBehaviour {

	public float initialTimer;
	public float delay = 0.3f;
	public float offIntensity = 0.2f;
	public float onIntensity = 1f;
	public bool isOn = true;

	private float timer;
	private Light light;

	void Start () {
		timer = initialTimer;
		light = GetComponent<Light>();
		updateLightState();
	}

	/// <summary>
	/// Applies isOn and then flips it, so isOn holds the state to apply next; Start with isOn true
	/// shows onIntensity and leaves isOn false.
	/// </summary>
	void updateLightState () {
		if (isOn) {
			light.intensity = onIntensity;
		} else {
			light.intensity = offIntensity;
		}
		isOn = !isOn;
	}
	
	void Update () {
		if (timer <= 0f) {
			updateLightState();
			timer = delay;
		} else {
			timer -= Time.deltaTime;
		}
	}
}
