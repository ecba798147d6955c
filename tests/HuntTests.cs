/*
 * Exercises the hunting mode on the scene from Hunt: sniper zoom, shots, recoil, kill counters
 * kept in PlayerPrefs, animals and birds reacting to the hunter, and camera effects. Scope stores
 * both kill counts before the scene loads, since the upgrades follow those counts, then enters
 * sniper mode. Deer and Rabbit take the level's first and second animals. Tests act through
 * registerPress and registerDown, Touch or messages, then step the engine and assert.
 */
using System;
using UnityEngine;
using Xunit;

public class HuntTests : SceneTest {
	static Animal Deer(Main m) { return m.currentLevel.animals[0]; }
	static Animal Rabbit(Main m) { return m.currentLevel.animals[1]; }

	/// <summary>
	/// One frame runs after entering sniper mode before the test acts.
	/// </summary>
	static Main Scope(int deerKills = 0, int smallGameKills = 0) {
		PlayerPrefs.SetInt("deerKilled", deerKills);
		PlayerPrefs.SetInt("rabbitKilled", smallGameKills);
		Main m = Hunt();
		m.registerPress("sniper mode");
		Engine.Frame();
		return m;
	}

	/// <summary>
	/// Deer kills unlock zoom steps: none gives 30 and 60, 5 adds 10 and 50 adds 4; each view is
	/// read one second after the previous press.
	/// </summary>
	[Theory]
	[InlineData(0, "30 60")]
	[InlineData(5, "30 10 60")]
	[InlineData(50, "30 10 4 60")]
	public void ZoomCyclesThroughTheUnlockedLevels(int deerKills, string views) {
		Main m = Scope(deerKills);
		Assert.False(m.gameScreen.activeSelf);
		Assert.Equal(60, m.gameCam.fieldOfView);
		m.registerPress("zoomToggle");
		Engine.Frame();
		// One frame after the first press the view has only moved from 60 to 55.
		Assert.Equal(55, m.gameCam.fieldOfView, 3);
		string seen = "";
		foreach (string v in views.Split(' ')) {
			Engine.Run(1);
			seen += (seen == "" ? "" : " ") + m.gameCam.fieldOfView;
			m.registerPress("zoomToggle");
		}
		Assert.Equal(views, seen);

		// Drive mode restores the game screen, hides the scope, sets aimAlter to 30 and clears
		// recoil.
		m.humanControl.recoilY = 5;
		m.registerPress("drive mode");
		Assert.True(m.gameScreen.activeSelf);
		Assert.False(m.snipeScreen.gameObject.activeSelf);
		Assert.Equal(30, m.humanControl.aimAlter);
		Assert.Equal(0, m.humanControl.recoilY);
	}

	[Fact]
	public void ShotHitsTheAnimalAheadAndScaresTheRest() {
		Main m = Scope();
		// A shot drops pitch to 0.75 and time scale to 0.1, sets the rabbit's runTime to 4 and
		// adds 20 to 30 recoil; a second shot 2 s later does not play again.
		m.registerPress("shotFired");
		Assert.Equal(0.75f, m.sniperSound.pitch);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(4, Rabbit(m).runTime);
		Assert.InRange(m.humanControl.recoilY, 20, 30);
		Engine.Run(2);
		m.registerPress("shotFired");
		Assert.Equal(1, m.sniperSound.playCount);
	}

	[Theory]
	[InlineData(4, 20, 30)]
	[InlineData(5, 10, 15)]
	[InlineData(50, 2, 3)]
	public void RecoilShrinksWithSmallGameKills(int kills, float low, float high) {
		// Small-game kills shrink recoil: 4 gives 20 to 30, 5 gives 10 to 15, 50 gives 2 to 3.
		// With the hunter turned round, pitch stays 1.
		Main m = Scope(0, kills);
		m.humanControl.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		Engine.Frame();
		m.registerPress("shotFired");
		Assert.Equal(1f, m.sniperSound.pitch);
		Assert.InRange(m.humanControl.recoilY, low, high);
	}

