using System;
using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// One piece of an avatar: the mesh combined into the skin, the material its texture is
	/// composited from, and when it shows. Parts sharing a mesh slot compete (the highest Layer
	/// shows); parts sharing a texture slot share one region of the atlas, drawn in Layer order.
	/// Children named "snap_X" and "loc_X" snap this part onto another part's locator of the same X.
	/// </summary>
	public class AvatarPart : MonoBehaviour, IComparable<AvatarPart> {

		public enum GenderVisibility {
			Unisex,
			Male,
			Female
		}

		public GenderVisibility Gender;
		public AvatarSlot Slot;
		public int Layer;

		public bool AddMeshSlot = true;
		public bool AddTextureSlot = true;
		// Empty slot names mean the part's own name.
		[SerializeField] private string _meshSlot;
		[SerializeField] private string _textureSlot;

		// Mesh slots this part empties when it is the top of its own.
		public List<string> HidesSlots = new List<string>();

		// A bone to bind the whole mesh to, for unskinned parts.
		public string SnapToBone = string.Empty;
		public AvatarBoneAdjustment BoneAdjustment = new AvatarBoneAdjustment();
		public List<AvatarTint> Tints = new List<AvatarTint>();

		// Names of optional rig objects this part shows (a sheath, a quiver).
		public List<string> RigObjects = new List<string>();

		public string MeshSlot {
			get { return string.IsNullOrEmpty(_meshSlot) ? name : _meshSlot; }
		}

		public string TextureSlot {
			get { return string.IsNullOrEmpty(_textureSlot) ? name : _textureSlot; }
		}

		public Mesh Mesh {
			get {
				SkinnedMeshRenderer skinned = GetComponent<SkinnedMeshRenderer>();
				if (skinned != null) {
					return skinned.sharedMesh;
				}
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null ? filter.sharedMesh : null;
			}
		}

		// The skin's bones, or null for an unskinned part.
		public Transform[] Bones {
			get {
				SkinnedMeshRenderer skinned = GetComponent<SkinnedMeshRenderer>();
				return skinned != null ? skinned.bones : null;
			}
		}

		public Material Material {
			get {
				Renderer renderer = GetComponent<Renderer>();
				return renderer != null ? renderer.sharedMaterial : null;
			}
		}

		public Texture Texture {
			get {
				Material material = Material;
				return material != null ? material.mainTexture : null;
			}
		}

		// The name of the model, for messages.
		public string Model {
			get {
				Mesh mesh = Mesh;
				return mesh != null ? mesh.name : name;
			}
		}

		public Transform SnapTransform {
			get {
				foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
					if (t.name.StartsWith("snap_")) {
						return t;
					}
				}
				return null;
			}
		}

		public Dictionary<string, Transform> LocTransforms {
			get {
				Dictionary<string, Transform> locators = new Dictionary<string, Transform>();
				foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
					if (t.name.StartsWith("loc_") && !locators.ContainsKey(t.name)) {
						locators.Add(t.name, t);
					}
				}
				return locators;
			}
		}

		public int CompareTo(AvatarPart other) {
			return other == null ? 1 : Layer.CompareTo(other.Layer);
		}
	}
}
