// Does the engine's part for Main: builds in code the objects the scene would hold, then presses the
// buttons named one a line on standard input (or as arguments) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

Engine.Reset();
Example.Build();
IEnumerable<string> ids = args.Length > 0 ? args : Example.Lines();
foreach (string id in ids) {
	if (!Example.buttons.ContainsKey(id)) {
		Console.WriteLine("no button: " + id);
		continue;
	}
	Example.Press(id);
	if (id == "quitapp") break;
	Engine.Run(3);
	Console.WriteLine(Example.Shows());
}

public static class Example {
	public const int BulletLayer = 8;
	public static Dictionary<string, GameObject> buttons;

	public static readonly string[] ButtonIds = {
		"main menu ads", "main menu", "zoomToggle", "shotFired", "sniper mode", "drive mode", "start game",
		"restart", "Music", "moreGames", "tilt", "touch", "exit game", "screenshot", "toggleMap", "quitapp",
		"showRate", "yesRate", "noRate", "shareButton", "accel", "brake", "steer_left", "steer_right" };

	public static IEnumerable<string> Lines() {
		string line;
		while ((line = Console.ReadLine()) != null) if (line.Trim() != "") yield return line.Trim();
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}

	static AnimationClip Clip(string name, float length) {
		return new AnimationClip { name = name, length = length };
	}

	static Animal MakeAnimal(string name, int id, Vector3 position, GameObject level) {
		GameObject g = Make(name, level);
		g.layer = BulletLayer;
		g.transform.localPosition = position;
		g.AddComponent<Animation>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<Collider>().radius = 1.2f;
		Animal a = g.AddComponent<Animal>();
		a.ID = id;
		a.idle = new[] { Clip("idle", 2) };
		a.move = new[] { Clip("run", 1) };
		a.dead = Clip("dead", 1);
		return a;
	}

	/// <summary>
	/// The scene: Main with every field set, its screens, the hunter and level prefabs, and one
	/// button for each id that Main handles. Runs the first frame.
	/// </summary>
	public static Main Build() {
		Main main = Add<Main>("Main");
		main.gameCam = Add<Camera>("Game Camera");
		main.UICam = Make("UI Camera").AddComponent<Camera>().gameObject.AddComponent<tk2dCamera>();

		menuInterfaces menu = Add<menuInterfaces>("Menu");
		menu.background = Make("background", menu.gameObject);
		menu.mainMenu = Make("main menu", menu.gameObject);
		menu.advertsPanel = Make("adverts", menu.gameObject);
		menu.exitGame = Make("exit panel", menu.gameObject);
		menu.dynamicAds = Add<DynamicAds>("dynamic ads", menu.gameObject);
		menu.moreGamesPage = Add<MoreGamesPage>("more games", menu.gameObject);
		main.menuInterface = menu;

		SniperInterface scope = Add<SniperInterface>("scope");
		scope.bulletMask = 1 << BulletLayer;
		scope.deerCountTarget = Make("deer progress", scope.gameObject);
		scope.deerCountTotal = Add<tk2dTextMesh>("deer total", scope.gameObject);
		scope.deerKillTarget = Add<tk2dTextMesh>("deer target", scope.deerCountTarget);
		scope.deerKillCurrentTarget = Add<tk2dTextMesh>("deer count", scope.deerCountTarget);
		scope.deerTargetArrow = Make("deer arrow", scope.deerCountTarget).transform;
		scope.rabbitCountTarget = Make("small game progress", scope.gameObject);
		scope.rabbitCountTotal = Add<tk2dTextMesh>("small game total", scope.gameObject);
		scope.rabbitKillTarget = Add<tk2dTextMesh>("small game target", scope.rabbitCountTarget);
		scope.rabbitKillCurrentTarget = Add<tk2dTextMesh>("small game count", scope.rabbitCountTarget);
		scope.rabbitTargetArrow = Make("small game arrow", scope.rabbitCountTarget).transform;
		scope.weaponUpgradeNotifText = Add<tk2dTextMesh>("upgrade", scope.gameObject);
		scope.zoomText = Add<tk2dTextMesh>("zoom", scope.gameObject);
		main.snipeScreen = scope;

		main.killScreen = Make("kill screen");
		main.killText = Add<tk2dTextMesh>("kill text", main.killScreen);
		main.rateScreen = Make("rate screen");
		main.gameScreen = Make("game screen");
		main.sea = Add<seaHandler>("sea");
		main.bulletAsset = Make("bullet");
		main.bloodSplat = Make("blood splat", null, false);
		main.menuTune = Add<AudioSource>("menu tune");
		main.sniperSound = Add<AudioSource>("sniper sound");
		main.fleshHitSound = Add<AudioSource>("flesh hit");
		main.muteBut = Add<tk2dSprite>("mute button");

		// Prefabs: inactive objects whose scripts never run; Main spawns active clones.
		GameObject hunter = Make("Hunter", null, false);
		hunter.tag = "Player";
		hunter.AddComponent<CharacterController>();
		main.hunter = hunter.AddComponent<humanController>();
		main.hunter.sniperCamera = Make("sniperCamera", hunter).transform;
		main.hunter.sniperCamera.localPosition = new Vector3(0, 1.7f, 0);

		main.level = Make("Level", null, false);
		main.level.AddComponent<LevelHandler>();
		MakeAnimal("Deer", Animal.DEER, new Vector3(0, 1.7f, 40), main.level);
		MakeAnimal("Rabbit", Animal.RABBIT, new Vector3(-30, 0.3f, 20), main.level);
		GameObject bird = Make("Bird", main.level);
		bird.transform.localPosition = new Vector3(12, 0, 25);
		bird.AddComponent<Animation>();
		birdHandler b = bird.AddComponent<birdHandler>();
		b.audio = bird.AddComponent<AudioSource>();
		b.idle = new[] { Clip("idle", 2) };
		b.fly = Clip("fly", 1);
		b.flyInit = Clip("take off", 0.5f);

		buttons = new Dictionary<string, GameObject>();
		foreach (string id in ButtonIds) {
			customButton c = Add<customButton>("button " + id);
			c.ID = id;
			buttons[id] = c.gameObject;
		}
		Engine.Frame();
		return main;
	}

	/// <summary>Presses the button: down, one second of frames, up.</summary>
	public static void Press(string id) {
		buttons[id].SendMessage("OnMouseDown");
		Engine.Run(1);
		buttons[id].SendMessage("OnMouseUp");
	}

	/// <summary>The active screens, the kill text, the two counters and the hunter's position.</summary>
	public static string Shows() {
		Main m = Main.instance;
		GameObject[] screens = { m.menuInterface.mainMenu, m.menuInterface.advertsPanel, m.menuInterface.exitGame,
			m.rateScreen, m.gameScreen, m.snipeScreen.gameObject, m.killScreen };
		string hunter = m.humanControl != null && m.humanControl.gameObject.activeSelf ? m.humanControl.transform.position.ToString() : "-";
		return "screens: " + string.Join(", ", screens.Where(s => s.activeInHierarchy).Select(s => s.name))
			+ " | kill text: " + m.killText.text
			+ " | deer: " + m.snipeScreen.deerKillCurrentTarget.text
			+ " | small game: " + m.snipeScreen.rabbitKillCurrentTarget.text
			+ " | hunter: " + hunter;
	}
}
