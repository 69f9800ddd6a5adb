using System.Collections.Generic;
using Avatars;
using UnityEngine;

/// <summary>
/// The attack animations of an animation set: every AvatarAttack on this object or below it,
/// grouped by AvatarAttack.Group.
/// </summary>
public class AvatarAttacks : MonoBehaviour
{
	/// <summary>One attack of the group picked at random, or null when the group has none.</summary>
	public AvatarAttack GetRandomAttack(string group)
	{
		List<AvatarAttack> candidates = new List<AvatarAttack>();
		foreach (AvatarAttack attack in GetComponentsInChildren<AvatarAttack>(true))
		{
			if (attack.Group == group)
			{
				candidates.Add(attack);
			}
		}
		if (candidates.Count == 0)
		{
			return null;
		}
		return candidates[Random.Range(0, candidates.Count)];
	}
}
