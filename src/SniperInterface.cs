/*
 * Runs the scoped rifle view and the kill progression behind it. Kill totals load from PlayerPrefs
 * in Start and are saved on each kill. Kills counted in deerKilled unlock extra zoom levels in
 * toggleZoom, and those in rabbitKilled cut recoil in fire. The two update methods redraw each
 * progress bar, and Update counts down the upgrade notice and fire cooldown while easing the
 * camera's field of view toward the zoom target.
 */
using UnityEngine;

public class SniperInterface : MonoBehaviour {
	
	private float rotateHori;
	private float rotateVert;
	private Vector3 euler = Vector3.zero;

	int touchID = -1;

	public int zoomState = 0;
	float targetFOV = 60;

	public GameObject deerCountTarget;
	public GameObject rabbitCountTarget;

	public tk2dTextMesh deerCountTotal;
	int deerKilled = 0;
	/// <summary>
	/// Thresholds for the deer progress bar and zoom unlocks: the first bar covers 0 to 5 kills,
	/// the second 5 to 50.
	/// </summary>
	int deerTarget1 = 5;
	int deerTarget2 = 50;
	public tk2dTextMesh deerKillTarget;
	public tk2dTextMesh deerKillCurrentTarget;
	public Transform deerTargetArrow;

	public tk2dTextMesh rabbitCountTotal;
	int rabbitKilled = 0;
	int rabbitTarget1 = 5;
	int rabbitTarget2 = 50;
	public tk2dTextMesh rabbitKillTarget;
	public tk2dTextMesh rabbitKillCurrentTarget;
	public Transform rabbitTargetArrow;

	public tk2dTextMesh weaponUpgradeNotifText;

	void Start () {
		deerKilled = PlayerPrefs.GetInt("deerKilled", 0);
		rabbitKilled = PlayerPrefs.GetInt("rabbitKilled", 0);
		weaponUpgradeNotifText.gameObject.SetActive(false);
		updateDeerCount();
		updateRabbitCount();
	}
	
	void updateDeerCount() {
		deerCountTarget.SetActive(false);
		deerCountTotal.gameObject.SetActive(false);

		// A count of 50 still shows the bar, full; from 51 only the plain total shows.
		if ( deerKilled <= deerTarget2 ) {
			
			if ( deerKilled <= deerTarget1 ) {
				deerKillTarget.text = deerTarget1.ToString() + " [+zoom]";
				// The arrow's x is the fraction reached: 3 kills gives 3/5 = 0.6, and at 20 kills
				// the other branch gives (20-5)/45 ≈ 0.33.
				deerTargetArrow.localPosition = new Vector3((float)deerKilled/deerTarget1, -0.43f, 0);
			} else {
				deerKillTarget.text = deerTarget2.ToString() + " [+zoom]";
				deerTargetArrow.localPosition = new Vector3((float)(deerKilled-deerTarget1)/(deerTarget2-deerTarget1), -0.43f, 0);
			}
			
			deerKillCurrentTarget.text = deerKilled.ToString();
			deerCountTarget.SetActive(true);
		} else {
			deerCountTotal.text = deerKilled.ToString();
			deerCountTotal.gameObject.SetActive(true);
		}
	}
	
