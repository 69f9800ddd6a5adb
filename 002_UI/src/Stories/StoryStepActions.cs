/*
 * Applies a step's one-off effects in a fixed order: board reshuffle, defense bonus, spell points,
 * then character creation. Each effect is skipped when its field holds -1, or, for character
 * creation, when the flag is off or the section adds no characters.
 */
namespace Stories
{
  public class StoryStepActions {
    public Proto.StoryStepActions Data;
    private StorySection section;
    
    public StoryStepActions(Proto.StoryStepActions data, StorySection section)
    {
      Data = data;
      this.section = section;
    }
    
    public void Execute()
    {
      ReshuffleBoard();
      AddDefense();
      AddSpellPoints();
      CreateCharacter();
    }
    
    private void ReshuffleBoard()
    {
      if (Data.reshuffleBoardSeed == -1) {
        return;
      }
      
      BoardManager boardManager = Dungeons.DungeonManager.Instance.LeftPlayer.BoardManager;
      // The seed is set first so the reshuffle uses it.
      boardManager.SetRandomSeed(Data.reshuffleBoardSeed);
      boardManager.Reshuffle();
    }
    
    private void AddDefense()
    {
      if (Data.addPlayerDefensePercent == -1) {
        return;
      }
      
      Dungeons.DungeonPlayer player = Dungeons.DungeonManager.Instance.LeftPlayer;
      DungeonCharacterSimulator simulator = player.ActiveCharacter.Simulator;
      // The cast comes before dividing, so 25 percent of a model defense of 80 adds 20.
      Fixed defense = (Fixed)Data.addPlayerDefensePercent / 100 * simulator.Model.Defense;
      
      player.ActiveCharacter.Simulator.AddDefense(defense);
    }
    
    private void AddSpellPoints()
    {
      if (Data.addPlayerSpellPoints == -1) {
        return;
      }
      
      Dungeons.DungeonPlayer player = Dungeons.DungeonManager.Instance.LeftPlayer;
      Skills.EquippedSkills equippedSkills = player.ActiveCharacter.Skills;
      
      foreach (Skills.SkillContainer container in equippedSkills.Containers) {
        container.State.AddPoints(Data.addPlayerSpellPoints);
      }
    }
    
    private void CreateCharacter()
    {
      if (!Data.createCharacter || section.Data.addPlayerCharacters <= 0) {
        return;
      }
      
      // A section completed before skips the character screen and returns home.
      if (section.PreviouslyCompleted) {
        SceneManager.Instance.Home();
        return;
      }
      
      UI.UIController.Instance.SetState(UI.UIState.Character);
    }
  }
}
