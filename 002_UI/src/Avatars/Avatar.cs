using UnityEngine;
using System.Collections.Generic;
using Service;
using Avatars;
using Proto;
using Foundation;
using System;
using Color = UnityEngine.Color;

namespace Avatars {
	/// <summary>
	/// Assembles one skinned mesh, one atlas material, a rig and attacks from pooled archetype and
	/// item prefabs. Only one build runs at a time, and a model set during a build waits in
	/// _pendingModel.
	/// </summary>
	public class Avatar : MonoBehaviour {

		// The archetype is the morphable, skinned mesh at the center of the avatar.
		public AvatarArchetype Archetype;

		// The rig is the object, bone and animation hierarchy for the avatar.
		public AvatarRig Rig;

		// The attacks object and animation events for the avatar.
		public AvatarAttacks Attacks;

		// The skin specification for the avatar.
		[System.Serializable]
		public class SkinSpecification {

			// The material on the renderer.
			public Material Material;

			// Bucket size and threshold for welding.
			public float WeldBucketSize = 0.2f;
			public float WeldThreshold = 0.00001f;

		}
		public SkinSpecification Skin;

		// The atlas specification for the model.
		[System.Serializable]
		public class AtlasSpecification {

			// Atlas range and size.
			public bool NonSquareAllowed = false;
			public int MinSize = 1024;
			public int MaxSize = 1024;

			// Scale by quality level.
			public float VeryLowQualityScale = 0.5f;
			public float LowQualityScale = 0.5f;
			public float MediumQualityScale = 1f;
			public float HighQualityScale = 1f;
			public float VeryHighQualityScale = 1f;

		}
		public AtlasSpecification Atlas;

		// A slot for an avatar item - used to track multiple parts that
		// use the same material or mesh.
		public class Slot {
			public List<AvatarPart> Parts = new List<AvatarPart>();
			public AvatarPart Top {
				get {
					// Top is the last part after Build sorts the list, using AvatarPart's own
					// ordering. Top and Bottom throw on an empty slot.
					return Parts[Parts.Count - 1];
				}
			}
			public AvatarPart Bottom {
				get {
					return Parts[0];
				}
			}
			public virtual void Build() {
				Parts.Sort();
			}
		};

		// Mesh slot - groups together mesh parts.
		private class MeshSlot : Slot {

		}

		// Texture slot - groups together mesh parts that use the same material.
		private class TextureSlot : Slot {
			public Rect Bounds;
			public Rect Packed;
			public override void Build() {
				base.Build();
				foreach (AvatarPart part in Parts) {
					if (part.Texture != null) {
						// Bounds grows to the largest width and height found, taken separately.
						// For example, 512x256 and 256x512 textures give 512x512. Parts without a
						// texture are ignored, so the bounds stay 0x0 if no part has one.
						Bounds.width = Mathf.Max(Bounds.width, part.Texture.width);
						Bounds.height = Mathf.Max(Bounds.height, part.Texture.height);
					}
				}
			}
		}

		// Cached data about the avatar.
		private List<AvatarItem> _items = new List<AvatarItem>();
		private List<AvatarPart> _parts = new List<AvatarPart>();
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, MeshSlot> _meshSlots = new Dictionary<string, MeshSlot>();
		private Dictionary<string, TextureSlot> _textureSlots = new Dictionary<string, TextureSlot>();

		// Cached rendering specification.
		private List<AvatarPart> _meshParts = new List<AvatarPart>();
		private List<AvatarBone> _activeBones = new List<AvatarBone>();
		private List<BoneWeight> _boneWeights = new List<BoneWeight>();
		private List<Transform> _boneTransforms = new List<Transform>();
		private List<CombineInstance> _combineInstances = new List<CombineInstance>();

		// Objects related to loading of the avatar.
		private AvatarRig _rigPrefab;
		private AvatarAttacks _attacksPrefab;
		private SkinnedMeshRenderer _skin;
		private Packer _packer;
		private RenderTexture _atlas;

		// Indicates whether the avatar has loaded.
		public bool Loaded { get; private set; }

		// The avatar model.
		public AvatarModel Model { get; private set; }

