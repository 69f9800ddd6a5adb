using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The device's storage as the preloader checks it before downloading content.
/// </summary>
public static class DeviceStorage
{
	/// <summary>
	/// Free bytes on the drive that holds the app's data (the temporary folder); 0 when it cannot
	/// be read, which the preloader takes as "don't check".
	/// </summary>
	public static ulong GetFreeSpace()
	{
		try
		{
			DriveInfo drive = new DriveInfo(Path.GetFullPath(Path.GetTempPath()));
			return (ulong)drive.AvailableFreeSpace;
		}
		catch (Exception e)
		{
			Debug.LogWarning("DeviceStorage.GetFreeSpace(): " + e.Message);
			return 0;
		}
	}
}
