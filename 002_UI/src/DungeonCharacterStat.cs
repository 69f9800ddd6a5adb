/*
 * Holds one status stat's value as the result of applying its modifiers in order, and takes
 * Element from the last modifier. Each add or remove re-runs the whole chain, so an absolute first
 * modifier resets the value it starts from.
 */
using System.Collections.Generic;
using Proto;

public class DungeonCharacterStat {

	private List<DungeonCharacterStatModifier> modifiers = new List<DungeonCharacterStatModifier>();

	public DungeonCharacterStat(SkillActionStatus.Type type) {
		Type = type;
	}

	public SkillActionStatus.Type Type { get; private set; }
	public Fixed Value { get; private set; }
	public Element Element { get; private set; }
	public int Count { get { return modifiers.Count; } }

	public void AddModifier(DungeonCharacterStatModifier modifier) {
		modifiers.Add(modifier);
		Evaluate();
	}

	public void RemoveModifier(DungeonCharacterStatModifier modifier) {
		modifiers.Remove(modifier);
		Evaluate();
	}

	public bool Reset() {
		bool hadModifiers = modifiers.Count > 1;
		modifiers.Clear();
		
		return hadModifiers;
	}

	private void Evaluate() {
		for( int i = 0; i < modifiers.Count; ++i ) {
			Value = modifiers[i].Apply(Value);
		}
		Element = modifiers[modifiers.Count - 1].Element;
	}
}