	[Fact]
	public void ShortShotKillsAtOnceAndOnlyOnce() {
		Main m = Scope();
		Animal deer = Deer(m);
		// A deer 20 units ahead at height 1.7 dies at once: no slowdown, no bullet object, dead
		// clip and count 1; a second checkHit does not count again.
		deer.transform.position = new Vector3(0, 1.7f, 20);
		m.registerPress("shotFired");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(m.bulletAsset.activeSelf);
		Assert.Same(deer.dead, deer.animation.clip);
		Assert.Equal("1", m.snipeScreen.deerKillCurrentTarget.text);
		deer.checkHit(deer.transform.position);
		Assert.Equal("1", m.snipeScreen.deerKillCurrentTarget.text);
	}

	[Fact]
	public void KillCountersShowProgressUpgradesAndAreSaved() {
		// From 4 deer and 49 small game, the deer arrow at 0.8 is 4/5 and the rabbit arrow at
		// 44/45 matches (49 - 5)/(50 - 5).
		Main m = Scope(4, 49);
		SniperInterface s = m.snipeScreen;
		Assert.Equal("5 [+zoom]", s.deerKillTarget.text);
		Assert.Equal(0.8f, s.deerTargetArrow.localPosition.x, 3);
		Assert.Equal("50 [+accuracy]", s.rabbitKillTarget.text);
		Assert.Equal(44f / 45, s.rabbitTargetArrow.localPosition.x, 3);

		// Traced: kill(4), kill(1) and kill(0) raise deer 5, 6, 7; kill(5), kill(2) and kill(3)
		// raise small game 50, 51, 52. Reaching 5 and 50 posts an upgrade note, and past 50 small
		// game the target row gives way to a total.
		s.kill(4);
		Assert.Equal("5", s.deerKillCurrentTarget.text);
		Assert.Equal("Weapon Upgraded\nZoom", s.weaponUpgradeNotifText.text);
		Assert.True(s.weaponUpgradeNotifText.gameObject.activeSelf);
		s.kill(1);
		Assert.Equal("50 [+zoom]", s.deerKillTarget.text);
		// At 6 deer the arrow reads (6 - 5)/(50 - 5) = 1/45.
		Assert.Equal(1f / 45, s.deerTargetArrow.localPosition.x, 3);
		s.kill(5);
		Assert.Equal("Weapon Upgraded\nAccuracy", s.weaponUpgradeNotifText.text);
		s.kill(2);
		s.kill(3);
		Assert.False(s.rabbitCountTarget.activeSelf);
		Assert.True(s.rabbitCountTotal.gameObject.activeSelf);
		Assert.Equal("52", s.rabbitCountTotal.text);
		s.kill(0);
		Assert.Equal("7", s.deerKillCurrentTarget.text);
		// The note hides within 4.1 s, and Engine.Reset leaves 7 and 52 stored.
		Engine.Run(4.1f);
		Assert.False(s.weaponUpgradeNotifText.gameObject.activeSelf);

		Engine.Reset();
		Assert.Equal(7, PlayerPrefs.GetInt("deerKilled", 0));
		Assert.Equal(52, PlayerPrefs.GetInt("rabbitKilled", 0));
	}

	[Fact]
	public void AnimalWandersAndRunsFromTheHunter() {
		Main m = Hunt();
		Animal rabbit = Rabbit(m);
		Vector3 home = rabbit.transform.position;
		// Alone for 300 s the rabbit leaves its start; a hunter 20 behind on z drives it to about
		// 25 away, straight along z, in one second.
		Engine.Run(300);
		Assert.NotEqual(home, rabbit.transform.position);

		Transform hunter = m.humanControl.transform;
		hunter.position = rabbit.transform.position + new Vector3(0, 0, -20);
		Engine.Run(1);
		Vector3 away = rabbit.transform.position - hunter.position;
		Assert.InRange(away.magnitude, 24, 26);
		Assert.InRange(away.z, 24, 26);

		float height = rabbit.transform.position.y;
		// A hunter 5 units lower leaves the rabbit's height unchanged.
		hunter.position = rabbit.transform.position + new Vector3(0, -5, -20);
		Engine.Run(1);
		Assert.Equal(height, rabbit.transform.position.y, 3);
	}

