/*
 * Drives an RGKCar through four input flags set from outside, which Update turns into the base
 * controller's throttle, brake and handbrake according to the current gear before calling the base
 * Update. Collisions relayed through checkImpact take health from a maximum of two. A "Human" hit
 * always costs a point, an "Obstacle" hit only when canCrash is set, and reaching zero can switch
 * the smoke on. Layer-4 triggers play a splash on entering or leaving and cap sinking speed while
 * inside. stopCar shuts input off and brakes hard.
 */
using UnityEngine;
using RacingGameKit.RGKCar.CarControllers;

[RequireComponent(typeof (RacingGameKit.RGKCar.RGKCar_Engine))]
public class carController : RGKCar_C2_ControllerControllerBase{

	public bool useAcceleroMeter;

	//Fx
	public GameObject smoke;
	// lights
	public GameObject frontLightObject;
	public GameObject brakeLightObject;
	public GameObject reverseLightObject;
	public bool enableInput = true;

	public RacingGameKit.RGKCar.RGKCar_Wheel backWheelR;
	public RacingGameKit.RGKCar.RGKCar_Wheel backWheelL;
	public AudioSource splash;
	
	/// <summary>
	/// Two hits take health from full to zero, so getHealth only ever returns 1, 0.5 or 0.
	/// </summary>
	private int maxHealth = 2;
	private bool underwater;

	public Transform cameraAnchor;
	public GameObject sniperCamera;

	public float speed;

	int health;
	public bool canCrash;

	bool accelMode;
	bool brakeMode;
	bool steerLeft;
	bool steerRight;
	float steerCurrent;
	float prevSpeed;
	float rainBrakeAlter = 1f;

	bool isCollision;

	/// <summary>
	/// The base controller's Start is called explicitly, then the smoke effect starts hidden.
	/// </summary>
	void Start () {
		base.Start();
		smoke.SetActive(false);
	}

	void Awake () {
		health = maxHealth;
	}

	public void setSteerLeft (bool value) {
		steerLeft = value;
	}

	public void setSteerRight (bool value) {
		steerRight = value;
	}

	public void setBrake (bool value) {
		brakeMode = value;
	}

	public void setAccel (bool value) {
		accelMode = value;
	}
	
	/// <summary>
	/// Angular drag is 0.05 while a contact begins and 10 after any contact ends, so the car spins
	/// freely only while touching something.
	/// </summary>
	public void OnCollisionExit (Collision col) {
		rigidbody.angularDrag = 10f;
	}
	
	public void OnCollisionEnter (Collision col) {
		rigidbody.angularDrag = 0.05f;
	}

	public void OnCollisionStay (Collision col) {}

	/// <summary>
	/// Called by damageTransfer on every enter and every stay frame, so a lasting contact keeps
	/// costing health until it reaches zero, after which hits are ignored.
	/// </summary>
	public void checkImpact (Collision col) {
		if (health > 0) {
			if (col.gameObject.tag == "Human") {
				initGameOver(false);
			}
			if (canCrash && col.gameObject.tag == "Obstacle") {
				initGameOver(true);
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		// Layer 4 is Unity's built-in Water layer; the underwater flag makes the splash play only
		// on a real change of state.
		if (other.gameObject.layer == 4) {
			if (!underwater) {
				splash.Play ();
			}
			underwater = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject.layer == 4) {
			if (underwater) {
				splash.Play ();
			}
			underwater = false;
		}
	}

	/// <summary>
	/// prevSpeed is taken at impact and isCollision keeps the next Update from overwriting it with
	/// post-crash speed; smoke is set only once health reaches zero, and a "Human" hit passes false
	/// so it stays off.
	/// </summary>
	void initGameOver (bool smoking) {
		health--;
		prevSpeed = rigidbody.velocity.magnitude;
		isCollision = true;
		if (health <= 0) {
			smoke.SetActive(smoking);
		}
	}

	/// <summary>
	/// Input is disabled first so the next Update cannot press throttle again; the huge drag stops
	/// the rigidbody almost at once.
	/// </summary>
	public void stopCar () {
		enableInput = false;
		throttleInput = 0f;
		brake = 1f;
		handbrake = 1f;
		ThrottlePressed = false;
		BrakePressed = true;
		rigidbody.drag = 10000f;
	}

	public float getHealth () {
		// Float division gives the fraction left, for example 1 of 2 gives 0.5.
		return (float)health / maxHealth;
	}
	
	void Update () {
		// Flags and handbrake are cleared every frame so they reflect only the inputs held now.
		BrakePressed = false;
		ThrottlePressed = false;

		handbrake = 0f;
		if (enableInput) {
			// Brake wins over accel when both are held. In gear 0 or below brake becomes throttle,
			// and accel there becomes brake plus full handbrake.
			if (brakeMode) {
				if (CarEngine.CurrentGear <= 0) {
					ThrottlePressed = true;
				} else {
					BrakePressed = true;
					handbrake = 1f;
				}
			} else if (accelMode) {
				if (CarEngine.CurrentGear > 0) {
					ThrottlePressed = true;
				} else {
					BrakePressed = true;
					handbrake = 1f;
				}
			}
		 }

		// update the speed and do the collision correction
		if (isCollision) {
			// The frame after a collision keeps the impact speed; every other frame refreshes it.
			isCollision = false;
		} else {
			prevSpeed = rigidbody.velocity.magnitude;
		}
		speed = CarEngine.SpeedAsKM;

		// lights
		reverseLightObject.SetActive(isReverseLightsOn);
		brakeLightObject.SetActive(isBrakeLightsOn);

		// Falling speed is capped while underwater, for example a y velocity of -8 becomes -5,
		// while upward speed is untouched.
		if (underwater) {
			var vel = rigidbody.velocity;
			vel.y = Mathf.Max(vel.y, -5f);
			rigidbody.velocity = vel;
		}
		// The base Update runs last so it reads the flags set above.
		base.Update ();		
	}
} 
