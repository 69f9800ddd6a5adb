/*
 * Applies one change to a stat value. Add sums, Multiply scales by a percentage (150 turns 10 into
 * 15), and any other type replaces the value outright.
 */
using Proto;

public class DungeonCharacterStatModifier {

	private SkillActionStatus.Modifier type;
	Fixed value;
	
	public DungeonCharacterStatModifier(SkillActionStatus.Modifier type, Fixed value, Element element) {
		this.value = value;
		this.type = type;
		Element = element;
	}

	public Element Element { get; private set; }

	public Fixed Apply(Fixed currentValue) {
		switch(type) {
			case SkillActionStatus.Modifier.Add: return currentValue + value;
			case SkillActionStatus.Modifier.Multiply: return currentValue * (value / 100);
			default: return value;
		}
	}
}
