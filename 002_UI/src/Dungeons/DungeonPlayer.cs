/*
 * Ties one participant's character views to that participant's simulation, board and events. The
 * constructor creates a hidden pooled view for each party member and makes the first one active.
 * CreateSimulation then builds the player simulator, attaches each character's simulation, creates
 * a board for non-enemy players and registers the player's Id with the turn system. Tags reported
 * by the simulator swap the active view, and character death or revival is raised again as
 * player-level events. Remove undoes the simulator registration and destroys the board; Destroy
 * returns the character views to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Foundation;
using Skills;
using Service;
using Proto;
using Content = Service.Content;

namespace Dungeons {
    public class DungeonPlayer {
        public delegate void PlayerHandler(DungeonPlayer player);
        public delegate void CharacterTaggedEventHandler(DungeonPlayer player, DungeonCharacter taggedIn, DungeonCharacter taggedOut);

        public event PlayerHandler AllCharactersDeadEvent;
        public event PlayerHandler CharacterDeadEvent;
        public event PlayerHandler CharacterRevivedEvent;
        public event PlayerHandler RevivedEvent;
        public event CharacterTaggedEventHandler CharacterTaggedEvent;

        bool potionsLoaded = false;

        public DungeonPlayerModel Model { get; private set; }
        public string Id { get { return Model.Data.playerId; } }
        public DungeonPlayerSimulator Simulator { get; private set; }
        public List<DungeonCharacter> Characters { get; private set; }
        public DungeonCharacter ActiveCharacter { get; private set; }
        /// <summary>
        /// With two or more characters, returns whichever of the first two is not active;
        /// characters past the second are never returned.
        /// </summary>
        public DungeonCharacter InactiveCharacter {
            get {
                if (Characters.Count < 2) {
                    return null;
                }

                return ActiveCharacter == Characters[0] ? Characters[1] : Characters[0];
            }
        }

        public GameObject Board { get; private set; }
        public BoardManager BoardManager { get; private set; }

        /// <summary>
        /// True only once every character reports loaded and the potion loads started by
        /// CreateSimulation have finished, so it stays false before CreateSimulation.
        /// </summary>
        public bool Loaded {
            get {
                for (int i = 0; i < Characters.Count; i++) {
                    if (!Characters[i].Loaded) {
                        return false;
                    }
                }

                return potionsLoaded;
            }
        }

        /// <summary>
        /// Keyed by character id and filled in CreateCharacters, so party data and simulator
        /// callbacks can find the view for a character.
        /// </summary>
        Dictionary<string, DungeonCharacter> characterMap = new Dictionary<string, DungeonCharacter>();

        public bool IsAlive { get { return !IsDead; } }
        /// <summary>
        /// Dead only when no character's simulator is alive; an empty Characters list counts as
        /// dead.
        /// </summary>
        public bool IsDead {
            get {
                foreach (DungeonCharacter character in Characters) {
                    if (character.Simulator.IsAlive) {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool AllCharactersAlive {
            get {
                foreach (DungeonCharacter character in Characters) {
                    if (character.Simulator.IsDead) {
                        return false;
                    }
                }

                return true;
            }
        }

        public int SpellsUsed {
            get {
                int ret = 0;

                foreach (DungeonCharacter character in Characters) {
                    ret += character.Simulator.SpellsUsed;
                }

                return ret;
            }
        }

        /// <summary>
        /// Compares this player with the dungeon manager's slots, so both are false for a player
        /// that manager does not hold.
        /// </summary>
        public bool IsLeftPlayer {
            get {
                return Singleton<DungeonManager>.Instance.LeftPlayer == this;
            }
        }

        public bool IsRightPlayer {
            get {
                return Singleton<DungeonManager>.Instance.RightPlayer == this;
            }
        }

        public DungeonPlayer Opponent {
            get {
                return Singleton<DungeonManager>.Instance.GetOpponentPlayer(this);
            }
        }

        public DungeonPlayer(DungeonPlayerModel model, bool pvp) {
            Model = model;

            CreateCharacters(pvp);
        }

        public void InitializeCombat(Transform origin) {
            // Each character is activated for its own initialization and then hidden again,
            // leaving only ActiveCharacter visible afterwards.
            foreach (DungeonCharacter character in Characters) {
                character.gameObject.SetActive(true);
                character.InitializeCombat(origin);
                character.gameObject.SetActive(false);
            }

            ActiveCharacter.gameObject.SetActive(true);
        }

        public void CreateSimulation(DungeonSimulator dungeonSimulator, Content content) {
            Simulator = new DungeonPlayerSimulator(dungeonSimulator.GetRandomSeed(), Model.Data, PersistentSingleton<PlayerManager>.Instance.LocalPlayer, content, Model.IsEnemy, dungeonSimulator.IsPvP);
            // LoadPotions reads Simulator.Potions, so it must follow the simulator's creation
            // above.
            LoadPotions();
            Simulator.CharacterTaggedEvent += OnCharacterTagged;
            dungeonSimulator.AddPlayerSimulator(Simulator);

            foreach (Proto.CharacterPartyMember memberData in Model.Data.party.members) {
                // A party member whose character id has no view is skipped rather than looked up.
                if (!characterMap.ContainsKey(memberData.character.id)) {
                    continue;
                }

                DungeonCharacter character = characterMap[memberData.character.id];

                character.CreateSimulation(Simulator, content, memberData);
            }

            // Only non-enemy players get a board. The board's BoardManager is used if present;
            // otherwise the board must carry a HeadlessBoardManager.
            if (!Model.IsEnemy) {
                Board = Singleton<Boards>.Instance.CreateBoard(false, this);
                BoardManager = Board.GetComponent<BoardManager>();

                if (BoardManager != null) {
                    Simulator.RegisterBoard(BoardManager.Simulator);
                    BoardManager.SetPlayer(this);
                }
                else {
                    // Without a BoardManager we are dealing with a headless board
                    HeadlessBoardManager hbManager = Board.GetComponent<HeadlessBoardManager>();

                    Simulator.RegisterBoard(hbManager.Simulator);
                    hbManager.SetPlayer(this);
                }
            }

            // Every player registers with turns under its Id, enemy players included.
            dungeonSimulator.Turns.RegisterLocalPlayer(Id);
        }

        public void Pause() {
            ActiveCharacter.Pause();
        }

        public void Resume() {
            ActiveCharacter.Resume();
        }

        public void Revive() {
            Simulator.Revive();

            if (RevivedEvent != null) {
                RevivedEvent(this);
            }
        }

        public void Remove() {
            Simulator.Dungeon.RemovePlayerSimulator(Simulator);
            Simulator.Dungeon.Turns.UnregisterLocalPlayer(Id);
            Singleton<Boards>.Instance.DestroyBoard(Board);
        }

        public void Destroy() {
            foreach (DungeonCharacter character in Characters) {
                character.ReturnToPool();
            }
        }

        void OnCharacterTagged(DungeonPlayerSimulator player, DungeonCharacterSimulator taggedIn, DungeonCharacterSimulator taggedOut) {
            // With one character there is nothing to swap, so no tag event is raised.
            if (Characters.Count <= 1) {
                return;
            }

            DungeonCharacter taggedInView = ActiveCharacter;
            // The view for the simulator's tagged-in character becomes active. Handlers receive
            // that view first and the previously active view second.
            DungeonCharacter taggedOutView = characterMap[taggedIn.Model.Data.Data.id];
            ActiveCharacter = taggedOutView;

            if (CharacterTaggedEvent != null) {
                CharacterTaggedEvent(this, taggedOutView, taggedInView);
            }
        }

        private void OnCharacterDead(DungeonCharacter character) {
            if (CharacterDeadEvent != null) {
                CharacterDeadEvent(this);
            }

            // Uses the simulator's own all-dead check, raised after the per-character death event.
            if (Simulator.AllCharactersDead && AllCharactersDeadEvent != null) {
                AllCharactersDeadEvent(this);
            }
        }

        void OnCharacterRevived(DungeonCharacter character) {
            if (CharacterRevivedEvent != null) {
                CharacterRevivedEvent(this);
            }
        }

        private void LoadPotions() {
            List<Task> tasks = new List<Task>();

            // Starts one skill load per potion state; when there are none, potionsLoaded is set at
            // once.
            foreach (PotionState state in Simulator.Potions.States.Values) {
                Task<SkillItemModel> task = AutoSingleton<Skills.SkillManager>.Instance.Load(state.Model);
                tasks.Add(task);
            }

            if (tasks.Count > 0) {
                // Set inside the load continuation, so Loaded can become true some time after
                // CreateSimulation returns.
                Task.WhenAll(tasks).ContinueWith((t) => potionsLoaded = true);
            }
            else {
                potionsLoaded = true;
            }
        }

        void CreateCharacters(bool pvp) {
            Characters = new List<DungeonCharacter>();

            foreach (Proto.CharacterPartyMember memberData in Model.Data.party.members) {
                Proto.Character characterData = memberData.character;
                // The prefab must already be loaded by DungeonPlayerModel, or this lookup throws.
                DungeonCharacter prefab = Model.GetCharacterPrefab(characterData.id);
                DungeonCharacter character = DungeonCharacter.Create(prefab, characterData, this, pvp);
                character.DeadEvent += OnCharacterDead;
                character.RevivedEvent += OnCharacterRevived;
                Characters.Add(character);
                // Dictionary.Add throws on a repeated id, so party members must have distinct
                // character ids.
                characterMap.Add(character.Model.Data.Data.id, character);
                character.gameObject.SetActive(false);
            }

            // ActiveCharacter is always null in the constructor, so the first party member starts
            // active; an empty party throws here.
            if (ActiveCharacter == null) {
                ActiveCharacter = Characters[0];
            }
        }
    }
}
