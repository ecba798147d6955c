/*
 * Drives the car scripts through a scripted engine: each test builds objects, feeds button
 * presses, touches, trigger and collision messages, then steps time with Engine.Frame or
 * Engine.Run and asserts on the state left behind. Car and TouchCar assemble the two controllers
 * with the fields their code reads and run one frame before returning, so start-up work is done
 * before a test acts. Touch sets a finger's id, phase and screen position, which the next frame
 * reads. Other makes tagged colliders to hit or enter.
 */
using UnityEngine;
using Xunit;

public class CarTests : SceneTest {
	/// <summary>
	/// Builds a carController with a Rigidbody and the smoke, light and splash fields it switches,
	/// then runs one frame so its start-up code has run before anything is pressed.
	/// </summary>
	static carController Car() {
		GameObject g = new GameObject("car");
		g.AddComponent<Rigidbody>();
		carController car = g.AddComponent<carController>();
		car.smoke = new GameObject("smoke");
		car.frontLightObject = new GameObject("front light");
		car.brakeLightObject = new GameObject("brake light");
		car.reverseLightObject = new GameObject("reverse light");
		car.splash = g.AddComponent<AudioSource>();
		Engine.Frame();
		return car;
	}

	/// <summary>
	/// The tag doubles as the object's name; layer defaults to 0.
	/// </summary>
	static Collider Other(string tag, int layer = 0) {
		Collider c = Add<Collider>(tag);
		c.tag = tag;
		c.gameObject.layer = layer;
		return c;
	}

	[Fact]
	public void ButtonsDriveBrakeAndBackUp() {
		carController car = Car();
		car.setAccel(true);
		Engine.Frame();
		Assert.True(car.ThrottlePressed && !car.BrakePressed);
		// Gear 0 swaps the pedals: the held accelerator now reads as brake, with handbrake 1.
		car.CarEngine.CurrentGear = 0;
		Engine.Frame();
		Assert.True(car.BrakePressed && !car.ThrottlePressed);
		Assert.Equal(1, car.handbrake);
		car.setAccel(false);
		// In gear 0 the brake button reads as throttle and lights the reverse lamp.
		car.setBrake(true);
		Engine.Frame();
		Assert.True(car.ThrottlePressed && !car.BrakePressed);
		Assert.True(car.reverseLightObject.activeSelf);
		car.CarEngine.CurrentGear = 1;
		// Back in gear 1, after two 1/60 s steps, the brake button reads as brake again with the
		// brake lamp on and the reverse lamp off.
		Engine.Run(2f / 60);
		Assert.True(car.BrakePressed && !car.ThrottlePressed);
		Assert.Equal(1, car.handbrake);
		Assert.True(car.brakeLightObject.activeSelf);
		Assert.False(car.reverseLightObject.activeSelf);
		car.setBrake(false);
		Engine.Frame();
		Assert.False(car.BrakePressed || car.ThrottlePressed);

		// A velocity of 10 along x is expected to read as speed 36, a factor of 3.6, to three
		// decimals.
		car.rigidbody.velocity = new Vector3(10, 0, 0);
		Engine.Frame();
		Assert.Equal(36, car.speed, 3);
		// After stopCar a later setAccel no longer registers.
		car.stopCar();
		Assert.False(car.enableInput);
		Assert.True(car.brake == 1 && car.handbrake == 1 && car.throttleInput == 0);
		Assert.Equal(10000, car.rigidbody.drag);
		car.setAccel(true);
		Engine.Frame();
		Assert.False(car.ThrottlePressed);
	}

	[Fact]
	public void WaterSplashesAndSlowsTheSinking() {
		carController car = Car();
		// Layer 4 is Unity's built-in Water layer.
		Collider water = Other("water", 4);
		// The second enter while already inside does not splash again.
		car.gameObject.SendMessage("OnTriggerEnter", water);
		car.gameObject.SendMessage("OnTriggerEnter", water);
		Assert.Equal(1, car.splash.playCount);
		// Inside water a fall of 20 per second is cut to 5 after one frame.
		car.rigidbody.velocity = new Vector3(0, -20, 0);
		Engine.Frame();
		Assert.Equal(-5, car.rigidbody.velocity.y);
		// Two exit messages add only one more splash, and afterwards a fall of 20 is left
		// unchanged.
		car.gameObject.SendMessage("OnTriggerExit", water);
		car.gameObject.SendMessage("OnTriggerExit", water);
		Assert.Equal(2, car.splash.playCount);
		car.rigidbody.velocity = new Vector3(0, -20, 0);
		Engine.Frame();
		Assert.Equal(-20, car.rigidbody.velocity.y);
	}

