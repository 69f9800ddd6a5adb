using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A colour made of BaseColor with running gradients laid over it in the order they began. Color is
/// recomputed every frame; a shader property is usually set from it (an add channel with a black
/// base, a multiply channel with a white one).
/// </summary>
public class ColorAnimation : MonoBehaviour
{
	public Color BaseColor;

	private readonly List<ColorModifier> modifiers = new List<ColorModifier>();

	public Color Color
	{
		get
		{
			Color color = BaseColor;
			foreach (ColorModifier modifier in modifiers)
			{
				color = modifier.Apply(color);
			}
			return color;
		}
	}

	public ColorModifier BeginGradient(Gradient gradient, float duration, bool loop, float blendInDuration)
	{
		ColorModifier modifier = new ColorModifier(gradient, duration, loop, blendInDuration);
		modifiers.Add(modifier);
		return modifier;
	}

	/// <summary>
	/// Fades the modifier out over blendOutDuration seconds and then drops it; 0 drops it at once.
	/// </summary>
	public void RemoveModifier(ColorModifier modifier, float blendOutDuration)
	{
		if (modifier == null || !modifiers.Contains(modifier))
		{
			return;
		}
		modifier.BlendOut(blendOutDuration);
		if (modifier.Removed)
		{
			modifiers.Remove(modifier);
		}
	}

	private void Update()
	{
		// A copy, because event handlers may remove modifiers or begin new ones.
		foreach (ColorModifier modifier in modifiers.ToArray())
		{
			modifier.Advance(Time.deltaTime);
		}
		modifiers.RemoveAll(modifier => modifier.Removed);
	}
}
