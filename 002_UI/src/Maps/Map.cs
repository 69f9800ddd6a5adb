using UnityEngine;

namespace Maps {
/// <summary>
/// 		Represents the prefab controller for the whole world map.
/// </summary>
/// <remarks>
/// 		The map screen instantiates the map's prefab and keeps this component to remove it again.
/// </remarks>
	public class Map : MonoBehaviour {
	}
}
