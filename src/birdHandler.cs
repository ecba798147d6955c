/*
 * Scares a bird off when the hunter comes within 10 units. It slides forward at 8 units per second
 * while the take-off clip plays, then tilts upward and flies at 15 units per second for 20
 * seconds. It then waits until the hunter is at least 50 units from its start point before
 * snapping back there with a random idle clip.
 */
using UnityEngine;

public class birdHandler : MonoBehaviour {
	public AnimationClip[] idle;
	public AnimationClip fly;
	public AnimationClip flyInit;
	public AudioSource audio;

	Vector3 initPos;
	Quaternion initRot;

	bool isRun = false;
	bool isGrounded = true;
	float flyTimer;

	void Start () {
		initPos = transform.position;
		initRot = transform.rotation;
	}

	public void initFly() {
		if ( !isRun ) {
			animation.clip = flyInit;
			animation.Play();
			isGrounded = true;
			isRun = true;
			flyTimer = 0;
		}		
	}

	void Update () {
		Vector3 dist = transform.position - Main.instance.humanControl.transform.position;

		if ( isRun ) {
			if ( isGrounded ) {
				if ( !animation.isPlaying ) {
					audio.Play();
					// Looking at forward plus 0.3 up pitches the bird up by about 17 degrees.
					transform.LookAt(transform.position + transform.forward + transform.up*0.3f);
					animation.clip = fly;
					animation.Play();
					isGrounded = false;
				} else {
					transform.position += transform.forward*8f*Time.deltaTime;
				}
			}
			else if ( flyTimer >= 20 ) {
				if ( (initPos - Main.instance.humanControl.transform.position).magnitude >= 50f ) {
					transform.position = initPos;
					transform.rotation = initRot;
					// idle needs at least one clip for this index.
					animation.clip = idle[Random.Range(0, idle.Length)];
					animation.Play();
					isRun = false;
				}
			}
			else {
				flyTimer += Time.deltaTime;

				transform.position += transform.forward*15f*Time.deltaTime;
			}
		} else { 
			if ( dist.magnitude <= 10 ) {
				initFly();
			}
		}
	}
}