	void updateRabbitCount() {
		rabbitCountTarget.SetActive(false);
		rabbitCountTotal.gameObject.SetActive(false);
		
		if ( rabbitKilled <= rabbitTarget2 ) {
			
			if ( rabbitKilled <= rabbitTarget1 ) {
				rabbitKillTarget.text = rabbitTarget1.ToString() + " [+accuracy]";
				rabbitTargetArrow.localPosition = new Vector3((float)rabbitKilled/rabbitTarget1, -0.43f, 0);
			} else {
				rabbitKillTarget.text = rabbitTarget2.ToString() + " [+accuracy]";
				rabbitTargetArrow.localPosition = new Vector3((float)(rabbitKilled-rabbitTarget1)/(rabbitTarget2-rabbitTarget1), -0.43f, 0);
			}
			
			rabbitKillCurrentTarget.text = rabbitKilled.ToString();
			rabbitCountTarget.SetActive(true);
		} else {
			rabbitCountTotal.text = rabbitKilled.ToString();
			rabbitCountTotal.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Entering the scope always starts unzoomed at 60 degrees, and the hunter's touchID is reset
	/// to -1.
	/// </summary>
	public void init() {
		zoomState = 0;
		targetFOV = 60;
		Main.instance.humanControl.aimAlter = 30;
		Main.instance.gameCam.fieldOfView = 60;

		Main.instance.gameScreen.SetActive(false);
		gameObject.SetActive(true);
		Main.instance.humanControl.touchID = -1;
	}

	public void exit() {
		Main.instance.humanControl.aimAlter = 30;
		Main.instance.humanControl.recoilX = Main.instance.humanControl.recoilY = 0;
		Main.instance.gameCam.fieldOfView = 60;
		Main.instance.gameScreen.SetActive(true);
		gameObject.SetActive(false);
	}

	private float upgradeShowTime = 0;

	public LayerMask bulletMask;

	public tk2dTextMesh zoomText;

	public void toggleZoom() {

		// The number of zoom states grows with deerKilled: 2 below 5 kills, 3 from 5, 4 from 50.
		// With 10 kills the cycle is 0, 1, 2, 0.
		int states = 2;

		if ( deerKilled >= deerTarget2 ) {
			states = 4;
		} else if ( deerKilled >= deerTarget1 ) {
			states = 3;
		}

		zoomState = (zoomState + 1)%states;
		// Each state narrows targetFOV and lowers the hunter's aimAlter together.
		switch ( zoomState ) {
			case 0:
			targetFOV = 60;
			Main.instance.humanControl.aimAlter = 30;
			break;
			case 1:
			targetFOV = 30;
			Main.instance.humanControl.aimAlter = 10;
			break;
			case 2:
			targetFOV = 10;
			Main.instance.humanControl.aimAlter = 3;
			break;
			case 3:
			targetFOV = 4;
			Main.instance.humanControl.aimAlter = 1;
			break;
		}
	}

	public void kill(int animalID) {
		// Crocodiles, bears and wolves count as small game, rabbits, deer and boars as deer; any
		// other ID only saves and checks the first-kill prompt.
		switch ( animalID ) {
			case Animal.CROC:
			case Animal.BEAR:
			case Animal.WOLF:
				rabbitKilled++;
				// Reaching the first rabbit threshold also opens the rating screen.
				if ( rabbitKilled == rabbitTarget1 ) {
					upgradeShowTime = 4;
					Main.instance.registerPress("showRate");
					weaponUpgradeNotifText.text = "Weapon Upgraded\nAccuracy";
					weaponUpgradeNotifText.gameObject.SetActive(true);
				} else if ( rabbitKilled == rabbitTarget2 ) {
					upgradeShowTime = 4;
					weaponUpgradeNotifText.text = "Weapon Upgraded\nAccuracy";
					weaponUpgradeNotifText.gameObject.SetActive(true);
				}
				
				PlayerPrefs.SetInt("rabbitKilled", rabbitKilled);
				updateRabbitCount();
				break;
			case Animal.RABBIT:
			case Animal.DEER:
			case Animal.BOAR:
				deerKilled++;
				if ( deerKilled == deerTarget1 ) {
					upgradeShowTime = 4;
					weaponUpgradeNotifText.text = "Weapon Upgraded\nZoom";
					weaponUpgradeNotifText.gameObject.SetActive(true);
				} else if ( deerKilled == deerTarget2 ) {
					upgradeShowTime = 4;
					weaponUpgradeNotifText.text = "Weapon Upgraded\nZoom";
					weaponUpgradeNotifText.gameObject.SetActive(true);
				}
				
				PlayerPrefs.SetInt("deerKilled", deerKilled);
				updateDeerCount();
				break;
		}
		
		PlayerPrefs.Save();


		// The very first kill of any counted animal opens the rating screen.
		if ( deerKilled + rabbitKilled == 1 ) {
			Main.instance.registerPress("showRate");
		}
	}

	float fireCooldown = 0;

	public void fire() {
		// Each shot blocks firing for 2.7 seconds.
		if ( fireCooldown <= 0 ) {

			float pitch = 1;

			RaycastHit hit;

			// The ray runs from the camera along its view direction, unlimited in length, and
			// tests bulletMask only.
			if ( Physics.Raycast(Main.instance.gameCam.transform.position ,
			                     Main.instance.gameCam.transform.forward ,
			                     out hit,
			                     float.MaxValue,
			                     bulletMask) ) {

				if ( hit.collider != null ) {
					
					Animal animal = hit.collider.GetComponentInParent<Animal>();

					if ( animal != null ) {
						// Hitting an animal plays the shot at 0.75 pitch instead of 1.
						pitch = 0.75f;
						animal.checkHit(hit.point);
					}
				}
			}

			

			// Every animal in the current level runs away after each shot, hit or miss.
			for ( int i = 0 ; i < Main.instance.currentLevel.animals.Length ; i++ ) {
				Main.instance.currentLevel.animals[i].runAway();
			}

			// Recoil scales with rabbitKilled: 1 below 5 kills, 0.5 from 5, 0.1 from 50.
			float powerLevel = 1f;
			if ( rabbitKilled >= rabbitTarget2 ) {
				powerLevel = 0.1f;
			} else if ( rabbitKilled >= rabbitTarget1 ) {
				powerLevel = 0.5f;
			}

			// The integer overload of Random.Range excludes the max, so at 0.5 power recoilY is 10
			// to 14.5 and recoilX is -5 to 4.5.
			Main.instance.humanControl.recoilY = Random.Range(20, 30)*powerLevel;
			Main.instance.humanControl.recoilX = Random.Range(-10, 10)*powerLevel;

			Main.instance.sniperSound.pitch = pitch;
			Main.instance.sniperSound.Play();
			fireCooldown = 2.7f;
		}
	}

	void Update () {
		if ( upgradeShowTime > 0 ) {
			upgradeShowTime -= Time.deltaTime;

			if ( upgradeShowTime <= 0 ) {
				weaponUpgradeNotifText.gameObject.SetActive(false);
			}
		}

		// The cooldown keeps falling below zero between shots, since fire only checks that it is
		// not positive; below, the FOV moves 300 degrees per second, so going from 60 to 30 takes
		// 0.1 s.
		fireCooldown -= Time.deltaTime;

		// Move FOV towards target
		Main.instance.gameCam.fieldOfView = Mathf.MoveTowards(Main.instance.gameCam.fieldOfView, targetFOV, 300*Time.deltaTime);
	}
}
