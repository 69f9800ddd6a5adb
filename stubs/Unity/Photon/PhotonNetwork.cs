// Stands in for Photon Unity Networking's PhotonNetwork (PUN classic, global class). There is no
// Photon cloud or server here: nothing ever connects. ConnectToMaster starts an attempt that fails
// on the next frame, sending OnFailedToConnectToPhoton and then OnDisconnectedFromPhoton to every
// active MonoBehaviour, as PUN does. Not connected: no room, no room list, no ping, no server
// time, not the master client; joining returns false and Instantiate returns null.
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
	static int s_SendRate = 20;
	static bool s_AutoJoinLobby = true;

	/// <summary>Messages per second PUN would send.</summary>
	public static int sendRate { get { return s_SendRate; } set { s_SendRate = value; } }

	/// <summary>Whether PUN would join the default lobby after connecting.</summary>
	public static bool autoJoinLobby { get { return s_AutoJoinLobby; } set { s_AutoJoinLobby = value; } }

	/// <summary>The room joined; null when not in a room (always here).</summary>
	public static Room room { get { return null; } }

	public static bool isMasterClient { get { return false; } }

	/// <summary>The server's clock in seconds; 0 when not connected.</summary>
	public static double time { get { return 0.0; } }

	/// <summary>The round trip to the server in milliseconds; 0 when not connected.</summary>
	public static int GetPing()
	{
		return 0;
	}

	public static RoomInfo[] GetRoomList()
	{
		return new RoomInfo[0];
	}

	/// <summary>Starts connecting; the attempt fails on the next frame (see the top of the file).</summary>
	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		UnityStubs.Loop.Post(delegate
		{
			Debug.LogWarning("PhotonNetwork: cannot connect to " + masterServerAddress + ":" + port + " (no Photon server here).");
			SendMonoMessage("OnFailedToConnectToPhoton");
			SendMonoMessage("OnDisconnectedFromPhoton");
		});
		return true;
	}

	/// <summary>Not connected: nothing to disconnect, so no callback.</summary>
	public static void Disconnect()
	{
	}

	public static bool JoinRoom(string roomName)
	{
		return NotConnected("JoinRoom");
	}

	public static bool JoinRandomRoom()
	{
		return NotConnected("JoinRandomRoom");
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return NotConnected("JoinOrCreateRoom");
	}

	/// <summary>Networked objects are made only in a room: null here.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		Debug.LogError("PhotonNetwork.Instantiate(" + prefabName + "): not in a room.");
		return null;
	}

	static bool NotConnected(string operation)
	{
		Debug.LogError("PhotonNetwork." + operation + ": not connected.");
		return false;
	}

	/// <summary>Calls the parameterless method of that name on every active MonoBehaviour, like PUN's SendMonoMessage.</summary>
	static void SendMonoMessage(string methodName)
	{
		foreach (Object found in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour behaviour = (MonoBehaviour)found;
			if (behaviour == null) continue;
			for (System.Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (method == null) continue;
				try
				{
					method.Invoke(behaviour, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				break;
			}
		}
	}
}