		// Scale mod for attached items.  This adjusts the scale such that
		// any specified units are interpreted as being at a character scale
		// of 0.4.  So if you compose an item at this scale, you will see 
		// that item at its designed scale in game.
		public Vector3 Scale = 0.4f * Vector3.one;

		// Initialization.
		private void Awake() {
			// Captured once so that ResetPosition can restore it.
			localPosition = transform.localPosition;
			_implicitArchetype = Archetype != null;
			_implicitRig = Rig != null;
			// A rig assigned in the inspector counts as already built, so Load, OnEnable and
			// OnDisable do nothing.
			if (_implicitRig) {
				Loaded = true;
			}
		}

		// Enable action - avatars may reload or initialize.
		private void OnEnable() {
			if (Model == null || _implicitRig || !BuildOnEnable) {
				return;
			}
			if (_building) {
				return;
			}
			Build();
		}

		// Disable action - avatars may clean up.
		private void OnDisable() {
			if (Model == null || _implicitRig || !CleanupOnDisable) {
				return;
			}
			Cleanup();
		}

		// Load a character.
		public void Load(Service.Character character) {
			if (character != null)
				Load(character.Data);
		}

		// Load a character proto.
		public void Load(Proto.Character data) {
			// With an inspector archetype, null data still builds from the archetype alone.
			if ((data == null && !_implicitArchetype) || _implicitRig)
				return;
			if (_implicitArchetype) {
				AvatarModel model = new AvatarModel(Archetype, data);
				if (data != null) {
					// The model is applied only after every equipment item has finished loading.
					Task.WhenAll(model.LoadEquipmentItems()).ContinueWith(task => {
						SetModel(model);
					});
				} else {
					SetModel(model);
				}
			} else {
				AutoSingleton<AvatarManager>.Instance.Load(data).ContinueWith(task => {
					SetModel(task.Result);
				});
			}
		}

		// Set the model for the avatar.
		public void SetModel(AvatarModel model) {
			// Only the latest model set during a build is kept; earlier pending ones are
			// overwritten. Loaded becomes true only when a build finishes with nothing pending.
			if (_building) {
				_pendingModel = model;
			} else {
				Model = model;
				Build().ContinueWith(t => {
					if (_pendingModel != null) {
						AvatarModel next = _pendingModel;
						_pendingModel = null;
						SetModel(next);
					} else {
						Loaded = true;
					}
				});
			}
		}

		// Reset the avatar position to default.
		public void ResetPosition() {
			transform.localPosition = localPosition;
		}

		// Cleanup for the avatar.
		public void Cleanup() {
			// The reference is dropped either way, so the next CompositeAtlas fetches a new atlas.
			if (_atlas && Singleton<RenderTexturePool>.HasExistingInstance) {
				Singleton<RenderTexturePool>.Instance.Return(_atlas);
			}
			_atlas = null;
		}

		// Perform a build.
		private Task<bool> Build() {

			// Task completed when the build finishes.
			TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

			// Make sure we have a model.
			if (Model == null || Model.Archetype == null) {
				tcs.SetResult(false);
				return tcs.Task;
			}

			// Build
			try {
				// This flag stops OnEnable and SetModel from starting a second build while this
				// one is in progress.
				_building = true;
				Archetype = Singleton<ObjectPool>.Instance
					.GetObjectWithComponent<AvatarArchetype>(Model.Archetype);
				PopulateColors();
				PopulateSlots();
				// Order matters. Attacks come from the animator the rig has just set. The atlas
				// remaps UVs of the mesh BuildSkin made. Effects need _meshParts. Cleanup must
				// come last because it clears those caches.
				BuildRig().ContinueWith(t => {
					try {
						BuildAttacks();
						BuildSkin();
						BuildAtlas();
						BuildEffects();
						BuildCleanup();
						_building = false;
						tcs.SetResult(t.Result);
					} catch (System.Exception ex) {
						Debug.LogError("Error during avatar build: " + ex);
						BuildCleanup();
						_building = false;
						tcs.SetResult(false);
					}
				});
			} catch (System.Exception e) {
				Debug.LogError("Error during avatar build: " + e);
				BuildCleanup();
				_building = false;
				tcs.SetResult(false);
			}

			return tcs.Task;

		}

