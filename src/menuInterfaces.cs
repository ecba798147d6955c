/*
 * Shows one menu page at a time. setupMenu activates the object, hides every panel and then shows
 * the MAIN_MENU or EXITGAME page, switching Main's music to menuTune. Any other id leaves all
 * panels hidden and the music unchanged. checkRetry asks Main for an advert on every third call.
 */
using UnityEngine;

public class menuInterfaces : MonoBehaviour {
	public const int   MAIN_MENU = 0;
	public const int   EXITGAME  = 1;

	public GameObject background;
	public GameObject mainMenu;
	public GameObject advertsPanel;
	public GameObject exitGame;

	public starCounter counter;
	public DynamicAds	dynamicAds;
	public MoreGamesPage moreGamesPage;

	Transform lookAt;
	int failNum;

	void Start () {
	}

	public void setupMenu (int id) {
		gameObject.SetActive (true);

		mainMenu.SetActive(false);
		advertsPanel.SetActive(false);
		exitGame.SetActive(false);

		switch(id) {
		case MAIN_MENU:
			// The advert is refreshed before its panel becomes visible.
			dynamicAds.refreshAdvert();
			mainMenu.SetActive(true);
			advertsPanel.SetActive(true);
			initBackground();
			break;
		case EXITGAME:
			Main.instance.showAdvertNow = true;
			exitGame.SetActive(true);
			initBackground();
			break;
		}
	}

	public void checkRetry () {
		failNum++;
		if (failNum >= 3) {
			Main.instance.showAdvertNow = true;
			failNum = 0;
		}
	}

	void initBackground () {
		Main.instance.swapMusic(Main.instance.menuTune);
	}
	
	void Update () {
	}
}
