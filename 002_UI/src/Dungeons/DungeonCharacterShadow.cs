/*
 * Keeps the shadow under its avatar's rig root and limits the shadow camera to one layer.
 */
using UnityEngine;

namespace Dungeons
{
	public class DungeonCharacterShadow : MonoBehaviour
	{
		public Avatars.Avatar Avatar;

		private void Update()
		{
			// Update the position of the shadow to match that of the avatar.
			if (Avatar == null || Avatar.Rig == null) return;
			Vector3 avatarPosition = Avatar.Rig.Root.position;
			Vector3 shadowPosition = transform.position;

			// Only x and z follow the avatar, so the shadow keeps its own height.
			shadowPosition.x = avatarPosition.x;
			shadowPosition.z = avatarPosition.z;
			transform.position = shadowPosition;
		}

		public void SetLayer(int layer)
		{
			CameraRenderShadow ars = GetComponentInChildren<CameraRenderShadow>();
			if (ars == null) return;

			Camera cam = ars.GetComponent<Camera>();
			// Layer 9 gives mask 512, so only that layer renders.
			cam.cullingMask = 1 << layer;
		}
	}
}
