// Stand-in for 2D Toolkit (tk2d), the UI plug-in: text meshes, sprites, the UI camera and buttons.
// Plain parts that keep what the game sets; nothing is drawn.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
}

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public int spriteId;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dCamera : MonoBehaviour {
	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}

// The host presses the button with OnMouseDown and OnMouseUp messages.
public class tk2dButton : MonoBehaviour {
	public event Action<tk2dButton> ButtonDownEvent;
	public event Action<tk2dButton> ButtonUpEvent;
	public event Action<tk2dButton> ButtonPressedEvent;

	void OnMouseDown() {
		if (ButtonDownEvent != null) ButtonDownEvent(this);
	}

	void OnMouseUp() {
		if (ButtonUpEvent != null) ButtonUpEvent(this);
		if (ButtonPressedEvent != null) ButtonPressedEvent(this);
	}
}
