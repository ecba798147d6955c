/*
 * Switches the camera between above-water and underwater presentation through trigger contact with
 * layer 4, Unity's built-in Water layer. Entering clears old drops, enables the low-pass filter
 * and shows the overlay opaque. Staying keeps the fade timer full. Leaving spawns six drops and
 * disables the filter, after which Update fades the overlay and then hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {

	public static GameCamera instance;
	public GlowEffect glow;
	public tk2dSprite underwater;
	public GameObject waterDrop;
	public AudioLowPassFilter audioFilter;
	
	public Color zeroAlpha = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	public Color oneAlpha = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color zeroBlur = Color.black;
	public Color oneBlur = Color.white;

	private float timer;

	public List<GameObject> drops = new List<GameObject>();

	void Start () {
		instance = this;

		glow.enabled = false;
		audioFilter.enabled = false;
		underwater.gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		if ( other.gameObject.layer == 4 ) {

			while ( drops.Count > 0 ) {
				GameObject drop = drops[0];

				// Drops already destroyed compare equal to null, so they are just removed from the
				// list.
				if ( drop != null ) {
					Destroy(drop);
				}

				drops.RemoveAt(0);
			}

			audioFilter.enabled = true;

			underwater.color = oneAlpha;
			underwater.gameObject.SetActive(true);
			timer = underwaterTimer;
		}
	}

	private float underwaterTimer = 2.0f;

	void OnTriggerStay(Collider other) {
		if ( other.gameObject.layer == 4 ) {
			timer = underwaterTimer;
		}
	}

	void OnTriggerExit(Collider other) {
		if ( other.gameObject.layer == 4 ) {

			for ( int i = 0 ; i < 6 ; i++) {
				GameObject drop = (GameObject)Instantiate(waterDrop);
				drops.Add(drop);
			}
			
			audioFilter.enabled = false;
		}
	}

	void Update () {
		if ( timer > 0 ) {
			timer -= Time.deltaTime;

			if ( timer <= 0 ) {
				underwater.gameObject.SetActive(false);
			} else {
				// Alpha is timer/underwaterTimer: 0.5 s after leaving, 1.5/2 gives 0.75.
				underwater.color = Color.Lerp(zeroAlpha, oneAlpha, timer/underwaterTimer);
			}
		}
	}
}
