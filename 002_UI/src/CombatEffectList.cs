using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named effect templates: every CombatEffect on this object or below it, under its GameObject's
/// name (the first one wins a name).
/// </summary>
public class CombatEffectList : MonoBehaviour
{
	private Dictionary<string, CombatEffect> effects;

	public bool ContainsKey(string name)
	{
		return name != null && Effects.ContainsKey(name);
	}

	/// <summary>The template with that name, or null.</summary>
	public CombatEffect Get(string name)
	{
		CombatEffect effect;
		return name != null && Effects.TryGetValue(name, out effect) ? effect : null;
	}

	private Dictionary<string, CombatEffect> Effects
	{
		get
		{
			if (effects == null)
			{
				effects = new Dictionary<string, CombatEffect>();
				foreach (CombatEffect effect in GetComponentsInChildren<CombatEffect>(true))
				{
					if (!effects.ContainsKey(effect.name))
					{
						effects.Add(effect.name, effect);
					}
				}
			}
			return effects;
		}
	}
}
