using System.Collections.Generic;
using Assets;
using Foundation;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// The skeleton an avatar's skin is bound to, with its Animator. Bones are every transform from
	/// Root down, by name, their bind poses taken relative to the rig when first asked for. Slots
	/// (attachment points for effects) are the transforms of the rig found by name.
	/// </summary>
	public class AvatarRig : MonoBehaviour {

		// The root bone of the skeleton.
		public Transform Root;

		// Adjustments the rig asks for meshes snapped to its bones.
		public List<AvatarBoneAdjustment> BoneAdjustments = new List<AvatarBoneAdjustment>();

		// Optional objects of the rig, shown only while a part names them.
		public List<GameObject> Objects = new List<GameObject>();

		private Dictionary<string, AvatarBone> _bones;
		private AvatarAnimationController _animatorSource;

		// The animation set in use on this rig; null until one is set.
		public AvatarAnimationController Animator { get; private set; }

		public Dictionary<string, AvatarBone> Bones {
			get {
				if (_bones == null) {
					_bones = new Dictionary<string, AvatarBone>();
					Transform root = Root != null ? Root : transform;
					Matrix4x4 rigToWorld = transform.localToWorldMatrix;
					foreach (Transform bone in root.GetComponentsInChildren<Transform>(true)) {
						if (!_bones.ContainsKey(bone.name)) {
							_bones.Add(bone.name, new AvatarBone(bone, bone.worldToLocalMatrix * rigToWorld));
						}
					}
				}
				return _bones;
			}
		}

		/// <summary>Applies an animation-set prefab to the rig; the same prefab again does nothing.</summary>
		public void SetAnimator(AvatarAnimationController animationSet) {
			if (animationSet == null || animationSet == _animatorSource) {
				return;
			}
			_animatorSource = animationSet;
			AvatarAnimationController controller = GetComponent<AvatarAnimationController>();
			if (controller == null) {
				controller = gameObject.AddComponent<AvatarAnimationController>();
			}
			controller.Apply(animationSet);
			Animator = controller;
		}

		/// <summary>
		/// Loads the animation set with that asset id and applies it. Ids of zero or below keep the
		/// current set. The result is false when the asset could not be loaded.
		/// </summary>
		public Task<bool> SetAnimatorAssetId(int assetId) {
			if (assetId <= 0) {
				TaskCompletionSource<bool> none = new TaskCompletionSource<bool>();
				none.SetResult(true);
				return none.Task;
			}
			return AssetManager.LoadIdAs<AvatarAnimationController>(assetId).ContinueWith(t => {
				if (t.Result == null) {
					return false;
				}
				SetAnimator(t.Result);
				return true;
			});
		}

		public AvatarBoneAdjustment GetBoneAdjustment(string bone) {
			foreach (AvatarBoneAdjustment adjustment in BoneAdjustments) {
				if (adjustment.Bone == bone) {
					return adjustment;
				}
			}
			return null;
		}

		/// <summary>The first object of the rig with that name, or null.</summary>
		public GameObject GetSlot(string name) {
			List<GameObject> slots = GetSlots(name);
			return slots.Count > 0 ? slots[0] : null;
		}

		/// <summary>Every object of the rig with that name; empty when there is none.</summary>
		public List<GameObject> GetSlots(string name) {
			List<GameObject> slots = new List<GameObject>();
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
				if (t.name == name) {
					slots.Add(t.gameObject);
				}
			}
			return slots;
		}

		/// <summary>Shows the rig objects the parts name and hides the others.</summary>
		public void SetRigObjectsFromParts(List<AvatarPart> parts) {
			HashSet<string> wanted = new HashSet<string>();
			foreach (AvatarPart part in parts) {
				wanted.UnionWith(part.RigObjects);
			}
			foreach (GameObject rigObject in Objects) {
				if (rigObject != null) {
					rigObject.SetActive(wanted.Contains(rigObject.name));
				}
			}
		}
	}
}
