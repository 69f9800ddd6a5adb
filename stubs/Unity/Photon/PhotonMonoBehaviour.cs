// Stands in for Photon Unity Networking's Photon.MonoBehaviour (PUN classic): a MonoBehaviour with
// a shortcut to the GameObject's PhotonView.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
