/*
 * Empty component that lets pooled affinity icons be fetched by type.
 */
using UnityEngine;

namespace Dungeons {
    public class DungeonMinimapAffinity : MonoBehaviour {
    }
}
