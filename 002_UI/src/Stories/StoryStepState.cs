/*
 * Applies a step's game state to the dungeon simulator when a dungeon exists, and always enables
 * or disables victory screens from the same data.
 */
namespace Stories
{
  public class StoryStepState {
    public Proto.StoryStepState Data;
    
    public StoryStepState(Proto.StoryStepState data)
    {
      Data = data;
    }
    
    public void Apply()
    {
      if (Dungeons.DungeonManager.HasExistingInstance) {
        Dungeons.DungeonManager.Instance.Simulator.UpdateGameState(Data);
      }
      
      UI.UIController.Instance.SetStateEnabled(UI.UIState.Victory, !Data.disableVictoryScreens);
    }
  }
}
