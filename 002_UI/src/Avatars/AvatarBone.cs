using UnityEngine;

namespace Avatars {
	/// <summary>
	/// A bone of a rig. BindPose takes a point from rig space into the bone's space at rest. Index
	/// is the bone's place in the skin being built, -1 while the skin does not use it.
	/// </summary>
	public class AvatarBone {
		public Transform Transform;
		public Matrix4x4 BindPose;
		public int Index = -1;

		public AvatarBone(Transform transform, Matrix4x4 bindPose) {
			Transform = transform;
			BindPose = bindPose;
		}
	}
}
