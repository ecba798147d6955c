/*
 * capture only sets a flag. The next LateUpdate flips objects in notIncluded that are active and
 * objects in forceIncluded that are inactive, then requests a screenshot with a random-number file
 * name, and the following Update flips the same objects back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenShooter : MonoBehaviour {


	void Start () {
		tag = "EditorOnly";
	}

	public void capture() {
		doCapture = true;
	}

	public bool pauseEditor = false;

	bool recoverState = false;
	List<GameObject> toggleList = new List<GameObject>();
	public GameObject[] notIncluded;
	public GameObject[] forceIncluded;

	bool doCapture = false;

	void LateUpdate() {
		if ( doCapture ) {
			doCapture = false;

			recoverState = true;

			toggleList.Clear();
			
			for ( int i = 0 ; i < notIncluded.Length ; i++ ) {
				if ( notIncluded[i].activeSelf ) {
					toggleList.Add(notIncluded[i]);
				}
			}
			
			for ( int i = 0 ; i < forceIncluded.Length ; i++ ) {
				if ( !forceIncluded[i].activeSelf ) {
					toggleList.Add(forceIncluded[i]);
				}
			}
			
			// The screenshot is taken after this frame renders, before the next Update restores
			// these states.
			for ( int i = 0 ; i < toggleList.Count ; i++ ) {
				toggleList[i].SetActive( !toggleList[i].activeSelf );
			}
			
			string resultString = "screen_shoot_" + UnityEngine.Random.value + ".jpg";
			Application.CaptureScreenshot(resultString);
		}
	}

	void Update() {
		if ( recoverState ) {
			for ( int i = 0 ; i < toggleList.Count ; i++ ) {
				toggleList[i].SetActive( !toggleList[i].activeSelf );
			}
			recoverState = false;
		}
	}

}
