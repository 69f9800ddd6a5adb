// Stands in for Photon Unity Networking's PhotonView (PUN classic, global class): the network
// identity of a GameObject. Without a room it has no owner and RPCs go nowhere (PUN logs an error
// and sends nothing when not in a room).
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	/// <summary>The player who owns this object; null when not in a room.</summary>
	public PhotonPlayer owner { get { return null; } }

	/// <summary>True when the local player owns this object; never without a room.</summary>
	public bool isMine { get { return owner != null && owner.isLocal; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		NotInRoom(methodName);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		NotInRoom(methodName);
	}

	static void NotInRoom(string methodName)
	{
		Debug.LogError("PhotonView.RPC(" + methodName + "): not in a room, nothing sent.");
	}
}