	[Fact]
	public void HunterCrushesAnAnimalThatStandsAgainAtHome() {
		Main m = Hunt();
		Animal deer = Deer(m);
		Vector3 home = deer.transform.position;
		// Walking into the deer kills it: dead clip, kinematic body, trigger collider and a deer
		// count of 1.
		deer.gameObject.SendMessage("OnCollisionEnter", new Collision(m.humanControl.collider, Vector3.zero));
		Assert.Same(deer.dead, deer.animation.clip);
		Assert.True(deer.rigidbody.isKinematic && deer.collider.isTrigger);
		Assert.Equal("1", m.snipeScreen.deerKillCurrentTarget.text);

		// Moved 5 off home with the hunter at z 101, the deer is still away at 29 s and home by 31
		// s, physics restored, first idle clip playing.
		deer.transform.position = home + new Vector3(5, 0, 0);
		m.humanControl.transform.position = new Vector3(0, 0, 101);
		Engine.Run(29);
		Assert.NotEqual(home, deer.transform.position);
		Engine.Run(2);
		Assert.Equal(home, deer.transform.position);
		Assert.False(deer.rigidbody.isKinematic || deer.collider.isTrigger);
		Assert.Same(deer.idle[0], deer.animation.clip);
	}

	[Fact]
	public void StrayAnimalJumpsHomeAtItsRespawnCheck() {
		Main m = Hunt();
		Animal deer = Deer(m);
		Vector3 home = deer.transform.position;
		// A deer 80 from home with the hunter 160 away stays put for 59 s and is home by 61 s.
		deer.transform.position = home + new Vector3(80, 0, 0);
		m.humanControl.transform.position = home + new Vector3(160, 0, 0);
		Engine.Run(59);
		Assert.NotEqual(home, deer.transform.position);
		Engine.Run(2);
		Assert.Equal(home, deer.transform.position);
	}

