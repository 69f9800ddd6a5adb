/*
 * Combines the objects under this one for static batching on Start.
 */
using UnityEngine;

public class Batched : MonoBehaviour
{
	private void Start()
	{
		StaticBatchingUtility.Combine(base.gameObject);
	}
}
