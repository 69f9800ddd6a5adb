using System;
using System.Text.RegularExpressions;

using UnityEngine;

namespace AndroidDeviceDetection {
	public class AndroidDevice {
		public string Name;
		public int Rating;
		public Quality.Level Level;

		public override string ToString () {
			return (Name + "(rating = " + Rating + ", quality = " + Level + ")");
		}
	}

	/// <summary>
	/// Rates a device by fuzzy matching against text lists of "name,rating" lines. The model list
	/// is tried first and the GPU list only if it finds nothing.
	/// </summary>
	public class AndroidDeviceDetector : MonoBehaviour {

		/*
		  Two component method to detecting Android handhelds:
		  * Model name detection (Build.MODEL)
		  * OpenGL device name detection
		  		
		  Model name format: 
		  * Samsung-1.3:SCH-I535, HTC-5.1:PC36100, GT-P5110, GT-S7560M, 7525, GT-N7100, LG-P920, SPH-P100, SPH-L720T,
		     GT-I9000, SGH-I717, XT910, GT-P5210, A500, MB860, GT-N5100, NEXUS7/1.0
		  * (Brand)(-Version:)?(Model),
		  
		  GL Device format:
		  * TEGRA3, ADRENO 320, PowerVR SGX 540, PowerVR SGX 543, Mali-400 MP,
		  * (GPU)(-Version:)? (Model)?,
		*/

		// Device models with maching model + gpu. 
		// Good to keep this in sync with best rated device model list.
		//
		// Note: These lists are a bit unstable to keep in sync, ideally we'd want to 
		// have a master list (as a reference) that keeps track of all called models (calls per video stream)
		// and then from that detect how fast the benchmark device actually is.		
		
		public TextAsset DeviceList;
		public TextAsset GPUList;

		/// <summary>
		/// Thresholds are checked from VeryHigh downward, so they should ascend. A rating below
		/// LowThreshold gives VeryLow.
		/// </summary>
		public int LowThreshold;
		public int MediumThreshold;
		public int HighThreshold;
		public int VeryHighThreshold;
		
		/// <summary>
		/// The largest edit distance still accepted as a match, in both the model and GPU search.
		/// </summary>
		public int MatchThreshold = 25;

		// Retrieves a model version or number pattern		
		private Regex ModelPattern = new Regex("([A-Za-z0-9-_.]*[0-9]+[A-Za-z0-9-_.]*)");
		// Version with numbers and space		
		private Regex ModelExpandedPattern = new Regex("([A-Za-z0-9-_.]+[ ]+[A-Za-z0-9-_.]*[0-9]+[A-Za-z0-9-_.]*)");
		// Retrieves a manufaturer identifier
		private Regex VendorPattern = new Regex("^([A-za-z]+)");

		public AndroidDevice Detect() {
			AndroidDevice device = DetectByModel();
			if (device == null) {
				device = DetectByGPU();
			}
			return device;
		}

		// Extract distinct identifier in model definitions (Nexus 7, Prime, Moto X, etc.) 			
		// From a model name given by Build.MODEL, detect rating based on the rating list.
		// There can be several match for a giver model so take the highest rating
		private AndroidDevice DetectByModel() {

			char[] newline = {'\r', '\n'};
			// Every non-empty line needs a comma. Without one, Substring throws, and a non-numeric
			// rating makes Int32.Parse throw; both reach the catch in QualityManager.
			string[] list = DeviceList.text.Split(newline, System.StringSplitOptions.RemoveEmptyEntries);

			// Get model identifier from client
			string model = SystemInfo.deviceModel;
			string match = model.ToLower();
			string modelId = GuessModelId(model);
			// GuessModelId and GuessVendor return empty when nothing long enough is found, which
			// disables the id comparison or the vendor filter.
			bool hasModelId = modelId != string.Empty;
			string vendor = GuessVendor(model);
			bool hasVendor = vendor != string.Empty;
			if (hasVendor) {
				match = RemoveDuplicateVendors(match, vendor);
			}

			int minDist = Int32.MaxValue;			
			string closest = string.Empty;
			foreach (string line in list) {				
				string unknown = line.Substring(0, line.IndexOf(','));
				// Limit the serach to vendor known
				var uLower = unknown.ToLower();
				// With a known vendor, only list names containing it are compared; if none contain
				// it, detection falls to the GPU list.
				if (hasVendor && uLower.IndexOf(vendor) < 0) continue;
				int dist = Levenshtein.Distance(match, uLower);
				// Also do a similarity on the extracted numbers
				if (hasModelId) {
					string uId = GuessModelId(unknown);
					if (uId != string.Empty) {
						int uDist = Levenshtein.Distance(modelId, uId);
						// The score is the smaller of the whole-name distance and the model-id
						// distance. Ids "i9300" and "i9305" score 1 even when the full names
						// differ widely.
						dist = (uDist < dist) ? uDist : dist;
					}
				}
				// Strict less-than keeps the earliest line on ties.
				if (dist < minDist) {
					closest = line;
					minDist = dist;
				}				
			}
			// A null result here makes Detect try the GPU list.
			if (minDist > MatchThreshold || closest.Length == 0) {
				Debug.Log("DetectByModel(): Couldn't find a matching device in list. (closest = " + closest + ", similarity: " + minDist + ")");
				return null;
			}
			var entry = closest.Split(',');
			AndroidDevice device = new AndroidDevice();
			device.Name = entry[0];
			device.Rating = Int32.Parse(entry[1]);
			device.Level = LevelForRating(device.Rating);
			Debug.Log("DetectByModel(): detected device: " + device);
			return device;
		}

