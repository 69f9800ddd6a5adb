/*
 * Extension helpers that set a layer on an object and all its descendants, and reparent an object
 * while optionally keeping its local position, rotation and scale.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static void SetLayerNameRecursively(this GameObject o, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		SetLayerRecursively(o, layer);
	}

	public static void SetLayerRecursively(this GameObject o, int layer)
	{
		// A null object is skipped without error.
		if (!(o == null))
		{
			o.layer = layer;
			foreach (Transform item in o.transform)
			{
				SetLayerRecursively(item.gameObject, layer);
			}
		}
	}

	public static void SetParent(this GameObject o, GameObject parent, bool keepLocalTransform = true)
	{
		Vector3 localPosition = o.transform.localPosition;
		Quaternion localRotation = o.transform.localRotation;
		Vector3 localScale = o.transform.localScale;
		// Assigning parent keeps the world pose, which changes the local values; restoring them
		// afterwards keeps the local pose instead.
		o.transform.parent = (parent ? parent.transform : null);
		if (keepLocalTransform)
		{
			o.transform.localPosition = localPosition;
			o.transform.localRotation = localRotation;
			o.transform.localScale = localScale;
		}
	}
}
