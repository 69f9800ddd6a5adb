using System;
using System.Collections.Generic;
using Proto;

namespace Service {
	/// <summary>
	/// The player's progress on one achievement or quest (Data), with the achievement itself
	/// (AchievementData). Achievements sort by their content sortIndex, then id.
	/// </summary>
	public class PlayerAchievement : IComparable<PlayerAchievement> {
		private readonly List<PlayerAchievement> _children = new List<PlayerAchievement>();

		/// <summary>
		/// The indexer throws KeyNotFoundException when the content has no achievement of that id.
		/// </summary>
		public PlayerAchievement(Proto.PlayerAchievement data, Content content) {
			Data = data;
			AchievementData = content.Achievements[data.achievementId];
		}

		public Proto.PlayerAchievement Data { get; private set; }

		public Achievement AchievementData { get; private set; }

		public bool Complete { get { return Data.complete; } }

		public bool Claimed { get { return Data.claimed; } }

		public string Name { get { return AchievementData.name; } }

		public string Description { get { return AchievementData.description; } }

		public string RewardLabel { get { return AchievementData.rewardLabel; } }

		/// <summary>
		/// The achievements that follow this one (its nextAchievementIds).
		/// </summary>
		public List<PlayerAchievement> Children { get { return _children; } }

		/// <summary>
		/// From 0 to 1. A completed achievement is always 1; with no required steps an incomplete
		/// one is 0.
		/// </summary>
		public double ProgressNormalized {
			get {
				if (Data.complete) {
					return 1.0;
				}
				if (AchievementData.requiredSteps <= 0) {
					return 0.0;
				}
				return Math.Min(1.0, Math.Max(0.0, (double)Data.currentSteps / AchievementData.requiredSteps));
			}
		}

		public double ProgressPercent { get { return ProgressNormalized * 100.0; } }

		public void AddChild(PlayerAchievement child) {
			_children.Add(child);
		}

		public int CompareTo(PlayerAchievement other) {
			if (other == null) {
				return 1;
			}
			int bySortIndex = AchievementData.sortIndex.CompareTo(other.AchievementData.sortIndex);
			return bySortIndex != 0 ? bySortIndex : AchievementData.id.CompareTo(other.AchievementData.id);
		}
	}
}
