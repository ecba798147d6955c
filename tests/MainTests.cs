/*
 * These tests drive the example scene through button clicks and engine frames, then check the
 * objects that are active, the console log and the saved PlayerPrefs. Press delivers a full click
 * and returns what it logged, and Logged reads timestamps back out of that log. Most tests start
 * from Example.Build, or from Hunt for an already started hunt, and rely on the base constructor
 * to clear the engine and the prefs file.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : SceneTest {
	/// <summary>
	/// Sends OnMouseDown and then OnMouseUp, so both halves of a click run, and returns everything
	/// written to the console during them.
	/// </summary>
	static string Press(string id) {
		return Log(() => {
			Example.buttons[id].SendMessage("OnMouseDown");
			Example.buttons[id].SendMessage("OnMouseUp");
		});
	}

	static DateTime Logged(string log, string what) {
		// First throws when no line has the prefix, so a missing log entry fails the test. For
		// "daily alarm", the text after the prefix "daily alarm: " is parsed.
		string line = log.Split('\n').First(l => l.StartsWith(what + ": "));
		return DateTime.Parse(line.Substring(what.Length + 2));
	}

	[Fact]
	public void SparkDestroyEndsItsObjectAfterATenthOfASecond() {
		GameObject spark = Add<SparkDestroy>("spark").gameObject;
		Engine.Run(0.05f);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so these
		// checks see whether the object still exists: it does at 0.05 s and is gone at 0.15 s.
		Assert.True(spark != null);
		Engine.Run(0.1f);
		Assert.True(spark == null);
	}

	[Fact]
	public void StartShowsTheMainMenuAndLogsTheAlarms() {
		string log = Log(() => Example.Build());
		Main m = Main.instance;
		Assert.True(m.menuInterface.mainMenu.activeInHierarchy);
		Assert.True(m.menuInterface.advertsPanel.activeInHierarchy);
		Assert.False(m.rateScreen.activeSelf || m.gameScreen.activeSelf || m.snipeScreen.gameObject.activeSelf || m.killScreen.activeSelf);
		Assert.True(m.menuTune.isPlaying);
		Assert.Contains("DynamicAds.refreshAdvert", log);

		DateTime daily = Logged(log, "daily alarm"), weekend = Logged(log, "weekend alarm");
		// Both parts are non-negative, so a zero sum means the daily alarm falls exactly on the
		// hour.
		Assert.Equal(0, daily.Minute + daily.Second);
		Assert.InRange(daily - DateTime.Now, TimeSpan.FromHours(23), TimeSpan.FromHours(24));
		// Counts the days to the next Saturday (DayOfWeek 6). On a Wednesday (3) this gives 3, and
		// on a Saturday it gives a full week, never 0.
		int days = DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 7 : 6 - (int)DateTime.Today.DayOfWeek;
		Assert.Equal(DateTime.Today.AddDays(days).AddHours(18), weekend);
	}

	[Fact]
	public void StartGameSpawnsTheHunterAndLevelOnce() {
		Main m = Example.Build();
		Assert.DoesNotContain("showInterstitial", Press("start game"));
		// The interstitial is not logged during the click but on the frame after it.
		Assert.Contains("showInterstitial", Log(() => Engine.Frame()));
		humanController hunter = m.humanControl;
		LevelHandler level = m.currentLevel;
		Assert.True(hunter.gameObject.activeSelf && level != null);
		Assert.False(m.menuInterface.gameObject.activeSelf);
		Assert.True(m.gameScreen.activeSelf);

		// Going back to the menu and starting again reuses the same hunter and level rather than
		// spawning new ones.
		Press("main menu");
		Assert.False(hunter.gameObject.activeSelf);
		Press("start game");
		Engine.Frame();
		Assert.Same(hunter, m.humanControl);
		Assert.True(hunter.gameObject.activeSelf);
		Assert.Same(level, m.currentLevel);
	}

	[Fact]
	public void RestartReplacesTheHunter() {
		Main m = Hunt();
		humanController old = m.humanControl;
		// Set beforehand so the test can show that restart clears it.
		m.sea.fallUnder = true;
		Press("restart");
		Engine.Frame();
		Assert.True(old == null);
		Assert.True(m.humanControl != null && m.humanControl.gameObject.activeSelf);
		Assert.False(m.sea.fallUnder);
	}

	[Fact]
	public void MusicButtonMutesAndUnmutes() {
		Main m = Example.Build();
		Press("Music");
		Assert.False(m.menuTune.isPlaying);
		Assert.Equal(12, m.muteBut.spriteId);
		Press("Music");
		Assert.True(m.menuTune.isPlaying);
		Assert.Equal(10, m.muteBut.spriteId);
	}

	[Fact]
	public void RateScreenOpensAndCloses() {
		Main m = Example.Build();
		Press("showRate");
		Assert.True(m.rateScreen.activeSelf);
		Press("noRate");
		Assert.False(m.rateScreen.activeSelf);
		Press("showRate");
		Assert.Contains("Application.OpenURL: market://details?id=", Press("yesRate"));
		Assert.False(m.rateScreen.activeSelf);
	}

	[Fact]
	public void ExitGameShowsOnlyTheExitPanelAndQuitAppQuits() {
		Main m = Example.Build();
		Press("exit game");
		Assert.True(m.menuInterface.exitGame.activeInHierarchy);
		Assert.False(m.menuInterface.mainMenu.activeSelf || m.menuInterface.advertsPanel.activeSelf);
		Assert.Contains("showInterstitial", Log(() => Engine.Frame()));
		Assert.Contains("Application.Quit", Press("quitapp"));
	}

	[Fact]
	public void TiltTouchAndMoreGames() {
		Main m = Example.Build();
		Press("tilt");
		Assert.True(m.useAccelerometer);
		Press("touch");
		Assert.False(m.useAccelerometer);
		Assert.Contains("MoreGamesPage.init", Press("moreGames"));
	}

	[Fact]
	public void AccelButtonWalksTheHunterWhileHeld() {
		Main m = Hunt();
		bool rateShownBefore = true;
		// Replaces the button's press hook to record whether the rate screen was visible when the
		// hook ran: it was hidden then and shown after the click.
		Example.buttons["showRate"].GetComponent<customButton>().actionPress = () => rateShownBefore = m.rateScreen.activeSelf;
		Press("showRate");
		Assert.False(rateShownBefore);
		Assert.True(m.rateScreen.activeSelf);

		Transform hunter = m.humanControl.transform;
		Example.buttons["accel"].SendMessage("OnMouseDown");
		float low = float.MaxValue, high = float.MinValue;
		// While the button is held, the camera height over these 60 frames must vary by more than
		// 0.15.
		for (int i = 0; i < 60; i++) {
			Engine.Frame();
			low = Math.Min(low, m.gameCam.transform.position.y);
			high = Math.Max(high, m.gameCam.transform.position.y);
		}
		Assert.InRange(hunter.position.z, 4.9f, 5.1f);
		Assert.InRange(m.gameCam.transform.position.z, 4.9f, 5.1f);
		Assert.True(high - low > 0.15f);
		Example.buttons["accel"].SendMessage("OnMouseUp");
		// After release, a full second passes without the hunter moving.
		Engine.Run(1);
		Assert.InRange(hunter.position.z, 4.9f, 5.1f);

		Example.buttons["accel"].SendMessage("OnMouseDown");
		// Thirty frames of 1/30 s each add one second of walking, taking z from 5 to 10.
		for (int i = 0; i < 30; i++) Engine.Frame(1f / 30);
		Assert.InRange(hunter.position.z, 9.9f, 10.1f);
	}

	[Fact]
	public void LongShotPlaysTheKillCameraAndCountsTheDeer() {
		Main m = Hunt();
		Example.Press("sniper mode");
		Example.Press("shotFired");
		// Time slows to a tenth while the bullet flies and is back to 1 four seconds later.
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(m.bulletAsset.activeSelf);
		Engine.Run(1.5f);
		Assert.Equal("Deer 38 m", m.killText.text);
		Assert.True(m.killScreen.activeSelf);
		Assert.Equal("1", m.snipeScreen.deerKillCurrentTarget.text);
		Assert.True(m.rateScreen.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("deerKilled", 0));
		Engine.Run(4);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(m.snipeScreen.gameObject.activeSelf);
		Assert.False(m.killScreen.activeSelf);

		// The rebuilt scene still shows 1 kill, which comes from the deerKilled value saved to
		// PlayerPrefs.
		Engine.Reset();
		m = Hunt();
		Example.Press("sniper mode");
		Engine.Frame();
		Assert.Equal("1", m.snipeScreen.deerKillCurrentTarget.text);
	}
}
