// Stand-ins for the glow image effect and the ad services (AdMob, in-house and dynamic adverts, the
// more-games page). Plain parts: each call writes on the console what it was asked, and nothing is
// fetched or shown.
using System;
using UnityEngine;

public class GlowEffect : MonoBehaviour {}

public class AVAdMob {
	public static AVAdMob instance = new AVAdMob();

	public void init() { Console.WriteLine("AVAdMob.init"); }
	public void showInterstitial() { Console.WriteLine("AVAdMob.showInterstitial"); }
}

public class InHouseAds {
	public static InHouseAds instance = new InHouseAds();

	public void GetXMLFromServer() { Console.WriteLine("InHouseAds.GetXMLFromServer"); }
}

public class DynamicAds : MonoBehaviour {
	public void refreshAdvert() { Console.WriteLine("DynamicAds.refreshAdvert"); }
}

public class MoreGamesPage : MonoBehaviour {
	public void init() { Console.WriteLine("MoreGamesPage.init"); }
}
