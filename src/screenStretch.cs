/*
 * Sets the object's scale once from anchor's world position relative to width and height, then
 * disables itself.
 */
using UnityEngine;

public class screenStretch : MonoBehaviour {
	public Transform anchor;
	public float width = 100f;
	public float height = 100f;

	void Start () {
		// For example anchor x 50 with width 100 gives 50 * 200 / 100 = 100; Abs keeps the scale
		// positive for negative positions.
		transform.localScale = new Vector3(Mathf.Abs(anchor.position.x * 200f / width), 
		                                   Mathf.Abs(anchor.position.y * 200f / height), 
		                                   1f);
		enabled = false;
	}
	
	void Update () {
	}
}
