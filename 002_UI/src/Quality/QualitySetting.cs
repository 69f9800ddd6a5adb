using UnityEngine;

namespace Quality {
	/// <summary>
	/// The quality level detected for this device, kept in PlayerPrefs so that detection runs once
	/// per install. Init must run before Instance is read.
	/// </summary>
	public class QualitySetting {

		private const string DetectedKey = "QualityDetected";
		private const string DetectedLevelKey = "QualityDetectedLevel";

		public static QualitySetting Instance { get; private set; }

		public static void Init() {
			if (Instance == null) {
				Instance = new QualitySetting();
			}
		}

		public bool Detected {
			get { return PlayerPrefs.GetInt(DetectedKey, 0) != 0; }
			set {
				PlayerPrefs.SetInt(DetectedKey, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}

		public Level DetectedLevel {
			get { return (Level)PlayerPrefs.GetInt(DetectedLevelKey, (int)Level.High); }
			set {
				PlayerPrefs.SetInt(DetectedLevelKey, (int)value);
				PlayerPrefs.Save();
			}
		}
	}
}
