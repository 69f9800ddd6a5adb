/*
 * Unity component that holds one texture used as an item's icon.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour
{
	public Texture2D Icon;
}
