// Stand-in for the Racing Game Kit, the car plug-in: the engine, wheels, race camera and the base
// car controller, with the members the game's car scripts use. No driving physics.
using UnityEngine;

namespace RacingGameKit {
	public class Race_Camera : MonoBehaviour {}
}

namespace RacingGameKit.RGKCar {
	public class RGKCar_Engine : MonoBehaviour {
		public int CurrentGear = 1;

		public float SpeedAsKM { get { return rigidbody == null ? 0 : rigidbody.velocity.magnitude * 3.6f; } }
	}

	public class RGKCar_Wheel : MonoBehaviour {}
}

namespace RacingGameKit.RGKCar.CarControllers {
	public class RGKCar_C2_ControllerControllerBase : MonoBehaviour {
		public RGKCar_Engine CarEngine;
		public float throttleInput;
		public float steerInput;
		public float steer;
		public float brake;
		public float handbrake;
		public bool ThrottlePressed;
		public bool BrakePressed;
		public bool isBrakeLightsOn;
		public bool isReverseLightsOn;

		public void Start() {
			CarEngine = GetComponent<RGKCar_Engine>();
		}

		// Turns this frame's input into steering and lights.
		public void Update() {
			steer = steerInput;
			isBrakeLightsOn = BrakePressed;
			isReverseLightsOn = CarEngine.CurrentGear <= 0;
		}
	}
}