		// Populate the map of custom colors.
		private void PopulateColors() {
			foreach (AvatarModel.ColorOption color in Model.Colors) {
				// A later option with the same Id overwrites an earlier one.
				_colors[color.Id] = color.Color;
			}
		}

		// Populate the map of slot objects.
		private void PopulateSlots() {

			// Populate the avatar items.
			foreach (AvatarItem item in Archetype.Items) {
				AddItem(item);
			}
			foreach (AvatarItemModel itemModel in Model.Items) {
				AddItem(itemModel.Prefab, itemModel.Slot);
			}

			// Build textures and meshes.
			foreach (TextureSlot textureSlot in _textureSlots.Values) {
				textureSlot.Build();
			}
			foreach (MeshSlot meshSlot in _meshSlots.Values) {
				meshSlot.Build();
			}

			// Hide mesh slots.
			foreach (MeshSlot meshSlot in _meshSlots.Values) {
				// Only the top part of each slot hides other slots. Hidden slots stay in the map
				// but are empty, and BuildSkin skips them. A slot emptied before it is visited
				// does not hide anything.
				if (meshSlot.Parts.Count > 0) {
					foreach (string slot in meshSlot.Top.HidesSlots) {
						if (_meshSlots.ContainsKey(slot)) {
							_meshSlots[slot].Parts.Clear();
						}
					}
				}
			}

		}

		// Add an item to the avatar.
		private void AddItem(AvatarItem prefab, AvatarSlot slot = AvatarSlot.None) {

			// Create the item.
			AvatarItem item = Singleton<ObjectPool>.Instance
				.GetObjectWithComponent<AvatarItem>(prefab);

			// Remember the item.
			if (!item)
				return;
			_items.Add(item);

			// Add in each part.
			foreach (AvatarPart part in item.Parts) {
				AddPart(part, slot);
			}

		}

		// Add a part to the avatar.
		private void AddPart(AvatarPart part, AvatarSlot slot) {

			// Skip if the part is not active.
			if (!IsPartActive(part, slot)) {
				return;
			}

			// Remember the part.
			_parts.Add(part);

			// Add the texture slot.
			if (part.AddTextureSlot && part.Material != null) {
				// Parts sharing a TextureSlot key share one atlas region. Parts sharing a MeshSlot
				// key compete, and only the top one is rendered.
				string key = part.TextureSlot;
				if (!_textureSlots.ContainsKey(key)) {
					_textureSlots[key] = new TextureSlot();
				} 
				_textureSlots[key].Parts.Add(part);
			}

			// Add the mesh slot.
			if (part.AddMeshSlot && part.Mesh != null) {
				string key = part.MeshSlot;
				if (!_meshSlots.ContainsKey(key)) {
					_meshSlots[key] = new MeshSlot();
				} 
				_meshSlots[key].Parts.Add(part);
			}

		}

		// Test to see if the given part is active.
		private bool IsPartActive(AvatarPart part, AvatarSlot slot) {
			return IsPartActiveForGender(part) && IsPartActiveForSlot(part, slot);
		}

		// Test to see if the given part is active based on gender.
		private bool IsPartActiveForGender(AvatarPart part) {
			switch (part.Gender) {
			case AvatarPart.GenderVisibility.Unisex:
				return true;
			case AvatarPart.GenderVisibility.Male:
				// This is an exact, case-sensitive string match.
				return Model.Archetype.Gender == "Male";
			case AvatarPart.GenderVisibility.Female:
				return Model.Archetype.Gender == "Female";
			}
			// An unhandled visibility value is treated as visible.
			return true;
		}

		// Test to see if the given part is active based on slot.
		private bool IsPartActiveForSlot(AvatarPart part, AvatarSlot slot) {
			if (slot == AvatarSlot.None) {
				return true;
			} else if (part.Slot == AvatarSlot.None) {
				return true;
			} else {
				return part.Slot == slot;
			}
		}

