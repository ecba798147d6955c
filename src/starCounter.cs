/*
 * Reveals up to three stars one at a time. init sets all stars to sprite 10. For a target of 2 or
 * more, Update switches star1, star2 and star3 to sprite 11 as current reaches 2, 3 and 4, one
 * step per 0.5 s, until current passes target.
 */
using UnityEngine;

public class starCounter : MonoBehaviour {

	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	private int target;
	private int current;
	private float delay;

	void Start () {
	}

	public void init (int _target) {
		target = _target;
		// A target below 2 lights no star and leaves enabled as it was; for target 3, star1 lights
		// at about 0.5 s and star2 at about 1 s, and the component stops at about 1.5 s.
		if (target >= 2) {
			enabled = true;
			current = 2;
			delay = 0.5f;
		}
		star1.SetSprite(10);
		star2.SetSprite(10);
		star3.SetSprite(10);
	}

	void Update () {
		if (delay <= 0f) {
			if (current > target) {
				enabled = false;
			} else {
				switch(current) {
				case 2:
					star1.SetSprite(11);
					break;
				case 3:
					star2.SetSprite(11);
					break;
				case 4:
					star3.SetSprite(11);
					break;
				}
			}
			current++;
			delay = 0.5f;
		} else {
			delay -= Time.deltaTime;
		}
	}
}
