// Stands in for Unity's engine class Camera (UnityEngine): keeps its settings, and maps screen,
// viewport and world points with a plain orthographic projection through its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		RenderTexture m_TargetTexture;
		Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		float m_OrthographicSize = 5f;
		float m_Aspect = -1f;
		int m_CullingMask = -1;
		Shader m_ReplacementShader;
		string m_ReplacementTag;

		/// <summary>The first enabled, active camera tagged "MainCamera", else the first enabled, active camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if ((object)c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if ((object)first == null) first = c;
				}
				return first;
			}
		}

		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

		/// <summary>Width over height: the target's or the screen's, unless set.</summary>
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				float w = (object)m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
				float h = (object)m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
				return h > 0f ? w / h : 1f;
			}
			set { m_Aspect = value; }
		}

		public float pixelWidth { get { return (object)m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
		public float pixelHeight { get { return (object)m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			m_ReplacementShader = shader;
			m_ReplacementTag = replacementTag;
		}

		/// <summary>Screen pixels (z = distance in front of the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = m_OrthographicSize;
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>World to screen pixels (z = distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = m_OrthographicSize;
			float halfW = halfH * aspect;
			return new Vector3((local.x / halfW + 1f) * 0.5f * pixelWidth, (local.y / halfH + 1f) * 0.5f * pixelHeight, local.z);
		}
	}
}