		// Build the attacks.
		private void BuildAttacks() {

			// Abort if not ready
			if (Rig == null || Rig.Animator == null || Rig.Animator.Attacks == null) {
				return;
			}

			// Abort if already built
			if (_attacksPrefab == Rig.Animator.Attacks) {
				return;
			}
			_attacksPrefab = Rig.Animator.Attacks;

			// Shutdown the old attacks object
			if (Attacks) {
				Singleton<ObjectPool>.Instance.ReturnObject(Attacks.gameObject, false);
			}

			// Instantiate
			Attacks = Singleton<ObjectPool>.Instance
				.GetObjectWithComponent<AvatarAttacks>(_attacksPrefab);
			// The local transform is reset after parenting so the pooled instance sits at the
			// avatar's origin with unit scale.
			Attacks.transform.parent = transform;
			Attacks.transform.localPosition = Vector3.zero;
			Attacks.transform.localRotation = Quaternion.identity;
			Attacks.transform.localScale = Vector3.one;

		}

		// Build the rig.
		private Task<bool> BuildRig() {

			// Encapsulating task.
			TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

			// Use the archetype rig.
			UpdateRigFromArchetype();

			// Set objects for all parts.
			Rig.SetRigObjectsFromParts(_parts);

			// Set animator.
			if (Model.Animator != null) {
				Rig.SetAnimator(Model.Animator);
				tcs.SetResult(true);
			} else {
				Rig.SetAnimatorAssetId(Model.AnimatorAssetId).ContinueWith(t => {
					tcs.SetResult(t.Result);
				});
			}

			return tcs.Task;

		}

		// Update the avatar rig from the archetype.
		private void UpdateRigFromArchetype() {
			// The rig is swapped only when the archetype's rig prefab differs from the one in use.
			if (_rigPrefab == Archetype.Rig)
				return;
			_rigPrefab = Archetype.Rig;
			if (Rig) {
				Singleton<ObjectPool>.Instance.ReturnObject(Rig.gameObject, false);
			}
			Rig = Singleton<ObjectPool>.Instance.GetObjectWithComponent<AvatarRig>(_rigPrefab);
			Rig.SetAnimator(Archetype.Animator);
			Rig.transform.parent = transform;
			Rig.transform.localPosition = Vector3.zero;
			Rig.transform.localRotation = Quaternion.identity;
			Rig.transform.localScale = Vector3.one;
		}

		// Build the skin.
		private void BuildSkin() {

			// Populate the list of mesh parts.
			foreach (MeshSlot slot in _meshSlots.Values) {
				if (slot.Parts.Count == 0)
					continue;
				// Only the top part of each mesh slot is added to the mesh.
				_meshParts.Add(slot.Top);
			}

			// Combine meshes into a single object.
			Dictionary<string, AvatarBone> bones = Rig.Bones;
			// _meshParts, _combineInstances and _boneWeights must stay in the same order.
			// CombineMeshes concatenates vertices in instance order, and weights and UV remapping
			// are walked per part in that same order.
			foreach (AvatarPart part in _meshParts) {

				// Map bone weightings.  Create a temporary array to
				// store the new skin index.  Loop through the existing
				// weights and map via the array.
				CombineInstance ci;

				// Snapping to a bone binds all weights to that single bone.
				if (bones.ContainsKey(part.SnapToBone)) {
					ci = SnapToBone(part, bones[part.SnapToBone]);
				} else {
					ci = MapToBones(part);
				}

				// Snap to the location of a matching locator on another part.
				if (part.SnapTransform != null) {
					ci = SnapToPart(ci, part);
				}

				// Adjust for bone adjustment.
				if (bones.ContainsKey(part.BoneAdjustment.Bone)) {
					// The adjustment is applied after any snap to another part.
					ci = ApplyBoneAdjustment(ci, part.BoneAdjustment, bones[part.BoneAdjustment.Bone]);
				}

				// Remember the transform.
				_combineInstances.Add(ci);
			}

			// Extract bind poses.
			List<Matrix4x4> bindPoses = new List<Matrix4x4>();
			// Bind pose i matches bone transform i, because EnsureBoneIsActive appends to both
			// lists together.
			foreach (AvatarBone bone in _activeBones) {
				bindPoses.Add(bone.BindPose);
			}

			// Create the skinned mesh renderer.
			_skin = GetComponent<SkinnedMeshRenderer>();
			if (!_skin) {
				_skin = gameObject.AddComponent<SkinnedMeshRenderer>();
			}
			if (!_skin.sharedMesh) {
				_skin.sharedMesh = new Mesh();
			}

			// Apply fields to update the skin.
			_skin.bones = _boneTransforms.ToArray();
			// mergeSubMeshes true gives a single submesh, so the one atlas material covers the
			// whole skin.
			_skin.sharedMesh.CombineMeshes(_combineInstances.ToArray(), true, true);
			_skin.sharedMesh.boneWeights = _boneWeights.ToArray();
			_skin.sharedMesh.bindposes = bindPoses.ToArray();
			// Normals must exist here, because WeldSkin gives up when their count differs from the
			// vertex count.
			_skin.sharedMesh.RecalculateBounds();
			_skin.sharedMesh.RecalculateNormals();

			// Setup welding.
			WeldSkin();
		}

