/*
 * Pairs page data with its section ID; Show hands the page to StoryManager's pages for display.
 */
namespace Stories
{
  public class StoryStepPage {
    public Proto.StoryStepPage Data;
    public int SectionId;
    
    public StoryStepPage(Proto.StoryStepPage data, int sectionId)
    {
      Data = data;
      SectionId = sectionId;
    }
    
    public void Show()
    {
      StoryManager.Instance.Pages.ShowPage(this);
    }
  }
}
