/*
 * Forwards a tk2dButton's down, up and press events to Main.instance under this button's ID. On a
 * press it runs the optional actionPress callback first, and skips it when none is set.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dButton))]
public class customButton : MonoBehaviour {
	public string ID;
	public System.Action actionPress;

	/// <summary>
	/// Handlers are attached here, so events raised before Start are not forwarded.
	/// </summary>
	void Start () {
		tk2dButton button = GetComponent<tk2dButton> ();
		button.ButtonDownEvent += buttonDownHandler;
		button.ButtonUpEvent += buttonUpHandler;
		button.ButtonPressedEvent += buttonPressHandler;
	}

	void buttonDownHandler (tk2dButton but) {
		Main.instance.registerDown(ID);
	}

	void buttonUpHandler (tk2dButton but) {
		Main.instance.registerUp(ID);
	}

	void buttonPressHandler (tk2dButton but) {
		if (actionPress != null)
			actionPress();
		Main.instance.registerPress(ID);
	}
	
	void Update () {
	}
}
