/*
 * Extends Character with the Proto.Player it belongs to, which is read-only after construction.
 */
using Proto;

namespace Service 
{
	public class PlayerCharacter : Character
	{
		public PlayerCharacter (Proto.Character proto, Proto.Player player, Content content) : base(proto, content)
		{
			Player = player;
			
		}
		
		public Proto.Player Player { get; private set; }
		
	}
}
