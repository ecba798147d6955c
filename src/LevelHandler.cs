/*
 * Registers itself with Main and gathers the child Animals that gunshots alert.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour {

	public Animal[] animals;

	void Start () {
		Main.instance.currentLevel = this;

		animals = GetComponentsInChildren<Animal>();
	}
	
	void Update () {

	}
}
