using UnityEngine;

namespace Avatars {
	/// <summary>
	/// A move, turn and scale applied in a bone's own space to a mesh bound to that bone, for
	/// example to fit a helmet to a larger head.
	/// </summary>
	[System.Serializable]
	public class AvatarBoneAdjustment {
		public string Bone = string.Empty;
		public Vector3 Position = Vector3.zero;
		public Vector3 Rotation = Vector3.zero;
		public Vector3 Scale = Vector3.one;

		public Matrix4x4 Transform {
			get { return Matrix4x4.TRS(Position, Quaternion.Euler(Rotation), Scale); }
		}
	}
}
