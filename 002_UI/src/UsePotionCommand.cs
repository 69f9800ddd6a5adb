/// <summary>
/// Command storing a potion's item model id in its proto consume-item data. On Execute it passes
/// that id to the player simulator's UsePotion, and ToString appends it.
/// </summary>
public class UsePotionCommand : Command
{
	public int PotionId { get { return Data.consumeItem.itemModelId; } set { Data.consumeItem.itemModelId = value; } }

	public UsePotionCommand() : base()
	{
		Type = Proto.SimulationCommand.Type.Potion;
		Data.consumeItem = new Proto.ConsumeItemCommand();
	}

	public UsePotionCommand(int potionItemModelId) : this()
	{
		PotionId = potionItemModelId;
	}

	public override void Execute(DungeonPlayerSimulator player)
	{
		player.UsePotion(PotionId);
	}

	public override string ToString()
	{
		return base.ToString() + ": PotionId: " + PotionId;
	}
}
