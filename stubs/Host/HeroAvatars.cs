// The host plays Unity's part: the avatar prefabs an artist would have made in the editor, as plain
// placeholders the game's avatar code builds from. An archetype per gender: its rig (a skeleton from
// "Hips", with an Animator), its animation set (controller, attacks, layer names) and its body item (a
// skinned mesh on Hips and Spine with a 256x256 texture tinted by the skin colour). An item prefab
// holds one part: a quad snapped to a bone ("Head" for faces and hair, "Spine" for equipment) with a
// 128x128 texture. An avatar object: the Avatar component with its skin material and atlas sizes.
using System.Collections.Generic;
using UnityEngine;
using Avatars;

namespace Host
{
	public static class HeroAvatars
	{
		/// <summary>The attack group of the placeholder animation set (and of placeholder skills).</summary>
		public const string AttackGroup = "Melee";

		static readonly Dictionary<string, AvatarArchetype> s_Archetypes = new Dictionary<string, AvatarArchetype>();
		static Material s_SkinMaterial;

		/// <summary>The archetypes of both genders, for the AvatarManager of a scene (built once, kept as prefabs).</summary>
		public static List<AvatarArchetype> Archetypes()
		{
			return new List<AvatarArchetype> { Archetype("Male"), Archetype("Female") };
		}

		/// <summary>Adds the Avatar, with its skin material and atlas sizes, to go (an "Avatar" object of a scene or a prefab).</summary>
		public static global::Avatars.Avatar AddAvatar(GameObject go)
		{
			global::Avatars.Avatar avatar = go.AddComponent<global::Avatars.Avatar>();
			if (s_SkinMaterial == null)
				s_SkinMaterial = new Material((Shader)null) { name = "AvatarSkin" };
			avatar.Skin = new global::Avatars.Avatar.SkinSpecification { Material = s_SkinMaterial };
			avatar.Atlas = new global::Avatars.Avatar.AtlasSpecification { MinSize = 256, MaxSize = 1024 };
			return avatar;
		}

		/// <summary>The one part of an item prefab: a quad named like the item, snapped to the bone its kind is worn on; a face is tinted by the skin colour, hair by the hair colour.</summary>
		public static void ItemPart(GameObject item, string name)
		{
			bool face = name.StartsWith("Face"), hair = name.StartsWith("Hair");
			GameObject go = SceneBuilder.Part(item, name, typeof(MeshFilter), typeof(MeshRenderer), typeof(AvatarPart));
			go.GetComponent<MeshFilter>().sharedMesh = Quad(name, new Vector3(0f, 0f, -0.1f), 0.3f, 0.3f, -1);
			go.GetComponent<MeshRenderer>().sharedMaterial = TexturedMaterial(name, 128);
			AvatarPart part = go.GetComponent<AvatarPart>();
			part.SnapToBone = face || hair ? "Head" : "Spine";
			if (face || hair)
				part.Tints.Add(new AvatarTint { Id = hair ? AvatarModel.HairColorId : AvatarModel.SkinColorId });
		}

		static AvatarArchetype Archetype(string gender)
		{
			AvatarArchetype archetype;
			if (s_Archetypes.TryGetValue(gender, out archetype))
				return archetype;
			archetype = UnityStubs.Assets.Prefab("Hero" + gender).AddComponent<AvatarArchetype>();
			archetype.Gender = gender;
			archetype.Rig = Rig();
			archetype.Animator = Animations();
			archetype.Items.Add(Body(gender));
			return s_Archetypes[gender] = archetype;
		}

		/// <summary>The skeleton: Hips -> Spine -> Head, Hand_L, Hand_R; Hips -> Foot_L, Foot_R (y up, 1.8 tall).</summary>
		static AvatarRig Rig()
		{
			GameObject go = UnityStubs.Assets.Prefab("HeroRig");
			go.AddComponent<Animator>();
			AvatarRig rig = go.AddComponent<AvatarRig>();
			Transform hips = Skeleton(go);
			rig.Root = hips;
			return rig;
		}

