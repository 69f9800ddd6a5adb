// Stands in for Unity's engine rendering classes (UnityEngine): Renderer, MeshRenderer,
// SkinnedMeshRenderer, SpriteRenderer, LineRenderer, Material, Shader, Texture, Texture2D,
// RenderTexture, LightmapData, LightmapSettings, StaticBatchingUtility, RenderSettings,
// QualitySettings, Light, GL, Graphics. Nothing is drawn: they keep the values they are given.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Only the two sizes are kept and no pixels are allocated, whereas Unity's
		/// Texture2D(width, height) creates a texture of that size.
		/// </summary>
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public class RenderTexture : Texture
	{
		int m_Depth;

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
		}

		public int depth { get { return m_Depth; } set { m_Depth = value; } }

		/// <summary>The texture drawing goes to; null is the screen.</summary>
		public static RenderTexture active { get; set; }
	}

	/// <summary>Immediate-mode drawing: nothing is drawn, so there is no state to keep.</summary>
	public static class GL
	{
		public static void PushMatrix() { }

		public static void PopMatrix() { }

		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Graphics
	{
		/// <summary>Draws nothing.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Color> m_Colors = new System.Collections.Generic.Dictionary<string, Color>();
		Texture m_MainTexture;
		Shader m_Shader;

		public Material(Shader shader) { m_Shader = shader; }

		/// <summary>A copy of the source's values.</summary>
		public Material(Material source)
		{
			name = source.name;
			m_Shader = source.m_Shader;
			m_MainTexture = source.m_MainTexture;
			foreach (var pair in source.m_Colors) m_Colors[pair.Key] = pair.Value;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

		public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Enabled = true;
		int m_LightmapIndex = -1;
		Vector4 m_LightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		/// <summary>The renderer's own material: a copy of the shared one is made on first use, as Unity.</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if ((object)shared == null) return null;
				if (!m_OwnMaterial)
				{
					shared = new Material(shared);
					shared.name = shared.name + " (Instance)";
					sharedMaterial = shared;
					m_OwnMaterial = true;
				}
				return shared;
			}
			set
			{
				sharedMaterial = value;
				m_OwnMaterial = true;
			}
		}

		bool m_OwnMaterial;

		public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }

		public Vector4 lightmapTilingOffset { get { return m_LightmapTilingOffset; } set { m_LightmapTilingOffset = value; } }

		/// <summary>
		/// A box of zero size at the transform's position, whereas Unity's Renderer.bounds covers
		/// the rendered geometry in world space; only SkinnedMeshRenderer replaces it here.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Mesh m_SharedMesh;
		Transform[] m_Bones = new Transform[0];

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }

		public Transform[] bones { get { return m_Bones; } set { m_Bones = value ?? new Transform[0]; } }

		/// <summary>The mesh bounds moved to the renderer's position.</summary>
		public override Bounds bounds
		{
			get
			{
				if ((object)m_SharedMesh == null) return base.bounds;
				Bounds b = m_SharedMesh.bounds;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		Color m_StartColor = Color.white;
		Color m_EndColor = Color.white;

		public void SetColors(Color start, Color end)
		{
			m_StartColor = start;
			m_EndColor = end;
		}

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	public class Light : Behaviour
	{
		Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		static LightmapData[] s_Lightmaps = new LightmapData[0];

		public static LightmapData[] lightmaps { get { return s_Lightmaps; } set { s_Lightmaps = value ?? new LightmapData[0]; } }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>Batching is a drawing optimisation: nothing to do here.</summary>
		public static void Combine(GameObject staticBatchRoot) { }
	}

	public static class RenderSettings
	{
		static Color s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);

		public static Color fogColor { get { return s_FogColor; } set { s_FogColor = value; } }
	}

	public static class QualitySettings
	{
		static int s_Level = 3;

		public static void SetQualityLevel(int index) { s_Level = index; }
	}
}