	[Fact]
	public void HitsThroughDamageTransferCostHealth() {
		carController car = Car();
		// The bumper is a child collider that passes its hits to the car; health starts at 1.
		damageTransfer bumper = Add<damageTransfer>("bumper");
		bumper.transform.parent = car.transform;
		bumper.transferTarget = car;
		Collision obstacle = new Collision(Other("Obstacle"), Vector3.zero), human = new Collision(Other("Human"), Vector3.zero);
		Assert.Equal(1, car.getHealth());
		// With canCrash false an obstacle hit costs nothing; once set, one obstacle hit takes
		// half.
		bumper.gameObject.SendMessage("OnCollisionEnter", obstacle);
		Assert.Equal(1, car.getHealth());
		car.canCrash = true;
		bumper.gameObject.SendMessage("OnCollisionEnter", obstacle);
		Assert.Equal(0.5f, car.getHealth());
		// Staying in contact with a Human takes the remaining 0.5 without showing smoke, and a
		// further hit keeps health at 0.
		bumper.gameObject.SendMessage("OnCollisionStay", human);
		Assert.Equal(0, car.getHealth());
		Assert.False(car.smoke.activeSelf);
		bumper.gameObject.SendMessage("OnCollisionEnter", obstacle);
		Assert.Equal(0, car.getHealth());

		// On a fresh car, two obstacle hits through checkImpact do turn the smoke on.
		car = Car();
		car.canCrash = true;
		car.checkImpact(obstacle);
		car.checkImpact(obstacle);
		Assert.True(car.smoke.activeSelf);
	}

	/// <summary>
	/// Builds the touch controller with an engine component beside it, a UI camera, and steering
	/// and throttle widgets whose pointers are children so their local positions move with the
	/// widget. The first frame runs inside Log, and the returned text is dropped.
	/// </summary>
	static AdvanceCarController TouchCar() {
		GameObject g = new GameObject("car");
		g.AddComponent<RacingGameKit.RGKCar.RGKCar_Engine>();
		AdvanceCarController car = g.AddComponent<AdvanceCarController>();
		car.cam = Add<Camera>("ui camera");
		car.steerGUI = Add<steerInterface>("steering");
		car.steerGUI.pointer = new GameObject("steer pointer");
		car.steerGUI.pointer.transform.parent = car.steerGUI.transform;
		car.steerGUI.wheelLeft = new GameObject("left");
		car.steerGUI.wheelRight = new GameObject("right");
		car.steerGUI.steeringWheel = new GameObject("wheel");
		car.accelGUI = Add<accelInterface>("throttle");
		car.accelGUI.pointer = new GameObject("throttle pointer");
		car.accelGUI.pointer.transform.parent = car.accelGUI.transform;
		Log(() => Engine.Frame());
		return car;
	}