		private string GuessModelId(string model) {
			var id = LongestMatch(model, ModelPattern);
			// Ids of two characters or fewer are ignored; "S3" alone falls through to the pattern
			// that allows a space.
			if (id.Length > 2) return id.ToLower();
			id = LongestMatch(model, ModelExpandedPattern);			
			if (id.Length > 2) return id.ToLower();
			return string.Empty;
		}

		private string GuessVendor(string model) {
			var vendor = LongestMatch(model, VendorPattern);
			// A single-letter vendor is treated as none.
			if (vendor.Length > 1) return vendor.ToLower();
			return string.Empty;			
		}

		private string LongestMatch(string text, Regex pattern) {			
			var matches = pattern.Matches(text);
			if (matches.Count == 0) return string.Empty;
			string match = string.Empty;
			foreach (Match m in matches) {
				// The last group is itself
				var end = m.Groups.Count - 1;
				var value = m.Groups[end].Value.Trim();
				// Ties keep the earlier match.
				if (value.Length > match.Length) {
					match = value;
				}
			}
			return match;
		}

		// Remove dulplicate vendors: Texas Instruments Texas Instruments OMAP4430
		private string RemoveDuplicateVendors(string model, string vendor) {
			try {
				Regex v = new Regex(vendor);
				var mv = v.Matches(model);
				if (mv.Count == 2) {
					var m = mv[0];
					model = model.Substring(m.Index + m.Length).Trim();
				}
				return model;
			} catch (Exception) {
				return model;
			}
		}

		// Extract gpu identifier in gpu definitions (Tegral, Adreno, etc.).
		// From the opengl device name (there should only be 1 gl device detected per device)
		// pick the closest matching by string similarity
		private AndroidDevice DetectByGPU() {

			char[] newline = {'\r', '\n'};
			string[] list = GPUList.text.Split(newline, System.StringSplitOptions.RemoveEmptyEntries);
			
			string gpu = SystemInfo.graphicsDeviceName.ToLower();
			// An empty GL device name ends detection with null, which QualityManager turns into
			// VeryHigh.
			if (gpu == string.Empty) return null;
			// Only support GPUs we know about now
			int minDist = Int32.MaxValue;			
			string closest = string.Empty;
			foreach (string line in list) {
				string unknown = line.Substring(0, line.IndexOf(',')).ToLower();
				// GPU names are compared only as whole lowercase strings, with no vendor filter or
				// id extraction.
				int dist = Levenshtein.Distance(gpu, unknown);
				if (dist < minDist) {
					closest = line;
					minDist = dist;
				}
			}
			if (minDist > MatchThreshold || closest.Length == 0) {
				Debug.Log("DetectByGPU(): Couldn't find a matching device in list. (closest = " + closest + ", similarity: " + minDist + ")");
				return null;
			}
			var entry = closest.Split(',');
			AndroidDevice device = new AndroidDevice();
			// A GPU match takes its rating from the GPU line but is named after the device model.
			device.Name = SystemInfo.deviceModel;
			device.Rating = Int32.Parse(entry[1]);
			device.Level = LevelForRating(device.Rating);
			Debug.Log("DetectByGPU(): detected device: " + device);
			return device;
		}

		private Quality.Level LevelForRating(int rating) {
			if (rating >= VeryHighThreshold) return Quality.Level.VeryHigh;
			if (rating >= HighThreshold) return Quality.Level.High;
			if (rating >= MediumThreshold) return Quality.Level.Medium;
			if (rating >= LowThreshold) return Quality.Level.Low;
			return Quality.Level.VeryLow;
		}
	}
}
