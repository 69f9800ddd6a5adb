// Stands in for Unity's engine classes ParticleSystem, Animator, AnimatorStateInfo, RuntimeAnimatorController,
// Collider, SphereCollider, RaycastHit, Gradient and AnimationCurve (UnityEngine): no simulation; they keep
// their state.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing = true;

		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = true; }

		public void Stop() { m_Playing = false; }

		public void Clear() { }

		/// <summary>Alive while playing (no particles outlive Stop here).</summary>
		public bool IsAlive() { return m_Playing; }
	}

	/// <summary>An animator controller asset: the states an Animator plays. Holds nothing here.</summary>
	public class RuntimeAnimatorController : Object
	{
	}

	/// <summary>
	/// No state machine: the trigger (or crossfade target) last set names the current state, which
	/// runs from that moment (normalizedTime counts state lengths of one second of game time, each
	/// stretch at the speed it ran at). No transitions. Layer weights are kept.
	/// </summary>
	public class Animator : Behaviour
	{
		int m_StateHash;
		float m_StateTime;
		float m_SpeedSince;
		float m_Speed = 1f;
		readonly System.Collections.Generic.Dictionary<int, float> m_LayerWeights = new System.Collections.Generic.Dictionary<int, float>();

		public float speed
		{
			get { return m_Speed; }
			set
			{
				m_StateTime += (Time.time - m_SpeedSince) * m_Speed;
				m_SpeedSince = Time.time;
				m_Speed = value;
			}
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name)
		{
			m_StateHash = StringToHash(name);
			m_StateTime = 0f;
			m_SpeedSince = Time.time;
		}

		/// <summary>Goes to the state at once (no blend is drawn).</summary>
		public void CrossFade(string stateName, float transitionDuration) { SetTrigger(stateName); }

		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_StateHash, m_StateTime + (Time.time - m_SpeedSince) * m_Speed);
		}

		/// <summary>The state being crossfaded to: none here (nameHash 0).</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(0, 0f); }

		/// <summary>The CRC-32 of the name, as Unity's hash.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly int m_NameHash;
		readonly float m_NormalizedTime;

		internal AnimatorStateInfo(int nameHash, float normalizedTime)
		{
			m_NameHash = nameHash;
			m_NormalizedTime = normalizedTime;
		}

		public int nameHash { get { return m_NameHash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }

		public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }
	}

	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>Distance along the ray (direction normalized) to this collider's surface; a collider without a shape is never hit.</summary>
		internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		/// <summary>The ray against the sphere in world space (the radius scaled by the largest axis of the world scale, as Unity does).</summary>
		internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 scale = transform.lossyScale;
			float r = m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
			Vector3 oc = origin - transform.TransformPoint(m_Center);
			float b = Vector3.Dot(oc, direction);
			float disc = b * b - (Vector3.Dot(oc, oc) - r * r);
			distance = 0f;
			if (disc < 0f) return false;
			float root = (float)System.Math.Sqrt(disc);
			distance = -b - root >= 0f ? -b - root : -b + root;
			return distance >= 0f;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// <summary>Colour keys and alpha keys, evaluated linearly between keys (white by default).</summary>
	public class Gradient
	{
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys { get { return m_ColorKeys; } set { m_ColorKeys = Sorted(value); } }
		public GradientAlphaKey[] alphaKeys { get { return m_AlphaKeys; } set { m_AlphaKeys = Sorted(value); } }

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			if (m_ColorKeys.Length > 0)
			{
				int i = 0;
				while (i < m_ColorKeys.Length && m_ColorKeys[i].time < time) i++;
				if (i == 0) c = m_ColorKeys[0].color;
				else if (i == m_ColorKeys.Length) c = m_ColorKeys[i - 1].color;
				else
				{
					GradientColorKey a = m_ColorKeys[i - 1], b = m_ColorKeys[i];
					c = Color.Lerp(a.color, b.color, (time - a.time) / Math.Max(b.time - a.time, 1e-6f));
				}
			}
			float alpha = 1f;
			if (m_AlphaKeys.Length > 0)
			{
				int i = 0;
				while (i < m_AlphaKeys.Length && m_AlphaKeys[i].time < time) i++;
				if (i == 0) alpha = m_AlphaKeys[0].alpha;
				else if (i == m_AlphaKeys.Length) alpha = m_AlphaKeys[i - 1].alpha;
				else
				{
					GradientAlphaKey a = m_AlphaKeys[i - 1], b = m_AlphaKeys[i];
					alpha = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / Math.Max(b.time - a.time, 1e-6f));
				}
			}
			c.a = alpha;
			return c;
		}

		static GradientColorKey[] Sorted(GradientColorKey[] keys)
		{
			GradientColorKey[] copy = (GradientColorKey[])(keys ?? new GradientColorKey[0]).Clone();
			Array.Sort(copy, (x, y) => x.time.CompareTo(y.time));
			return copy;
		}

		static GradientAlphaKey[] Sorted(GradientAlphaKey[] keys)
		{
			GradientAlphaKey[] copy = (GradientAlphaKey[])(keys ?? new GradientAlphaKey[0]).Clone();
			Array.Sort(copy, (x, y) => x.time.CompareTo(y.time));
			return copy;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through its keys, evaluated linearly between them and flat outside.</summary>
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
			Array.Sort(m_Keys, (x, y) => x.time.CompareTo(y.time));
		}

		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			int i = 0;
			while (i < m_Keys.Length && m_Keys[i].time < time) i++;
			if (i == 0) return m_Keys[0].value;
			if (i == m_Keys.Length) return m_Keys[i - 1].value;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			return a.value + (b.value - a.value) * ((time - a.time) / Math.Max(b.time - a.time, 1e-6f));
		}
	}
}