		// Map the bone weights to the avatar's rig. 
		private CombineInstance MapToBones(AvatarPart part) {

			// Warning.
			if (part.Bones == null) {
				Debug.LogWarning("Part is unskinned (perhaps you should snap to a bone): " + part.Model);
			}

			// Get part and rig bones.
			Transform[] bones = part.Bones;
			Dictionary<string, AvatarBone> rigBones = Rig.Bones;

			// See if bones exist.
			if (bones != null) {
				
				// Map part index to rig index.
				int[] boneMap = new int[bones.Length];
				// A part bone missing from the rig keeps map entry 0, so its weights land on the
				// first bone that was activated.
				for (int i = 0; i < bones.Length; i++) {

					// Get bone.
					string key = bones[i].name;
					if (!rigBones.ContainsKey(key)) {
						Debug.LogWarning("Bone " + key + " in part " + part.name + " not found in rig " + Rig.name);
						continue;
					}
					AvatarBone bone = rigBones[key];
					EnsureBoneIsActive(bone);

					// Add mapping.
					boneMap[i] = bone.Index;

				}

				// Map the bone weights.
				foreach (BoneWeight weight in part.Mesh.boneWeights) {
					BoneWeight mapWeight = weight;
					mapWeight.boneIndex0 = boneMap[weight.boneIndex0];
					mapWeight.boneIndex1 = boneMap[weight.boneIndex1];
					mapWeight.boneIndex2 = boneMap[weight.boneIndex2];
					mapWeight.boneIndex3 = boneMap[weight.boneIndex3];
					_boneWeights.Add(mapWeight);
				}

			}

			// Combine instance.
			CombineInstance ci = new CombineInstance();
			ci.mesh = part.Mesh;
			ci.transform = part.transform.localToWorldMatrix;
			// The scale is multiplied on the right, so it applies in mesh space before the part's
			// world transform.
			ci.transform *= Matrix4x4.Scale(Scale);
			return ci;

		}

		// Snap the mesh to a particular bone.  Also applies any adjustment
		// that the rig specifies for that bone.
		private CombineInstance SnapToBone(AvatarPart part, AvatarBone snap) {

			// Add bind pose for snap bone.
			EnsureBoneIsActive(snap);
			int index = snap.Index;

			// Create bone indices.
			int numVertices = part.Mesh.vertexCount;
			for (int i = 0; i < numVertices; i++) {
				BoneWeight weight = new BoneWeight();
				weight.boneIndex0 = index;
				weight.boneIndex1 = index;
				weight.boneIndex2 = index;
				weight.boneIndex3 = index;
				weight.weight0 = 1f;
				weight.weight1 = 0f;
				weight.weight2 = 0f;
				weight.weight3 = 0f;
				_boneWeights.Add(weight);
			}

			// Combine instance.
			CombineInstance ci = new CombineInstance();
			ci.mesh = part.Mesh;
			// The inverse bind pose places the mesh at the bone's rest position in skin space.
			ci.transform = snap.BindPose.inverse;

			// Check for adjustment.
			AvatarBoneAdjustment adjustment = Rig.GetBoneAdjustment(part.SnapToBone);
			if (adjustment != null) {
				ci = ApplyBoneAdjustment(ci, adjustment, snap);
			}

			return ci;
		}

		// Ensures that the given bone will be active and assigns its index
		// in the skin.
		private void EnsureBoneIsActive(AvatarBone bone) {
			// An index below zero means the bone is not yet in the skin. Indices are handed out in
			// first-use order from 0, and BuildCleanup resets them to -1.
			if (bone.Index < 0) {
				bone.Index = _boneTransforms.Count;
				_boneTransforms.Add(bone.Transform);
				_activeBones.Add(bone);
			}
		}

