using UnityEngine;
using System.Collections.Generic;

namespace Maps {
/// <summary>
/// 		Represents the prefab controller for a map section (continent).
/// </summary>
/// <remarks>
/// 		Collects the location markers placed under a map section.
/// </remarks>
	public class MapRegion : MonoBehaviour {
		public Dictionary<string, MapLocationMarker>	Markers						{ get; private set; }

		/// <summary>
		/// Markers are keyed by GameObject name. When two markers share a name, only the last one
		/// found is kept, but both get this region.
		/// </summary>
		private void Awake() {
			Markers	= new Dictionary<string, MapLocationMarker>();

			var markers	= GetComponentsInChildren<MapLocationMarker>();
			foreach (var marker in markers) {
				AddMarker(marker);
			}
		}

		private void AddMarker(MapLocationMarker marker) {
			Markers[marker.name]	= marker;
			marker.Region			= this;
		}
	}
}
