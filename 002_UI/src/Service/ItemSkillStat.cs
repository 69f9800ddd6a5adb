/*
 * Wraps one skill stat of a skill Item and compares it with the matching stat on another item of
 * the same model. FindMatchingStat pairs stats by type, unit and whether a value and a duration
 * are present. DeltaValue and DeltaDuration subtract the paired ranges, and DeltaToItem turns any
 * difference into a craft-level gap.
 */
using System;
using Proto;

namespace Service {
	public class ItemSkillStat {
		public ItemSkillStat(Item item, Proto.SkillStat data) {
			Data = data;
			Item = item;

			Stat = new SkillStatType(data.type);
		}

		public Item Item { get; private set; }

		public string Name { get { return Stat.Name; } }

		public string ShortName { get { return Stat.ShortName; } }

		public int SortIndex { get { return Stat.SortIndex; } }

		public Proto.SkillStat Data { get; private set; }

		public Proto.SkillStat.Type Type { get { return Data.type; } }

		public SkillStatType Stat { get; private set; }

		public Proto.SkillStat.Unit Unit { get { return Data.unit; } }

		public DoubleRange Value { get { return Data.value; } }

		public bool HasValue { get { return Value != null; } }

		public DoubleRange Duration { get { return Data.duration; } }

		public bool HasDuration { get { return Duration != null; } }

		public bool DamagesEnemy {
			get {
				switch (Type) {
				case Proto.SkillStat.Type.EnemyDamageMax:
				case Proto.SkillStat.Type.EnemyDamageMulti:
				case Proto.SkillStat.Type.EnemyDamageStack:
				case Proto.SkillStat.Type.EnemyDamageTicks:
				case Proto.SkillStat.Type.EnemyDamageInstant:
					return true;

				default:
					return false;
				}
			}
		}

		public double DeltaToItem(Item item) {
			// Stats from different models are never compared; the result is 0.
			if (item == null || item.Model.id != Item.Model.id) {
				return 0;                
			}

			var durationDelta = DeltaDuration(item);
			var valueDelta = DeltaValue(item);

			// Differences within 0.00001 count as equal, to absorb floating-point noise.
			var hasDurationMinDelta = Math.Abs(durationDelta.min) > 0.00001;
			var hasDurationMaxDelta = Math.Abs(durationDelta.max) > 0.00001;

			var hasValueMinDelta = Math.Abs(valueDelta.min) > 0.00001;
			var hasValueMaxDelta = Math.Abs(valueDelta.max) > 0.00001;

			var hasDelta = hasDurationMinDelta || hasDurationMaxDelta ||
			               hasValueMinDelta || hasValueMaxDelta;

			if (!hasDelta) {
				return 0;
			}

			// Returns the craft-level gap rather than a stat difference; craft levels 5 and 3 give
			// 2.
			return Item.CraftLevel - item.CraftLevel;
		}

		public ItemSkillStat FindMatchingStat(Item item) {
			if (item == null || item.SkillStats == null) {
				return null;
			}

			// Find returns the first match, so any later matching stats on the other item are
			// ignored.
			var found = item.SkillStats.Find(s => s.Type == Type && s.Unit == Unit && s.HasValue == HasValue && s.HasDuration == HasDuration);
			return found;
		}

		public DoubleRange DeltaValue(Item item) {
			// A missing range counts as 0 to 0. Against a matching stat, 10 to 20 minus 8 to 15
			// gives 2 to 5. With no match, the own range comes back unchanged as 10 to 20.
			var value = Value ?? new DoubleRange { min = 0, max = 0 };

			if (item == null) {
				return value;
			}

			var itemStat = FindMatchingStat(item);

			if (itemStat == null || itemStat.Value == null) {
				return value;
			}

			var minDelta = value.min - itemStat.Value.min;
			var maxDelta = value.max - itemStat.Value.max;

			return new DoubleRange() { min = minDelta, max = maxDelta };
		}

		public DoubleRange DeltaDuration(Item item) {
			// Applies the same rules as DeltaValue to the duration range.
			var duration = Duration ?? new DoubleRange { min = 0, max = 0 };

			if (item == null) {
				return duration;
			}

			var itemStat = FindMatchingStat(item);

			if (itemStat == null || itemStat.Duration == null) {
				return duration;
			}

			var minDelta = duration.min - itemStat.Duration.min;
			var maxDelta = duration.max - itemStat.Duration.max;

			return new DoubleRange() { min = minDelta, max = maxDelta };
		}
	}
}