	[Fact]
	public void LeftHalfTouchSteers() {
		AdvanceCarController car = TouchCar();
		Assert.False(car.steerGUI.gameObject.activeSelf);
		// A touch at x 200 shows the steering widget, placed at x -200/48.
		Touch(0, TouchPhase.Began, 200, 240);
		Engine.Frame();
		Assert.True(car.steerGUI.gameObject.activeSelf);
		Near(new Vector3(-200f / 48, 0, 0), car.steerGUI.transform.position);
		// A 24-pixel drag right gives half steer, with both wheels at 345 degrees (-15) and the
		// steering wheel at 180; the drag to x 400 is expected to stop at 1.
		Touch(0, TouchPhase.Moved, 224, 240);
		Engine.Frame();
		Assert.Equal(0.5f, car.steerInput, 3);
		Assert.Equal(345, car.steerGUI.wheelLeft.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(345, car.steerGUI.wheelRight.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(180, car.steerGUI.steeringWheel.transform.rotation.eulerAngles.z, 2);
		Touch(0, TouchPhase.Moved, 400, 240);
		Engine.Frame();
		Assert.Equal(1, car.steerInput);

		// A new Began for finger 0 at x 700 does not open the throttle widget.
		Touch(0, TouchPhase.Began, 700, 240);
		Engine.Frame();
		Assert.False(car.accelGUI.gameObject.activeSelf);
		// Ending finger 0 hides the widget; finger 1 then reopens it one unit further left than
		// the first placement.
		Touch(0, TouchPhase.Ended, 400, 240);
		Engine.Frame();
		Assert.False(car.steerGUI.gameObject.activeSelf);
		Touch(1, TouchPhase.Began, 200, 240);
		Engine.Frame();
		Near(new Vector3(-200f / 48 - 1, 0, 0), car.steerGUI.transform.position);
		// After release the steer value holds 1 through 0.45 s and is back at 0 by 0.55 s.
		Touch(1, TouchPhase.Ended, 200, 240);
		Engine.Run(0.45f);
		Assert.Equal(1, car.steerInput);
		Engine.Run(0.1f);
		Assert.Equal(0, car.steerInput);
	}

	[Fact]
	public void RightHalfTouchThrottlesAndBrakes() {
		AdvanceCarController car = TouchCar();
		// On the right half, a 24-pixel drag up gives throttle 0.5 with the pointer at local y
		// 0.75; dragging below the start brakes instead.
		Touch(0, TouchPhase.Began, 600, 240);
		Engine.Frame();
		Assert.True(car.accelGUI.gameObject.activeSelf);
		Touch(0, TouchPhase.Moved, 600, 264);
		Engine.Frame();
		Assert.True(car.ThrottlePressed && !car.BrakePressed);
		Assert.Equal(0.5f, car.throttleInput, 3);
		Near(new Vector3(0, 0.75f, -1), car.accelGUI.pointer.transform.localPosition);
		Touch(0, TouchPhase.Moved, 600, 216);
		Engine.Frame();
		Assert.True(car.BrakePressed && !car.ThrottlePressed);
		// Gear 0 swaps the roles, so the downward drag reads as throttle, as the buttons did
		// above.
		car.CarEngine.CurrentGear = 0;
		Engine.Frame();
		Assert.True(car.ThrottlePressed && !car.BrakePressed);

		// After a drag up to y 300 and release, still in gear 0, the widget hides while
		// BrakePressed stays set and throttleInput sits at 0.3.
		Touch(0, TouchPhase.Moved, 600, 300);
		Engine.Frame();
		Touch(0, TouchPhase.Ended, 600, 300);
		Engine.Frame();
		Assert.False(car.accelGUI.gameObject.activeSelf);
		Assert.True(car.BrakePressed);
		Assert.Equal(0.3f, car.throttleInput, 3);
		// The next finger reopens the widget at (200/48, -0.3, 0) with its pointer at local y
		// 0.45.
		Touch(1, TouchPhase.Began, 600, 240);
		Engine.Frame();
		Near(new Vector3(0, 0.45f, -1), car.accelGUI.pointer.transform.localPosition);
		Near(new Vector3(200f / 48, -0.3f, 0), car.accelGUI.transform.position);
	}

	[Fact]
	public void SteeringWheelFollowsTheFingerAroundItsCentre() {
		// A finger that starts at (790, 470) and then moves leaves the wheel unturned.
		Example.Build();
		SteerTouch wheel = Add<SteerTouch>("steering wheel");
		Engine.Frame();
		Touch(0, TouchPhase.Began, 790, 470);
		Engine.Frame();
		Touch(0, TouchPhase.Moved, 400, 440);
		Engine.Frame();
		Assert.Equal(0, wheel.transform.rotation.eulerAngles.z % 360, 2);

		// A finger starting at (600, 240) and moving to (400, 440) turns the wheel to 48.6
		// degrees.
		Touch(1, TouchPhase.Began, 600, 240);
		Engine.Frame();
		Touch(1, TouchPhase.Moved, 400, 440);
		Engine.Frame();
		Assert.Equal(48.6f, wheel.transform.rotation.eulerAngles.z, 2);
		// These points trace a full circle of radius 200 about (400, 240), half a second per
		// point; afterwards the wheel reads 90.
		float[][] round = { new float[] { 200, 240 }, new float[] { 400, 40 }, new float[] { 600, 240 }, new float[] { 400, 440 }, new float[] { 200, 240 } };
		foreach (float[] p in round) {
			Touch(1, TouchPhase.Moved, p[0], p[1]);
			Engine.Run(0.5f);
		}
		Assert.Equal(90, wheel.transform.rotation.eulerAngles.z, 1);
		// Releasing, then clearing all touches, lets the wheel ease back: 81.9 after one frame,
		// 70.1 after the next.
		Touch(1, TouchPhase.Ended, 200, 240);
		Engine.Frame();
		Assert.Equal(81.9f, wheel.transform.rotation.eulerAngles.z, 1);
		Input.touches = new Touch[0];
		Engine.Frame();
		Assert.Equal(70.1f, wheel.transform.rotation.eulerAngles.z, 1);
	}

	[Fact]
	public void ObstacleBreaksLooseOnAHardHitAndResets() {
		Main m = Hunt();
		destructable box = Add<destructable>("box");
		box.transform.position = new Vector3(0, 0, 10);
		box.rigidbody.isKinematic = true;
		AudioSource sound = box.gameObject.AddComponent<AudioSource>();
		Engine.Frame();
		// A car hit with 1.3 along x and an Animal hit with 5 both leave the box fixed and tagged
		// Obstacle; a car hit with 1.5 frees it, plays its sound once and clears the tag.
		box.OnCollisionEnter(new Collision(Other("car"), new Vector3(1.3f, 0, 0)));
		box.OnCollisionEnter(new Collision(Other("Animal"), new Vector3(5, 0, 0)));
		Assert.True(box.rigidbody.isKinematic);
		Assert.Equal("Obstacle", box.tag);
		box.OnCollisionEnter(new Collision(Other("car"), new Vector3(1.5f, 0, 0)));
		Assert.False(box.rigidbody.isKinematic);
		Assert.Equal(1, sound.playCount);
		Assert.Equal("Untagged", box.tag);

		// With the box at z 15, a hunter 55 units away leaves it; at 85 units it returns to z 10,
		// kinematic and tagged Obstacle again.
		box.transform.position = new Vector3(0, 0, 15);
		m.humanControl.transform.position = new Vector3(0, 0, 70);
		Engine.Frame();
		Assert.Equal(15, box.transform.position.z);
		m.humanControl.transform.position = new Vector3(0, 0, 100);
		Engine.Frame();
		Assert.Equal(new Vector3(0, 0, 10), box.transform.position);
		Assert.True(box.rigidbody.isKinematic);
		Assert.Equal("Obstacle", box.tag);
	}

	[Fact]
	public void SceneryBlockDropsIntoPlaceAndLeaves() {
		GameObject g = new GameObject("block");
		g.transform.position = new Vector3(0, 10, 0);
		g.AddComponent<Rigidbody>();
		GameBlock block = g.AddComponent<GameBlock>();
		block.rigidBodies = new[] { Add<Rigidbody>("part") };
		block.forceDropTime = 0.5f;
		Engine.Frame();
		block.init();
		Assert.True(g.GetComponent<Rigidbody>().isKinematic && block.rigidBodies[0].isKinematic);
		// From the bottom, startDrop puts the block 60 below its rest height, at -50; with
		// forceDropTime 0.5 it is near -20 at 0.25 s and at rest by 0.55 s, both bodies
		// non-kinematic and asleep.
		block.startDrop();
		Assert.Equal(-50, g.transform.position.y);
		Engine.Run(0.25f);
		Assert.Equal(-20, g.transform.position.y, 1);
		Engine.Run(0.3f);
		Assert.Equal(10, g.transform.position.y);
		foreach (Rigidbody r in new[] { g.GetComponent<Rigidbody>(), block.rigidBodies[0] })
			Assert.True(!r.isKinematic && r.IsSleeping());
		// exit takes it back to -50 within 1.4 s and deactivates it.
		block.exit();
		Engine.Run(1.4f);
		Assert.Equal(-50, g.transform.position.y);
		Assert.False(g.activeSelf);

		// Fields are set while the object is inactive. With fromBottom false the block starts 20
		// above, at 30, and lands within 0.25 s.
		GameObject top = new GameObject("top block");
		top.SetActive(false);
		top.transform.position = new Vector3(0, 10, 0);
		GameBlock fromTop = top.AddComponent<GameBlock>();
		fromTop.fromBottom = false;
		fromTop.rigidBodies = new Rigidbody[0];
		top.SetActive(true);
		fromTop.init();
		fromTop.startDrop();
		Assert.Equal(30, top.transform.position.y);
		Engine.Run(0.25f);
		Assert.Equal(10, top.transform.position.y);
	}

	[Fact]
	public void WheelPartsTurnAndCentre() {
		// The axle is expected at the wheels' midpoint: ((2 - 1)/2, (1 + 0)/2, (0 + 4)/2) = (0.5,
		// 0.5, 2).
		suspensionHandler axle = Add<suspensionHandler>("axle");
		axle.wheelR = new GameObject("right").transform;
		axle.wheelL = new GameObject("left").transform;
		axle.wheelR.position = new Vector3(2, 1, 0);
		axle.wheelL.position = new Vector3(-1, 0, 4);
		// The wheel turns steadily, reaching 30 degrees about x after 3/60 s.
		constantWheelTurn wheel = Add<constantWheelTurn>("wheel");
		Engine.Run(3f / 60);
		Assert.Equal(new Vector3(0.5f, 0.5f, 2), axle.transform.position);
		Assert.Equal(30, wheel.transform.rotation.eulerAngles.x, 2);
	}
}
