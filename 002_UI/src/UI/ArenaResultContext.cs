/*
 * Wraps a single ArenaResult in bindable properties for display. It holds the opponent as a nested
 * context, the localized outcome text, win and loss flags from the local player's side, ranking
 * points, the revenge and shield flags, the time since the match, and an unseen flag. SetResult
 * fills everything from the result, and Seen and UpdateUnseen keep the unseen flag in step with
 * the local player's unseen records. Cleanup and OnShow pass through to the opponent context.
 */
using EZData;
using Proto;
using Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
    /// <summary>
    /// Short lived object that holds context for arena result.
    /// </summary>
    public class ArenaResultContext : Context
    {
        /// <summary>
        /// Kept so that Seen and UpdateUnseen can look up this result by its id.
        /// </summary>
        private ArenaResult _result;
        
        /// <summary>
        /// Exposed as a VariableContext so that views can bind to the opponent's own nested
        /// properties.
        /// </summary>
        public readonly VariableContext<AllyContext> OpponentEzVariableContext = new VariableContext<AllyContext>();
        
        private readonly Property<string> _privateResultProperty = new Property<string>();
        private readonly Property<bool> _privateWinProperty = new Property<bool>();
        private readonly Property<bool> _privateLossProperty = new Property<bool>();
        private readonly Property<int> _privateRankingPointsProperty = new Property<int>();
        private readonly Property<bool> _privateAttackerProperty = new Property<bool>();
        private readonly Property<bool> _privateCanRevengeProperty = new Property<bool>();
        private readonly Property<bool> _privateShieldedProperty = new Property<bool>();
        private readonly Property<string> _privateTimeSinceMatchProperty = new Property<string>();
        private readonly Property<bool> _privateIsUnseenProperty = new Property<bool>();

        /// <summary>
        /// The constructor fills every property at once through SetResult, which dereferences
        /// result and result.opponent, so a null result fails here.
        /// </summary>
        public ArenaResultContext(ArenaResult result)
        {
            SetResult(result);
        }
        
        #region Properties

        public AllyContext Opponent
        {
            get
            {
                return OpponentEzVariableContext.Value;
            }
            
            set
            {
                OpponentEzVariableContext.Value = value;
            }
        }
        
        public Property<string> ResultProperty
        {
            get
            {
                return this._privateResultProperty;
            }
        }
        
        public string Result
        {
            get
            {
                return this.ResultProperty.GetValue();
            }
            
            set
            {
                this.ResultProperty.SetValue(value);
            }
        }
        
        public Property<bool> WinProperty
        {
            get
            {
                return this._privateWinProperty;
            }
        }
        
        public bool Win
        {
            get
            {
                return this.WinProperty.GetValue();
            }
            
            set
            {
                this.WinProperty.SetValue(value);
            }
        }
        
        public Property<bool> LossProperty
        {
            get
            {
                return this._privateLossProperty;
            }
        }
        
        public bool Loss
        {
            get
            {
                return this.LossProperty.GetValue();
            }
            
            set
            {
                this.LossProperty.SetValue(value);
            }
        }
        
        public Property<int> RankingPointsProperty
        {
            get
            {
                return this._privateRankingPointsProperty;
            }
        }
        
        public int RankingPoints
        {
            get
            {
                return this.RankingPointsProperty.GetValue();
            }
            
            set
            {
                this.RankingPointsProperty.SetValue(value);
            }
        }
        
        public Property<bool> AttackerProperty
        {
            get
            {
                return this._privateAttackerProperty;
            }
        }
        
        public bool Attacker
        {
            get
            {
                return this.AttackerProperty.GetValue();
            }
            
            set
            {
                this.AttackerProperty.SetValue(value);
            }
        }
        
        public Property<bool> CanRevengeProperty
        {
            get
            {
                return this._privateCanRevengeProperty;
            }
        }
        
        public bool CanRevenge
        {
            get
            {
                return this.CanRevengeProperty.GetValue();
            }
            
            set
            {
                this.CanRevengeProperty.SetValue(value);
            }
        }
        
        public Property<bool> ShieldedProperty
        {
            get
            {
                return this._privateShieldedProperty;
            }
        }
        
        public bool Shielded
        {
            get
            {
                return this.ShieldedProperty.GetValue();
            }
            
            set
            {
                this.ShieldedProperty.SetValue(value);
            }
        }
        
        public Property<string> TimeSinceMatchProperty
        {
            get
            {
                return this._privateTimeSinceMatchProperty;
            }
        }
        
        public string TimeSinceMatch
        {
            get
            {
                return this.TimeSinceMatchProperty.GetValue();
            }
            
            set
            {
                this.TimeSinceMatchProperty.SetValue(value);
            }
        }

        public Property<bool> IsUnseenProperty
        {
            get
            {
                return this._privateIsUnseenProperty;
            }
        }
        
        public bool IsUnseen
        {
            get
            {
                return this.IsUnseenProperty.GetValue();
            }
            
            set
            {
                this.IsUnseenProperty.SetValue(value);
            }
        }
        
        #endregion
        
        #region Public methods
        
        /// <summary>
        /// Forwards cleanup to the opponent context when one exists.
        /// </summary>
        public void Cleanup()
        {
            if ( Opponent != null )
                Opponent.Cleanup();
        }

        /// <summary>
        /// Can also be called again to rebind; each call creates a new AllyContext for the
        /// opponent.
        /// </summary>
        public void SetResult(ArenaResult result)
        {
            _result = result;

            Opponent = new AllyContext(result.opponent);
            // The localization key depends only on the outcome, not on whether the local player
            // attacked.
            Result = Localization.Get(GetResultKey(result));
            Attacker = result.attacker;
            // Win and Loss depend on outcome and role together. Example: WIN_CASTLE_DESTROYED with
            // attacker true gives Win true and Loss false, and with attacker false gives Win false
            // and Loss true. Any outcome not handled leaves both false.
            Win = IsLocalWin(result);
            Loss = IsLocalLoss(result);
            RankingPoints = result.points;
            CanRevenge = result.canRevenge;
            Shielded = result.shielded;
            // Computed once from the timestamp and only refreshed by another SetResult.
            TimeSinceMatch = Localize.TimeSince(result.timestamp);
            
            // Runs last because it reads _result, which was assigned at the top.
            UpdateUnseen();
        }
        
        public void OnShow()
        {
            if (Opponent != null)
            {
                Opponent.OnShow();
            }
        }
        
        /// <summary>
        /// Does nothing unless the local player still lists this result as unseen.
        /// </summary>
        public void Seen()
        {
            Player player = PlayerManager.Instance.LocalPlayer;

            if(!player.UnseenArenaResultsById.ContainsKey(_result.id))
            {
                return;
            }

            // Selects the player's ARENA_RESULT unseen entries whose target is this result; static
            // Equals compares the ids by value. The Where query is deferred and runs when
            // PlayerManager.Seen enumerates it.
            IEnumerable<PlayerUnseen> unseenList = player.Unseen.Where(u => u.type == PlayerUnseen.Type.ARENA_RESULT).Where(u => Equals(u.targetId, _result.id));
            
            PlayerManager.Instance.Seen(unseenList);
            
            // Clears the flag locally right after handing the entries to PlayerManager.
            IsUnseen = false;
        }
        
        /// <summary>
        /// Updates the unseen status of the arena result.
        /// </summary>
        public void UpdateUnseen()
        {
            Player player = PlayerManager.Instance.LocalPlayer;

            // IsUnseen is simply whether the result's id is still a key in the player's unseen
            // arena results.
            IsUnseen = player.UnseenArenaResultsById.ContainsKey(_result.id);
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Is the arena result a win for the local player?
        /// </summary>
        /// <param name="result">Arena result.</param>
        /// <returns>True if won.</returns>
        private bool IsLocalWin(ArenaResult result)
        {
            // Outcomes are named from the attacker's view: the WIN outcomes are wins for an
            // attacker, and LOSE_PERFECT_DEFENSE is a win for a defender.
            switch (result.outcome)
            {
                case ArenaResult.Outcome.WIN_CASTLE_DESTROYED:
                case ArenaResult.Outcome.WIN_MOST_COINS_SALVAGED:
                    return result.attacker;
        
                case ArenaResult.Outcome.LOSE_PERFECT_DEFENSE:
                    return !result.attacker;
            }
        
            return false;
        }
        
        /// <summary>
        /// Is the arena result a loss for the local player?
        /// </summary>
        /// <param name="result">Arena result.</param>
        /// <returns>True if lost.</returns>
        private bool IsLocalLoss(ArenaResult result)
        {
            // This mirrors IsLocalWin, so for the three listed outcomes exactly one of Win and
            // Loss is true.
            switch (result.outcome)
            {
                case ArenaResult.Outcome.LOSE_PERFECT_DEFENSE:
                    return result.attacker;
        
                case ArenaResult.Outcome.WIN_CASTLE_DESTROYED:
                case ArenaResult.Outcome.WIN_MOST_COINS_SALVAGED:
                    return !result.attacker;
            }
        
            return false;
        }

        /// <summary>
        /// Gets the result key for the specified arena result.
        /// </summary>
        /// <param name="result">Arena result.</param>
        /// <returns>The result key.</returns>
        private string GetResultKey(ArenaResult result)
        {
            // WIN_CASTLE_DESTROYED maps to ArenaResultWin, LOSE_PERFECT_DEFENSE to
            // ArenaResultLose, WIN_MOST_COINS_SALVAGED to ArenaResultPerfect, and every other
            // outcome to ArenaResultNone.
            switch (result.outcome)
            {
                case ArenaResult.Outcome.WIN_CASTLE_DESTROYED:
                    return "ArenaResultWin";
        
                case ArenaResult.Outcome.LOSE_PERFECT_DEFENSE:
                    return "ArenaResultLose";
        
                case ArenaResult.Outcome.WIN_MOST_COINS_SALVAGED:
                    return "ArenaResultPerfect";
            }
        
            return "ArenaResultNone";
        }

        #endregion
    }
}