		// Transform a combine instance by the given bone adjustment.
		private CombineInstance ApplyBoneAdjustment(CombineInstance ci, 
			AvatarBoneAdjustment adjustment, AvatarBone origin) {
			Matrix4x4 tx = adjustment.Transform;
			// Conjugating by the bind pose applies the adjustment in the bone's own space. The
			// bind pose takes the point into bone space, tx runs there, and the inverse brings it
			// back.
			Matrix4x4 ctx = origin.BindPose.inverse * tx * origin.BindPose;
			ci.transform = ctx * ci.transform;
			return ci;
		}

		// Snap the current combine instance to the given part.
		private CombineInstance SnapToPart(CombineInstance ci, AvatarPart part) {

			// Make offset.
			Transform snap = part.SnapTransform;
			Transform loc = LocateSnapTarget(snap);
			if (loc == null)
				return ci;
			// This is a translation only: it moves the snap point onto the locator and ignores
			// rotation and scale.
			Vector3 offset = loc.position - snap.position;
			Matrix4x4 sub = Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);

			// Apply offset.
			ci.transform = sub * ci.transform;

			// Return transform.  Done.
			return ci;
		}

		// Locate a snap target by locator name.
		private Transform LocateSnapTarget(Transform t) {
			// A snap transform named snap_X matches a locator named loc_X. The first mesh part
			// that has the locator wins, and that can be the part itself.
			string locName = t.name.Replace("snap_", "loc_");
			foreach (AvatarPart part in _meshParts) {

				// Skip if it can't locate.
				if (!part.LocTransforms.ContainsKey(locName)) {
					continue;
				}
				
				// Succeeded.  Return result.
				return part.LocTransforms[locName];
			}
			return null;
		}

		// Weld the skin together.
		private void WeldSkin() {
			Vector3[] vertices = _skin.sharedMesh.vertices;
			Vector3[] normals = _skin.sharedMesh.normals;
			BoneWeight[] boneWeights = _skin.sharedMesh.boneWeights;
			float weldThreshold = Skin.WeldThreshold;
			// For example, a bucket size of 0.2 gives a scale of 5, so a mesh 1.0 high spans 6
			// buckets in y.
			float scale = 1f / Skin.WeldBucketSize;
			if (normals.Length != vertices.Length) {
				Debug.LogWarning("Couldn't weld avatar skin - normals are missing or invalid.");
				return;
			}
			Vector3 start = _skin.sharedMesh.bounds.min;
			Vector3 end = _skin.sharedMesh.bounds.max;
			// The +1 lets a vertex exactly at bounds.max land in the last bucket.
			int sx = Mathf.FloorToInt((end.x - start.x) * scale) + 1;
			int sy = Mathf.FloorToInt((end.y - start.y) * scale) + 1;
			int sz = Mathf.FloorToInt((end.z - start.z) * scale) + 1;
			List<int>[ , , ] bucket = new List<int>[sx, sy, sz];
			for (int i = 0; i < vertices.Length; i++) {

				// Extract bucket indices.
				int bx = Mathf.Max(0, Mathf.FloorToInt((vertices[i].x - start.x) * scale));
				int by = Mathf.Max(0, Mathf.FloorToInt((vertices[i].y - start.y) * scale));
				int bz = Mathf.Max(0, Mathf.FloorToInt((vertices[i].z - start.z) * scale));
				if (bucket[bx, by, bz] == null) {
					bucket[bx, by, bz] = new List<int>();
				}

				// Add vertex weights to matching comparison vertices.
				List<int> linked = bucket[bx, by, bz];
				for (int j = 0; j < linked.Count; j++) {
					int k = linked[j];
					Vector3 delta = vertices[k] - vertices[i];
					// The threshold is compared with the squared distance: 0.00001 squared means
					// about 0.0032 units.
					if (Vector3.SqrMagnitude(delta) < weldThreshold) {
						// Copying the earlier vertex's position, normal and weights makes seams
						// between parts deform as one. The first match wins.
						vertices[i] = vertices[k];
						normals[i] = normals[k];
						boneWeights[i] = boneWeights[k];
						break;
					}
				}

				// Remember this vertex for comparison.
				linked.Add(i);
			}
			_skin.sharedMesh.vertices = vertices;
			_skin.sharedMesh.normals = normals;
			_skin.sharedMesh.boneWeights = boneWeights;
		}

