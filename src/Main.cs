/*
 * Acts as the hub that other scripts reach through the static instance set in Awake, which runs
 * before any Start. Buttons send string IDs to registerPress, and held controls go to
 * registerDown/registerUp, which forward to the spawned hunter. registerPress also switches
 * screens, spawns the hunter and level on first play, and raises showAdvertNow, which Update
 * consumes by showing one interstitial.
 */
using UnityEngine;
using System;

public class Main : MonoBehaviour {
	
	public seaHandler sea;
	public humanController hunter;
	public GameObject bulletAsset;
	public Camera gameCam;
	public GameObject level;
	public GameObject rateScreen;

	// The only function of Awake is to give the other scripts a reference to this script.
	public static Main instance;

	public GameObject gameScreen;
	public GameObject bloodSplat;
	
	public SniperInterface snipeScreen;


	public menuInterfaces menuInterface;

	public GameObject killScreen;
	public tk2dCamera UICam;
	[HideInInspector]
	public LevelHandler currentLevel;
	[HideInInspector]
	public humanController humanControl;
	
	public AudioSource menuTune;

	public AudioSource sniperSound;
	public AudioSource fleshHitSound;

	public tk2dSprite muteBut;
	AudioSource currentMusic;

	bool isMusic = true;
	public bool useAccelerometer = false;

	void Start() {
		AVAdMob.instance.init();

		// swapMusic dereferences currentMusic, so it must be set here before any swap.
		currentMusic = menuTune;

		InHouseAds.instance.GetXMLFromServer();

		rateScreen.SetActive(false);

		registerDailyAlarm();
		registerWeekendAlarm();

		registerPress("main menu");
	}

