/*
 * Holds the protobuf media type string as a constant.
 */
using UnityEngine;

namespace Service
{
	public class MediaType : MonoBehaviour
	{
		public const string X_PROTOBUF = "application/x-protobuf";
	}
}
