/*
 * Sets Unity's target frame rate from the user's framerate setting, or, when that setting is 0,
 * from the per-quality defaults below. Start applies it once and then reapplies it whenever the
 * quality manager raises its level-changed event or the settings raise FramerateChanged.
 */
using UnityEngine;
using Quality;

public class Framerate : MonoBehaviour {

	public int VeryLowTargetFramerate = 60;
	public int LowTargetFramerate = 60;
	public int MediumTargetFramerate = 60;
	public int HighTargetFramerate = 60;
	public int VeryHighTargetFramerate = 60;

	private void Start() {
		UpdateFramerate();
		QualityManager.Instance.OnQualityLevelChanged += OnQualityLevelChanged;
		SettingsManager.Instance.Settings.FramerateChanged += OnFramerateChanged;
	}

	private void OnDestroy() {
		if (SettingsManager.HasExistingInstance) {
			SettingsManager.Instance.Settings.FramerateChanged -= OnFramerateChanged;
		}
	}

	private void OnQualityLevelChanged() {
		UpdateFramerate();
	}

	private void OnFramerateChanged(Settings settings) {
		UpdateFramerate();
	}

	private void UpdateFramerate() {
		int framerate = SettingsManager.Instance.Settings.Framerate;
		// 0 means no explicit choice, so the current quality level picks the rate instead.
		if (framerate == 0) {
			var quality = QualityManager.Instance.CurrentLevel;
			framerate = GetDefaultFramerateForQuality(quality);
		}
		Application.targetFrameRate = framerate;
	}

	private int GetDefaultFramerateForQuality(Level quality) {
		switch (quality) {
		case Level.VeryLow: return VeryLowTargetFramerate;
		case Level.Low: return LowTargetFramerate;
		case Level.Medium: return MediumTargetFramerate;
		case Level.High: return HighTargetFramerate;
		case Level.VeryHigh: return VeryHighTargetFramerate;
		// Levels outside the five listed, such as Auto, fall back to the very high rate.
		default: return VeryHighTargetFramerate;
		}
	}
}
