/*
 * Component that holds one clip per rarity and plays the clip for a given rarity with
 * NGUITools.PlaySound.
 */
using UnityEngine;
using Proto;

namespace UI
{
	public class ItemRaritySounds : MonoBehaviour
	{
		public AudioClip RarityNoneSound;
		public AudioClip RarityCommonSound;
		public AudioClip RarityUncommonSound;
		public AudioClip RarityRareSound;
		public AudioClip RarityExoticSound;
		public AudioClip RarityLegendarySound;
		
		public void PlayRaritySound(ItemModelRarity.Type rarity)
		{
			if (rarity == ItemModelRarity.Type.Common)
			{
				NGUITools.PlaySound(RarityCommonSound);
			}
			else if (rarity == ItemModelRarity.Type.Uncommon)
			{
				NGUITools.PlaySound(RarityUncommonSound);
			}
			else if (rarity == ItemModelRarity.Type.Rare)
			{
				NGUITools.PlaySound(RarityRareSound);
			}
			else if (rarity == ItemModelRarity.Type.Exotic)
			{
				NGUITools.PlaySound(RarityExoticSound);
			}
			else if (rarity == ItemModelRarity.Type.Legendary)
			{
				NGUITools.PlaySound(RarityLegendarySound);
			}
			else
			{
				// Any rarity other than the five named ones plays the "none" clip.
				NGUITools.PlaySound(RarityNoneSound);
			}
		}
	}
}