		// Build the texture atlas.
		private void BuildAtlas() {
			PackAtlas();
			CompositeAtlas();
			RemapToAtlas();
		}

		// Pack the texture atlas.
		private void PackAtlas() {

			// Populate the list of texture slots.
			List<TextureSlot> slots = new List<TextureSlot>(_textureSlots.Values);
			List<Rect> bounds = new List<Rect>();
			foreach (TextureSlot slot in slots) {
				bounds.Add(slot.Bounds);
			}

			// Scale the packer bounds to quality level.
			Quality.Level quality = Singleton<Quality.QualityManager>.Instance.CurrentLevel;
			float scale = GetAltasQualityScale(quality);

			// Pack into something.
			_packer = new Packer(Atlas.MinSize, Atlas.MinSize);
			_packer.NonSquareAllowed = Atlas.NonSquareAllowed;
			_packer.Pack(bounds, Atlas.MinSize, Atlas.MaxSize, scale);

			// Assign back to slots.
			List<Rect> packed = _packer.PackedUVs;
			// Packed rects line up with slots because both come from the same list.
			for (int i = 0; i < packed.Count; i++) {
				slots[i].Packed = packed[i];
			}
		}

		// Get the atlas size scaling for the given level.
		private float GetAltasQualityScale(Quality.Level quality) {
			switch (quality) {
			case Quality.Level.VeryLow: return Atlas.VeryLowQualityScale;
			case Quality.Level.Low: return Atlas.LowQualityScale;
			case Quality.Level.Medium: return Atlas.MediumQualityScale;
			case Quality.Level.High: return Atlas.HighQualityScale;
			case Quality.Level.VeryHigh: return Atlas.VeryHighQualityScale;
			}
			return 1f;
		}

		// Build the composite atlas texture.
		private void CompositeAtlas() {

			// Grab the render texture.
			if (!_atlas) {
				// The atlas size is fixed when it is first fetched. Later builds reuse it until
				// Cleanup returns it.
				_atlas = Singleton<RenderTexturePool>.Instance
					.Get(_packer.Width, _packer.Height);
			}

			// Build the regions.
			List<CompositorRegion> regions = new List<CompositorRegion>();
			foreach (TextureSlot slot in _textureSlots.Values) {
				regions.Add(BuildRegion(slot));
			}

			// Composite.
			Compositor compositor = AutoSingleton<Compositor>.Instance;
			compositor.Composite(regions, _atlas);

			// Apply to material.
			if (!_skin.sharedMaterial) {
				// The material is instanced once per avatar so that assigning the atlas leaves
				// Skin.Material untouched.
				_skin.sharedMaterial = new Material(Skin.Material);
			}
			_skin.sharedMaterial.mainTexture = _atlas;

		}

		// Build a composite region for a given texture slot.
		private CompositorRegion BuildRegion(TextureSlot slot) {
			CompositorRegion region = new CompositorRegion();
			region.Area = slot.Packed;
			List<Material> materials = new List<Material>();
			foreach (AvatarPart part in slot.Parts) {
				// Adds one layer per distinct material, in sorted part order.
				if (!materials.Contains(part.Material)) {
					CompositorLayer layer = BuildLayer(part);
					region.Layers.Add(layer);
					materials.Add(part.Material);
				}
			}
			return region;
		}


		// Build a composite layer for a given part.
		private CompositorLayer BuildLayer(AvatarPart part) {
			CompositorLayer layer = new CompositorLayer();
			layer.Material = part.Material;
			if (part.Tints != null) {
				foreach (AvatarTint tint in part.Tints) {
					// A model colour with the same Id overrides the tint's default colour.
					if (_colors.ContainsKey(tint.Id)) {
						layer.AddTint(_colors[tint.Id]);
					} else {
						layer.AddTint(tint.Color);
					}
				}
			}
			return layer;
		}

