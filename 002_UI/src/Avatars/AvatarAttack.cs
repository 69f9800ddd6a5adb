using UnityEngine;

namespace Avatars {
	/// <summary>
	/// One attack animation and how the opponent answers it: the attacker's trigger, the triggers
	/// for a block or a dodge (one picked at random), and per strike the hit trigger and the struck
	/// effect type (strikes past the end of the list reuse its last entry).
	/// </summary>
	public class AvatarAttack : MonoBehaviour {

		public string Group;
		public string Attack;
		public string[] Blocks;
		public string[] Dodges;
		public string[] Hits;
		public string[] StruckEffects;

		public string GetBlock() {
			return PickRandom(Blocks);
		}

		public string GetDodge() {
			return PickRandom(Dodges);
		}

		public string GetHit(int strike) {
			return PickForStrike(Hits, strike);
		}

		public string GetStruckEffect(int strike) {
			return PickForStrike(StruckEffects, strike);
		}

		private static string PickRandom(string[] values) {
			if (values == null || values.Length == 0) {
				return null;
			}
			return values[Random.Range(0, values.Length)];
		}

		private static string PickForStrike(string[] values, int strike) {
			if (values == null || values.Length == 0) {
				return null;
			}
			return values[Mathf.Clamp(strike, 0, values.Length - 1)];
		}
	}
}