	void registerDailyAlarm() {
		System.DateTime dt = System.DateTime.Now;

		// Start 1 day in the future
		dt = dt.AddDays(1);
		// Clearing minutes and seconds leaves the start of the hour one day ahead: 14:37:12
		// becomes 14:00:00 tomorrow, with milliseconds kept.
		dt = dt.AddMinutes(-dt.Minute);
		dt = dt.AddSeconds(-dt.Second);

		Debug.Log("daily alarm: " + dt);

		// Whole seconds between now and that moment: 84,168 for the example.
		long triggerTime = (dt.Ticks - System.DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
	}

	void registerWeekendAlarm() {
		System.DateTime dt = System.DateTime.Now;

		// extraDays lands on the next Saturday, and on a Saturday on the one a week later:
		// Wednesday adds 3, Sunday adds 6.
		int extraDays = 0;
		if (dt.DayOfWeek == DayOfWeek.Monday) {
			extraDays = 5;
		}
		else if (dt.DayOfWeek == DayOfWeek.Tuesday) {
			extraDays = 4;
		}
		else if (dt.DayOfWeek == DayOfWeek.Wednesday) {
			extraDays = 3;
		}
		else if (dt.DayOfWeek == DayOfWeek.Thursday) {
			extraDays = 2;
		}
		else if (dt.DayOfWeek == DayOfWeek.Friday) {
			extraDays = 1;
		}
		else if (dt.DayOfWeek == DayOfWeek.Saturday) {
			extraDays = 7;
		}
		else if (dt.DayOfWeek == DayOfWeek.Sunday) {
			extraDays = 6;
		}

		dt = dt.AddDays(extraDays);

		// Reset to 6pm
		dt = dt.AddHours(18 - dt.Hour);
		dt = dt.AddMinutes(-dt.Minute);
		dt = dt.AddSeconds(-dt.Second);

		Debug.Log("weekend alarm: " + dt);
	}

	void Awake () {
		instance = this;
	}

	public void swapMusic(AudioSource music) {
		// Asking for the track already current only restarts it if it stopped; otherwise the old
		// track is stopped before the new one plays.
		if ( currentMusic == music ) {
			if ( currentMusic.isPlaying == false ) {
				currentMusic.Play();
			}

			return;
		} else {
			currentMusic.Stop();
			currentMusic = music;
			music.Play();
			return;
		}
	}

	public void registerPress(string buttonID) {

		switch ( buttonID ) {
			case "main menu ads":

			// humanControl is only spawned by the first start game, which clears init, so before
			// that there is no hunter to hide.
			if ( !init ) {
				humanControl.gameObject.SetActive(false);
			}
			killScreen.gameObject.SetActive( false );
			bulletAsset.SetActive(false);
			snipeScreen.gameObject.SetActive(false);
			gameScreen.SetActive(false);

			menuInterface.setupMenu(menuInterfaces.MAIN_MENU);

			// Identical to main menu except that it requests an interstitial on the next Update.
			showAdvertNow = true;

			break;


			case "main menu":
			
			if ( !init ) {
				humanControl.gameObject.SetActive(false);
			}
			killScreen.gameObject.SetActive( false );
			bulletAsset.SetActive(false);
			snipeScreen.gameObject.SetActive(false);
			gameScreen.SetActive(false);

			menuInterface.setupMenu(menuInterfaces.MAIN_MENU);

			break;

			case "zoomToggle":
			snipeScreen.toggleZoom();
			break;

			case "shotFired":
			snipeScreen.fire();
			break;

			case "sniper mode":
			snipeScreen.init();
			break;

			case "drive mode":
			snipeScreen.exit();
			break;


			case "start game":

			adCountDown = true;
			showAdvertNow = true;
			adTimer = Time.timeSinceLevelLoad + 180f;

			bulletAsset.SetActive(false);
			menuInterface.gameObject.SetActive(false);

			// The first start spawns the hunter and level once; later starts just reactivate the
			// hunter hidden by the main menu.
			if (init) {
				if ( humanControl == null ) humanControl = (humanController)Instantiate(hunter);
				Instantiate(level);
				init = false;
			} else {
				humanControl.gameObject.SetActive(true);
			}


			killScreen.gameObject.SetActive( false );
			snipeScreen.gameObject.SetActive(false);

			gameScreen.SetActive(true);

			break;

			case "restart":

			killScreen.gameObject.SetActive( false );
			bulletAsset.SetActive(false);
			snipeScreen.gameObject.SetActive(false);

			// Restart replaces only the hunter with a fresh copy; the spawned level stays in
			// place.
			sea.fallUnder = false;

			Destroy(humanControl.gameObject);
			
			humanControl = (humanController)Instantiate(hunter);


			break;

			case "Music":
			// Only menuTune is started or stopped here, whatever currentMusic holds.
			isMusic = !isMusic;
			if ( isMusic ) {
				muteBut.SetSprite(10);
				menuTune.Play();
			} else {
				muteBut.SetSprite(12);
				menuTune.Stop();
			}
			break;

			case "moreGames":

			menuInterface.moreGamesPage.init();

			break;

			case "tilt":

			useAccelerometer = true;
			registerPress("level select");

			break;

			case "touch":

			useAccelerometer = false;
			registerPress("level select");

			break;

			case "exit game":

			showAdvertNow = true;
			menuInterface.setupMenu(menuInterfaces.EXITGAME);
			break;

			case "screenshot":
			break;

			case "toggleMap":
			break;

			case "quitapp":
			Application.Quit();
			break;

			case "showRate":
			rateScreen.SetActive(true);
			break;

			case "yesRate":
			Application.OpenURL("market://details?id=com.evratro.deerhunting3d");
			// Reuses noRate to close the rating screen after the store page opens.
			registerPress("noRate");
			break;
			case "noRate":
			rateScreen.SetActive(false);
			break;

			case "shareButton":
			break;	

		}
	}

	public void registerUp(string buttonID) {

		switch ( buttonID ) {
			case "accel":
			// Releasing a control clears the matching flag on the hunter; these calls need the
			// hunter spawned by start game.
			humanControl.setForward(false);
			break;
			case "brake":
			humanControl.setBack(false);
			break;
			case "steer_left":
			humanControl.setLeft(false);
			break;
			case "steer_right":
			humanControl.setRight(false);
			break;
		}

	}

	public void registerDown(string buttonID) {

		switch ( buttonID ) {
			case "accel":
			humanControl.setForward(true);
			break;
			case "brake":
			humanControl.setBack(true);
			break;
			case "steer_left":
			humanControl.setLeft(true);
			break;
			case "steer_right":
			humanControl.setRight(true);
			break;
		}
	}

	public bool showAdvertNow = false;

    private bool adCountDown = false;

    public tk2dTextMesh killText;

	private float advertDelay = 2.0f;
	private float adTimer = 15f;

	private bool init = true;

	void Update () {

        if (showAdvertNow)
        {
            // Several requests in one frame still produce a single interstitial, since the flag is
            // cleared after the call.
            AVAdMob.instance.showInterstitial();
            showAdvertNow = false;
        }
	}
}
