/*
 * Groups one gender's behavior, sound and effect templates for a character to clone.
 */
using Proto;

using UnityEngine;

public class DungeonCharacterArchetype : MonoBehaviour
{
	public Gender Gender;
	public DungeonCharacterBehavior Behavior;
	public RandomSoundList Sounds;
	public CombatEffectList Effects;
}
