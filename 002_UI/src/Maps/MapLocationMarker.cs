using UnityEngine;

namespace Maps {
/// <summary>
/// 		Represents a location's marker placed in a region backdrop prefab.
/// </summary>
/// <remarks>
/// 		The marker's GameObject name is the location id it stands for. The border highlights the
/// 		location last opened, the completed object shows once the location is completed.
/// </remarks>
	public class MapLocationMarker : MonoBehaviour {
		public GameObject								Border;
		public GameObject								CompletedObject;

		private bool									_completed;

		public MapRegion								Region						{ get; set; }

		public bool										Completed					{ get { return _completed; } set { _completed = value; if (CompletedObject != null) CompletedObject.SetActive(value); } }

		public void										SetBorderActive(bool active) {
			if (Border != null)	Border.SetActive(active);
		}
	}
}
