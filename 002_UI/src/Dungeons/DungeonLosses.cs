using UnityEngine;

namespace Dungeons {
    /// <summary>
    /// Counts the player's consecutive defeats; kept in PlayerPrefs, so the count goes on across
    /// dungeons and sessions until a victory resets it. Every HintLosses-th defeat in a row earns the
    /// upgrade hint on the defeat screen.
    /// </summary>
    public class DungeonLosses {
        public const int HintLosses = 2;
        const string ConsecutiveKey = "DungeonConsecutiveLosses";

        public int ConsecutiveLosses { get { return PlayerPrefs.GetInt(ConsecutiveKey, 0); } }

        /// <summary>
        /// Counts one more defeat; true when it earns the upgrade hint.
        /// </summary>
        public bool AddLoss() {
            int losses = ConsecutiveLosses + 1;
            PlayerPrefs.SetInt(ConsecutiveKey, losses);
            PlayerPrefs.Save();
            return losses % HintLosses == 0;
        }

        public void ResetConsecutiveLosses() {
            PlayerPrefs.SetInt(ConsecutiveKey, 0);
            PlayerPrefs.Save();
        }
    }
}
