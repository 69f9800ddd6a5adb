/*
 * Holds the UI element name "Tap" as a shared constant.
 */
namespace Stories
{
    public class StoryUIElements
    {
        public const string Tap = "Tap";
    }
}
