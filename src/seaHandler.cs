using UnityEngine;

/// <summary>
/// The sea; fallUnder marks the hunter as fallen under it, and "restart" clears it.
/// </summary>
public class seaHandler : MonoBehaviour {
	public bool fallUnder;
}
