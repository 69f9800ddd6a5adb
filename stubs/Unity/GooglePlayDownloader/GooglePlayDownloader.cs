// Stands in for Google's Unity plugin GooglePlayDownloader (global class): Android OBB expansion
// files. This build is not running on Android: there is no expansion path and no OBB file.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	/// <summary>The folder of the expansion files; null when there is none.</summary>
	public static string GetExpansionFilePath()
	{
		return null;
	}

	/// <summary>The main OBB file of that version under the expansion path; null when absent.</summary>
	public static string GetMainOBBPath(string expansionFilePath, int version)
	{
		return null;
	}

	/// <summary>The patch OBB file of that version under the expansion path; null when absent.</summary>
	public static string GetPatchOBBPath(string expansionFilePath, int version)
	{
		return null;
	}

	/// <summary>Starts the store's download of the OBB files; there is no store here.</summary>
	public static void FetchOBB()
	{
	}
}
