// Stands in for the UniPasteBoard native plugin (global class): the device clipboard, kept here as
// a string in memory.
public static class UniPasteBoard
{
	static string s_Text = string.Empty;

	public static string GetClipBoardString()
	{
		return s_Text;
	}

	public static void SetClipBoardString(string text)
	{
		s_Text = text ?? string.Empty;
	}
}
