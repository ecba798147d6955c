/*
 * Plays a slow-motion cut when an object tagged "Player" enters this trigger. Time runs at half
 * speed while an eagle flies forward from its start spot at 30 units a second. Meanwhile
 * Main.instance.gameCam sits at cameraPos looking at humanControl. Sniping is exited, and both
 * this trigger and humanControl's collider stay off until the timer ends.
 */
using UnityEngine;

public class jumpCamera : MonoBehaviour {

	public GameObject cameraPos;
	public GameObject sun;
	public GameObject eagle;
	private float camTimer;
	Vector3 eagleInit;

	void Start () {
		eagle.SetActive(false);
		eagleInit = eagle.transform.position;
		// The sun is aimed at this object once, at start.
		sun.transform.LookAt(transform.position);
	}

	public void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			// The timer counts down with scaled deltaTime, so at a 0.5 time scale these 2 seconds
			// last about 4 real seconds.
			camTimer = 2f;
			Time.timeScale = 0.5f;
			eagle.SetActive(true);
			eagle.transform.position = eagleInit;
			Main.instance.snipeScreen.exit();
			Main.instance.humanControl.collider.enabled = false;
			collider.enabled = false;
		}
	}
	
	void Update () {
		if (camTimer > 0f) {
			camTimer -= Time.deltaTime;
			if (camTimer <= 0f) {
				Time.timeScale = 1f;
				eagle.SetActive(false);
				// When the timer ends, time scale, eagle, trigger and the hunter's collider are restored.
				collider.enabled = true;
				Main.instance.humanControl.collider.enabled = true;
			} else {
				eagle.transform.position = eagle.transform.position + eagle.transform.forward * 30f * Time.deltaTime;
				Main.instance.gameCam.transform.position = cameraPos.transform.position;
				Main.instance.gameCam.transform.LookAt(Main.instance.humanControl.transform.position);
			}
		}
	}
}
