/*
 * Holds a single public Texture2D that other code or the Unity inspector sets.
 */
using UnityEngine;

public class CharacterIcon : MonoBehaviour {

	public Texture2D Icon;
}
