// Stands in for NGUI's UIRoot: the marker component at the top of an NGUI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
