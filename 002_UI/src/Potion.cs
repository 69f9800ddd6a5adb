/*
 * Component with no fields and an empty Awake method.
 */
using UnityEngine;

public class Potion : MonoBehaviour {

	public void Awake() {
	}
}
