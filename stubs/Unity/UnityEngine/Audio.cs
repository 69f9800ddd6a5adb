// Stands in for Unity's engine audio classes (UnityEngine): AudioSource, AudioClip, AudioListener.
// Nothing is heard; a source "plays" for its clip's length (or until stopped when looping).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float m_Length;

		public float length { get { return m_Length; } }
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		float m_Pitch = 1f;
		bool m_Loop;
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		/// <summary>True from Play until Stop, or until the clip's length of game time has passed when not looping.</summary>
		public bool isPlaying
		{
			get
			{
				if (!m_Playing) return false;
				if (m_Loop) return true;
				float length = (object)m_Clip == null ? 0f : m_Clip.length;
				return Time.time - m_StartTime <= length;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		/// <summary>Plays after a delay given in samples at 44.1 kHz.</summary>
		public void Play(ulong delay)
		{
			m_Playing = true;
			m_StartTime = Time.time + delay / 44100f;
		}

		public void Stop() { m_Playing = false; }
	}

	public class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public static float volume { get { return s_Volume; } set { s_Volume = value; } }
	}
}