	[Fact]
	public void TouchAimsTheHunterAndTheCameraFollows() {
		Main m = Hunt();
		humanController h = m.humanControl;
		Touch(0, TouchPhase.Began, 100, 100);
		Engine.Frame();
		// A 10-pixel drag turns the hunter 5 degrees; vertical drags of 1000 and -1000 pin the
		// scope pitch at 280 (-80) and 60, and the game camera copies the scope's pose.
		Touch(0, TouchPhase.Moved, 110, 100, 10, 0);
		Engine.Frame();
		Assert.Equal(5, h.transform.rotation.eulerAngles.y, 2);
		Touch(0, TouchPhase.Moved, 110, 200, 0, 1000);
		Engine.Frame();
		Assert.Equal(280, h.sniperCamera.localRotation.eulerAngles.x, 2);
		Touch(0, TouchPhase.Moved, 110, 100, 0, -1000);
		Engine.Frame();
		Assert.Equal(60, h.sniperCamera.localRotation.eulerAngles.x, 2);
		Near(h.sniperCamera.position, m.gameCam.transform.position);
		Near(h.sniperCamera.forward, m.gameCam.transform.forward);

		// Recoil 10 lifts the pitch from 60 to 50 and falls to 9 in one frame.
		h.recoilY = 10;
		Engine.Frame();
		Assert.Equal(50, h.sniperCamera.localRotation.eulerAngles.x, 2);
		Assert.Equal(9, h.recoilY, 3);

		Touch(0, TouchPhase.Ended, 110, 100);
		Engine.Frame();
		// A finger starting at x 700 and dragging 10 pixels leaves the yaw at 5.
		Touch(1, TouchPhase.Began, 700, 100);
		Engine.Frame();
		Touch(1, TouchPhase.Moved, 710, 100, 10, 0);
		Engine.Frame();
		Assert.Equal(5, h.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void BirdTakesOffFliesAndReturns() {
		Main m = Hunt();
		birdHandler bird = m.currentLevel.GetComponentsInChildren<birdHandler>()[0];
		Vector3 start = bird.transform.position;
		// A hunter 9 units away sets the bird off: take-off clip at 8 units a second along z, then
		// by 0.6 s one sound and the flight clip at 15 units a second.
		m.humanControl.transform.position = start - new Vector3(0, 0, 9);
		Engine.Frame();
		Assert.Same(bird.flyInit, bird.animation.clip);
		Engine.Frame();
		Assert.Equal(start.z + 8f / 60, bird.transform.position.z, 3);
		Engine.Run(0.6f);
		Assert.Equal(1, bird.audio.playCount);
		Assert.Same(bird.fly, bird.animation.clip);
		Vector3 before = bird.transform.position;
		Engine.Frame();
		Assert.Equal(15f / 60, (bird.transform.position - before).magnitude, 3);
		Engine.Run(21);
		Assert.NotEqual(start, bird.transform.position);
		// After 21 s of flight, a hunter 50 from the start puts the bird straight back there,
		// idle.
		m.humanControl.transform.position = start - new Vector3(0, 0, 50);
		Engine.Frame();
		Assert.Equal(start, bird.transform.position);
		Assert.Same(bird.idle[0], bird.animation.clip);
	}

	[Fact]
	public void WaterTurnsTheFilterAndOverlayOnAndLeavesDrops() {
		GameCamera cam = Add<GameCamera>("camera");
		cam.glow = cam.gameObject.AddComponent<GlowEffect>();
		cam.audioFilter = cam.gameObject.AddComponent<AudioLowPassFilter>();
		cam.underwater = Add<tk2dSprite>("underwater");
		cam.waterDrop = new GameObject("drop");
		cam.waterDrop.SetActive(false);
		Collider water = Add<Collider>("water");
		// Layer 4 is Unity's built-in Water layer, as in the car water test.
		water.gameObject.layer = 4;
		Engine.Frame();

		// Entering turns the filter on and the overlay fully opaque; 180 frames of staying inside
		// keep it near 1.
		cam.gameObject.SendMessage("OnTriggerEnter", water);
		Assert.True(cam.audioFilter.enabled && cam.underwater.gameObject.activeSelf);
		Assert.Equal(1, cam.underwater.color.a);
		for (int i = 0; i < 180; i++) {
			cam.gameObject.SendMessage("OnTriggerStay", water);
			Engine.Frame();
		}
		Assert.Equal(1, cam.underwater.color.a, 1);
		// Leaving makes 6 drops, turns the filter off, fades the overlay to about 0.5 in 1 s and
		// hides it by 2.1 s.
		cam.gameObject.SendMessage("OnTriggerExit", water);
		Assert.Equal(6, cam.drops.Count);
		Assert.False(cam.audioFilter.enabled);
		Engine.Run(1);
		Assert.Equal(0.5f, cam.underwater.color.a, 1);
		Engine.Run(1.1f);
		Assert.False(cam.underwater.gameObject.activeSelf);

		GameObject drop = cam.drops[0];
		// Going back in destroys the drops and empties the list; the == null check relies on
		// Unity's destroyed-object equality.
		cam.gameObject.SendMessage("OnTriggerEnter", water);
		Assert.Empty(cam.drops);
		Assert.True(drop == null);
	}

	[Fact]
	public void JumpCameraPlaysItsShotAndGivesTheHunterBack() {
		Main m = Scope();
		GameObject jump = new GameObject("jump");
		jump.AddComponent<Collider>().isTrigger = true;
		jumpCamera j = jump.AddComponent<jumpCamera>();
		j.cameraPos = new GameObject("camera spot");
		j.cameraPos.transform.position = new Vector3(10, 10, 0);
		j.sun = new GameObject("sun");
		j.eagle = new GameObject("eagle");
		Engine.Frame();

		// The hunter entering the trigger starts the shot: half-speed time, eagle shown, scope
		// hidden, both colliders off; from the next frame the camera sits at cameraPos looking at
		// the hunter.
		jump.SendMessage("OnTriggerEnter", m.humanControl.collider);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(j.eagle.activeSelf);
		Assert.False(m.snipeScreen.gameObject.activeSelf);
		Assert.False(m.humanControl.collider.enabled || jump.GetComponent<Collider>().enabled);
		Engine.Frame();
		Assert.Equal(0.25f, j.eagle.transform.position.z, 3);
		Near(j.cameraPos.transform.position, m.gameCam.transform.position);
		Near((m.humanControl.transform.position - m.gameCam.transform.position).normalized, m.gameCam.transform.forward);

		// By 4.1 s time, eagle and trigger are restored, and holding accel for 1 s moves the
		// hunter about 5 along z.
		Engine.Run(4.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(j.eagle.activeSelf);
		Assert.True(jump.GetComponent<Collider>().enabled);
		m.registerDown("accel");
		Engine.Run(1);
		Assert.InRange(m.humanControl.transform.position.z, 4.9f, 5.1f);
	}

	[Fact]
	public void RainFollowsTheHunterWithLightningAndDrops() {
		Main m = Hunt();
		rainHandler rain = Add<rainHandler>("rain");
		rain.light = rain.gameObject.AddComponent<Light>();
		rain.rainDrop = new GameObject("rain drop");
		rain.rainDrop.AddComponent<Made>();
		rain.rainDrop.SetActive(false);
		// The static count outlives each test, so it is zeroed here.
		Made.count = 0;
		m.humanControl.transform.position = new Vector3(3, 0, 4);
		Engine.Frame();
		// Rain sits 1 above the hunter.
		Assert.Equal(new Vector3(3, 1, 4), rain.transform.position);

		while (rain.light.intensity < 1) Engine.Frame();
		// The first flash comes between 10 and 12.05 s, at least 1.6 × 0.94, and the next frame
		// multiplies intensity by 0.94.
		Assert.InRange(Time.time, 10, 12.05f);
		float flash = rain.light.intensity;
		Assert.True(flash >= 1.6f * 0.94f);
		Engine.Frame();
		Assert.Equal(flash * 0.94f, rain.light.intensity, 3);
		Engine.Run(20);
		Assert.True(Made.count > 0);
	}

	/// <summary>
	/// Counts every instance made, clones of the inactive rain drop included, through Awake.
	/// </summary>
	class Made : MonoBehaviour {
		public static int count;
		void Awake() { count++; }
	}

	[Fact]
	public void MapPointerShowsTheHunterOnTheMap() {
		Main m = Hunt();
		MapPointer pointer = Add<MapPointer>("pointer");
		// At (200, 0, 400) the pointer sits at local (1, 2, -1); its z angle is 90 minus the
		// hunter's yaw, 0 for yaw 90 and 90 for yaw 0.
		m.humanControl.transform.position = new Vector3(200, 0, 400);
		m.humanControl.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		Engine.Frame();
		Near(new Vector3(1, 2, -1), pointer.transform.localPosition);
		Assert.Equal(0, pointer.transform.rotation.eulerAngles.z % 360, 2);
		m.humanControl.transform.rotation = Quaternion.identity;
		Engine.Frame();
		Assert.Equal(90, pointer.transform.rotation.eulerAngles.z, 2);
	}

	[Fact]
	public void FacingCameraTurnsToTheHunter() {
		Main m = Hunt();
		facingCamera sign = Add<facingCamera>("sign");
		// From (10, 0, 10) the sign points along (-1, 0, -1), toward the origin, and with the
		// hunter at (10, 0, 30) it points along +z.
		sign.transform.position = new Vector3(10, 0, 10);
		Engine.Frame();
		Near(new Vector3(-1, 0, -1).normalized, sign.transform.forward);
		m.humanControl.transform.position = new Vector3(10, 0, 30);
		Engine.Frame();
		Near(Vector3.forward, sign.transform.forward);
	}
}
