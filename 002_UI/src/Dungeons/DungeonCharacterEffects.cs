/*
 * Picks a combat effect by type, using the mirrored list when asked and it has that type.
 */
using UnityEngine;

namespace Dungeons
{
	public class DungeonCharacterEffects : MonoBehaviour
	{
		public CombatEffectList Default;
		public CombatEffectList Mirrored;

		public CombatEffect Get(string type, bool mirrored)
		{
			if (mirrored && Mirrored.ContainsKey(type))
			{
				return Mirrored.Get(type);
			}
			
			return Default.Get(type);
		}
	}
}
