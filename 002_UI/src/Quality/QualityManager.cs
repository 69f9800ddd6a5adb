/*
 * Resolves the game's quality level. On Awake it runs device detection only while QualitySetting's
 * Detected flag is unset, then combines the detected level with the user's chosen level: Auto
 * defers to detection, and any other choice wins. The result is stored in CurrentLevel, pushed to
 * Unity's QualitySettings and announced through OnQualityLevelChanged, which Framerate listens to.
 */
using System;

using UnityEngine;

// Singleton wrapper on top of Unity QualitySettings class.
// When the game starts we detect what type of device we're running on and
// assign a quality level, or let client settings control the quality level.
namespace Quality {
	public class QualityManager : Singleton<QualityManager> {

		public Level IPhone;
		public Level IPhone3G;
		public Level IPhone3GS;
		public Level IPhone4;
		public Level IPhone4S;
		public Level IPhone5;
		public Level IPhone5C;
		public Level IPhone5S;
		public Level IPhoneUnknown;
		public Level IPodTouch1Gen;
		public Level IPodTouch2Gen;
		public Level IPodTouch3Gen;
		public Level IPodTouch4Gen;
		public Level IPodTouch5Gen;
		public Level IPodTouchUnknown;
		public Level IPad1Gen;
		public Level IPad2Gen;
		public Level IPad3Gen;
		public Level IPad4Gen;
		public Level IPadMini1Gen;
		public Level IPadUnknown;

		public event QualityEventHandler OnQualityLevelChanged;

		public Level SpecifiedLevel {
			get { return(Level)SettingsManager.Instance.Settings.Quality; }
			set {
				// Setting the same value again does nothing, so listeners are not notified.
				if (SpecifiedLevel == value) return;
				SettingsManager.Instance.Settings.Quality = (int)value;
				UpdateCurrentLevel();
			}
		}

		public Level DetectedQuality {
			get { return QualitySetting.Instance.DetectedLevel; }
			private set {
				QualitySetting.Instance.DetectedLevel = value;
				QualitySetting.Instance.Detected = true;
			}
		}

		public Level CurrentLevel { get; private set; }		

		public void Awake() {
			QualitySetting.Init();
			if (!QualitySetting.Instance.Detected) {
				AutoDetectQuality();
			}
			UpdateCurrentLevel();
		}

		public string GetQualityName(Level value) {
			switch (value) {
			case Level.Auto: return "Auto";
			case Level.VeryLow: return "Very Low";
			case Level.Low: return "Low";
			case Level.Medium: return "Medium";
			case Level.High: return "High";
			case Level.VeryHigh: return "Very High";
			default: return "Unknown";
			}
		}

		private void UpdateCurrentLevel() {
			// Auto is resolved here, so CurrentLevel holds the detected level rather than Auto.
			CurrentLevel = (SpecifiedLevel == Level.Auto) ? DetectedQuality: SpecifiedLevel;
			SetQuality(CurrentLevel);
			if (OnQualityLevelChanged != null) {
				OnQualityLevelChanged();
			}
		}

		private void AutoDetectQuality() {
			try {
				DetectedQuality = DetectQualityOnAndroid();
			} catch (Exception) {
				DetectedQuality = Level.High;
			}
			
			Debug.Log(string.Format("QualityManager.AutoDetectQuality(): Detected quality {0}", DetectedQuality));
			QualitySetting.Instance.Detected = true;
		}					

		private Level DetectQualityOnAndroid() {
			AndroidDeviceDetection.AndroidDeviceDetector detector = GetComponent<AndroidDeviceDetection.AndroidDeviceDetector>();
			AndroidDeviceDetection.AndroidDevice device = detector.Detect();
			// A device the detector cannot match gets VeryHigh, unlike the High used when
			// detection throws.
			return device != null ? device.Level : Level.VeryHigh;
		}

		private void SetQuality(Level level) {
			// Mapped to index: 0 - 4 (Fastest, Fast, Simple, Good, Beuatiful)
			int index = Mathf.Max(0, (int)level - 1);
			QualitySettings.SetQualityLevel(index);
		}
	}
}