		// Re-map the skin UVs to the composited texture atlas.
		private void RemapToAtlas() {
			Vector2[] uvs = _skin.sharedMesh.uv;
			Vector2[] packedUVs = new Vector2[uvs.Length];
			int uvIndex = 0;
			foreach (AvatarPart part in _meshParts) {
				if (part.TextureSlot == null) {
					Debug.LogWarning("Part does not have texture slot: " + part.name);
					uvIndex += part.Mesh.vertexCount;
					continue;
				}
				if (!_textureSlots.ContainsKey(part.TextureSlot)) {
					Debug.LogWarning("Missing texture slot: " + part.TextureSlot);
					uvIndex += part.Mesh.vertexCount;
					continue;
				}
				TextureSlot slot = _textureSlots[part.TextureSlot];
				Rect packed = slot.Packed;
				int vertexCount = part.Mesh.vertexCount;
				for (int i = 0; i < vertexCount; i++) {
					// Lerp maps 0..1 UVs into the packed rect and clamps values outside that
					// range. For example, a rect with x from 0.5 to 1 maps u = 0.25 to 0.625.
					packedUVs[uvIndex].x = Mathf.Lerp(packed.xMin, packed.xMax, uvs[uvIndex].x);
					packedUVs[uvIndex].y = Mathf.Lerp(packed.yMin, packed.yMax, uvs[uvIndex].y);
					uvIndex++;
				}
			}
			_skin.sharedMesh.uv = packedUVs;
		}

		// Build all effects for the avatar.
		private void BuildEffects() {

			// Unhook child effects that will be parented to a bone.
			AvatarEffect[] avatarEffects = GetComponentsInChildren<AvatarEffect>();
			foreach (AvatarEffect effect in avatarEffects) {
				Transform t = effect.transform;
				Vector3 pos = t.localPosition;
				Vector3 scale = t.localScale;
				Quaternion rot = t.localRotation;
				// Local values are restored, so the effect keeps its offset relative to Owner
				// rather than its world pose.
				t.parent = effect.Owner;
				t.localPosition = pos;
				t.localScale = scale;
				t.localRotation = rot;
			}

			// Reposition effects that were derived from meshes.
			Dictionary<string, AvatarBone> bones = Rig.Bones;
			foreach (AvatarPart part in _meshParts) {
				AvatarEffect[] meshEffects = part.GetComponentsInChildren<AvatarEffect>();
				foreach (AvatarEffect effect in meshEffects) {
					Transform t = effect.transform;
					// Moving effects onto the matching rig bone keeps them following the
					// animation. This must happen before BuildCleanup returns the parts to the
					// pool.
					string key = t.parent.name;
					Vector3 pos = t.localPosition;
					Vector3 scale = t.localScale;
					Quaternion rot = t.localRotation;
					if (bones.ContainsKey(key)) {
						t.parent = bones[key].Transform;
						t.localPosition = pos;
						t.localScale = scale;
						t.localRotation = rot;
					}
				}
			}

		}

		// Build cleanup.
		private void BuildCleanup() {

			// Release the archetype.
			if (Archetype != null) {
				// The archetype and items are only sources; the combined mesh holds its own data
				// once CombineMeshes has run.
				Singleton<ObjectPool>.Instance.ReturnObject(
					Archetype.gameObject, true);
			}

			// Release the items.
			foreach (AvatarItem item in _items) {
				Singleton<ObjectPool>.Instance.ReturnObject(
					item.gameObject, true);
			}

			// Clear mapping cache.
			_items.Clear();
			_parts.Clear();
			_colors.Clear();
			_meshSlots.Clear();
			_meshParts.Clear();
			_textureSlots.Clear();
			_activeBones.Clear();
			_boneTransforms.Clear();
			_boneWeights.Clear();
			_combineInstances.Clear();

			// Reset transform indices.
			foreach (AvatarBone bone in Rig.Bones.Values) {
				// Resetting the indices makes the next build assign skin indices from 0 again.
				bone.Index = -1;
			}

		}

		// Member values (public to scene instance, not serialized).
		[System.NonSerialized]
		[HideInInspector]
		public bool BuildOnEnable = true;
		[System.NonSerialized]
		[HideInInspector]
		public bool CleanupOnDisable = true;

		// Member values (private).
		private Vector3 localPosition;
		private bool _implicitArchetype;
		private bool _implicitRig;
		private bool _building;
		private AvatarModel _pendingModel;
	}
}