		static Transform Skeleton(GameObject parent)
		{
			Transform hips = Bone(parent.transform, "Hips", new Vector3(0f, 1f, 0f));
			Transform spine = Bone(hips, "Spine", new Vector3(0f, 0.3f, 0f));
			Bone(spine, "Head", new Vector3(0f, 0.4f, 0f));
			Bone(spine, "Hand_L", new Vector3(-0.5f, 0f, 0f));
			Bone(spine, "Hand_R", new Vector3(0.5f, 0f, 0f));
			Bone(hips, "Foot_L", new Vector3(-0.15f, -1f, 0f));
			Bone(hips, "Foot_R", new Vector3(0.15f, -1f, 0f));
			return hips;
		}

		static Transform Bone(Transform parent, string name, Vector3 localPosition)
		{
			Transform bone = SceneBuilder.Part(parent.gameObject, name).transform;
			bone.localPosition = localPosition;
			return bone;
		}

		static AvatarAnimationController Animations()
		{
			AvatarAnimationController set = UnityStubs.Assets.Prefab("HeroAnimations").AddComponent<AvatarAnimationController>();
			set.Controller = new RuntimeAnimatorController { name = "HeroController" };
			set.Layers = new[] { "Base" };
			AvatarAttacks attacks = UnityStubs.Assets.Prefab("HeroAttacks").AddComponent<AvatarAttacks>();
			AvatarAttack attack = SceneBuilder.Part(attacks.gameObject, "Attack", typeof(AvatarAttack)).GetComponent<AvatarAttack>();
			attack.Group = AttackGroup;
			attack.Attack = "Attack";
			attack.Blocks = new[] { "Block" };
			attack.Dodges = new[] { "Dodge" };
			attack.Hits = new[] { "Hit" };
			attack.StruckEffects = new[] { "Struck" };
			set.Attacks = attacks;
			return set;
		}

		/// <summary>The body: one skinned mesh, torso on Spine and legs on Hips, bound to the item's own copy of the skeleton.</summary>
		static AvatarItem Body(string gender)
		{
			AvatarItem item = UnityStubs.Assets.Prefab("Body" + gender).AddComponent<AvatarItem>();
			Transform hips = Skeleton(item.gameObject);
			Transform spine = hips.Find("Spine");
			GameObject go = SceneBuilder.Part(item.gameObject, "Body", typeof(SkinnedMeshRenderer), typeof(AvatarPart));
			SkinnedMeshRenderer skin = go.GetComponent<SkinnedMeshRenderer>();
			Mesh mesh = new Mesh { name = "Body" + gender };
			CombineInstance[] pieces =
			{
				new CombineInstance { mesh = Quad("Legs", new Vector3(0f, 0.5f, 0f), 0.4f, 1f, 0), transform = Matrix4x4.identity },
				new CombineInstance { mesh = Quad("Torso", new Vector3(0f, 1.35f, 0f), 0.6f, 0.7f, 1), transform = Matrix4x4.identity },
			};
			mesh.CombineMeshes(pieces, true, true);
			skin.sharedMesh = mesh;
			skin.bones = new[] { hips, spine };
			skin.sharedMaterial = TexturedMaterial("Body" + gender, 256);
			go.GetComponent<AvatarPart>().Tints.Add(new AvatarTint { Id = AvatarModel.SkinColorId });
			return item;
		}

		/// <summary>A quad of width x height facing -z around center, uv 0..1; every vertex weighted fully to bone (none when negative).</summary>
		static Mesh Quad(string name, Vector3 center, float width, float height, int bone)
		{
			float w = width / 2f, h = height / 2f;
			Mesh mesh = new Mesh { name = name };
			mesh.vertices = new[] { center + new Vector3(-w, -h, 0f), center + new Vector3(w, -h, 0f), center + new Vector3(-w, h, 0f), center + new Vector3(w, h, 0f) };
			mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
			if (bone >= 0)
			{
				BoneWeight weight = new BoneWeight { boneIndex0 = bone, weight0 = 1f };
				mesh.boneWeights = new[] { weight, weight, weight, weight };
			}
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		static Material TexturedMaterial(string name, int size)
		{
			return new Material((Shader)null) { name = name, mainTexture = new Texture2D(size, size) { name = name } };
		}
	}
}
