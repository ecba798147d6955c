/*
 * Checks the smaller effect and UI scripts by adding each to a bare object, filling its fields,
 * stepping time and asserting on sprites, lights, transforms and logged text. Log collects what a
 * frame writes, which is how calls with no other visible result are observed.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest {
	[Fact]
	public void EveryThirdRetryAsksForAnAdvert() {
		Main m = Example.Build();
		string log = Log(() => {
			for (int i = 0; i < 2; i++) {
				m.menuInterface.checkRetry();
				Engine.Frame();
			}
		});
		Assert.DoesNotContain("showInterstitial", log);
		m.menuInterface.checkRetry();
		Assert.Contains("showInterstitial", Log(() => Engine.Frame()));
		m.menuInterface.checkRetry();
		Assert.DoesNotContain("showInterstitial", Log(() => Engine.Frame()));
	}

	[Fact]
	public void StarsLightOneByOne() {
		starCounter stars = Add<starCounter>("stars");
		stars.star1 = Add<tk2dSprite>("star 1");
		stars.star2 = Add<tk2dSprite>("star 2");
		stars.star3 = Add<tk2dSprite>("star 3");
		Engine.Run(1);
		// init(4) lights stars in turn: sprite 11 replaces 10 on star 1 by 0.55 s and on all three
		// by 1.55 s, and the counter disables itself by 2.15 s; init(1) leaves all at 10.
		stars.init(4);
		Assert.Equal(10, stars.star1.spriteId);
		Engine.Run(0.55f);
		Assert.Equal(new[] { 11, 10, 10 }, new[] { stars.star1.spriteId, stars.star2.spriteId, stars.star3.spriteId });
		Engine.Run(1);
		Assert.Equal(new[] { 11, 11, 11 }, new[] { stars.star1.spriteId, stars.star2.spriteId, stars.star3.spriteId });
		Engine.Run(0.6f);
		Assert.False(stars.enabled);

		stars.init(1);
		Engine.Run(2);
		Assert.Equal(new[] { 10, 10, 10 }, new[] { stars.star1.spriteId, stars.star2.spriteId, stars.star3.spriteId });
	}

	[Fact]
	public void FpsLabelSitsInTheCornerAndCountsFrames() {
		// At 60 frames a second the label reads FPS: 60 after half a second.
		tk2dTextMesh label = Add<tk2dTextMesh>("fps");
		label.gameObject.AddComponent<FPSCounter>();
		Engine.Frame();
		Assert.Equal(new Vector3(-4, -2.4f, 0), label.transform.position);
		Engine.Run(0.5f);
		Assert.Equal("FPS: 60", label.text);
	}

	[Fact]
	public void ScreenshotHidesAndShowsForOneFrame() {
		ScreenShooter shooter = Add<ScreenShooter>("shooter");
		GameObject shown = new GameObject("shown"), hidden = new GameObject("hidden"), forced = new GameObject("forced");
		hidden.SetActive(false);
		forced.SetActive(false);
		shooter.notIncluded = new[] { shown, hidden };
		shooter.forceIncluded = new[] { forced };
		// capture acts on the next frame: it logs a screenshot named screen_shoot_ plus a number,
		// hides notIncluded, shows forceIncluded, and one frame later each object is back as it
		// was.
		shooter.capture();
		string log = Log(() => Engine.Frame());
		Assert.Matches(@"Application\.CaptureScreenshot: screen_shoot_[0-9.]+\.jpg", log);
		Assert.False(shown.activeSelf || hidden.activeSelf);
		Assert.True(forced.activeSelf);
		Engine.Frame();
		Assert.True(shown.activeSelf);
		Assert.False(hidden.activeSelf || forced.activeSelf);
	}

	[Fact]
	public void LightsFlicker() {
		emergencyLight beacon = Add<emergencyLight>("beacon");
		Light light = beacon.gameObject.AddComponent<Light>();
		// The lamp and projector are on at about 0.27 s, off at 0.42 s and on at 0.77 s; the
		// beacon drops from 1 to 0.2 between 0.42 s and 0.57 s and is at 1 again by 0.92 s.
		beacon.initialTimer = 0.5f;
		lightFlicker lamp = Add<lightFlicker>("lamp");
		Renderer bulb = lamp.gameObject.AddComponent<Renderer>();
		projectorFlicker projector = Add<projectorFlicker>("projector");
		Projector beam = projector.gameObject.AddComponent<Projector>();
		Engine.Frame();
		Assert.Equal(1, light.intensity);
		Engine.Run(0.25f);
		Assert.True(bulb.enabled && beam.enabled);
		Engine.Run(0.15f);
		Assert.False(bulb.enabled || beam.enabled);
		Assert.Equal(1, light.intensity);
		Engine.Run(0.15f);
		Assert.Equal(0.2f, light.intensity);
		Engine.Run(0.2f);
		Assert.True(bulb.enabled && beam.enabled);
		Engine.Run(0.15f);
		Assert.Equal(1, light.intensity);
	}

	[Fact]
	public void ScreenStretchScalesFromTheAnchorOnce() {
		screenStretch stretch = Add<screenStretch>("backdrop");
		stretch.anchor = new GameObject("anchor").transform;
		stretch.anchor.position = new Vector3(5, -2, 0);
		// Scale is twice the anchor's offset with its sign dropped, (5, -2) giving (10, 4), with z
		// 1; the script disables itself after one frame.
		Engine.Frame();
		Assert.Equal(new Vector3(10, 4, 1), stretch.transform.localScale);
		Assert.False(stretch.enabled);
	}

	[Fact]
	public void RotationErrorTurnsOnByTheCheckersAngle() {
		RotationError error = Add<RotationError>("error");
		error.checker = new GameObject("checker").transform;
		error.checker.rotation = Quaternion.Euler(new Vector3(30, 0, 0));
		Engine.Frame();
		// The checker's 30-degree x turn followed by 30 degrees about its own y axis.
		Quaternion expected = Quaternion.Euler(new Vector3(30, 0, 0)) * Quaternion.Euler(new Vector3(0, 30, 0));
		Near(expected * Vector3.forward, error.transform.forward);
		Near(expected * Vector3.up, error.transform.up);
	}
}
