/*
 * Drives the dungeon HUD by turning game and input events into values on a DungeonContext, whose
 * observable holders a bound view reads. Awake and Start subscribe to dungeon manager, swipe,
 * touch, slider and UI controller events. Awake reads Context through ViewModel, so the view model
 * must assign itself first, as DungeonViewModel.Awake does. Each player change rebuilds a per-side
 * dictionary mapping every character to a display context. Tag, death and revive events then only
 * reassign or refilter those cached contexts. Input flows back the other way: taps and swipes in
 * the upper area queue tag commands, the back key pauses, and the slider flips auto-match on the
 * left board.
 */
using System.Collections.Generic;
using Dungeons;
using EZData;
using Proto;
using Service;
using Skills;
using Stories;
using UnityEngine;
using DungeonPlayer = Dungeons.DungeonPlayer;
using DungeonCharacter = Dungeons.DungeonCharacter;

namespace UI
{
    using Slot = Proto.Slot;
    using Color = UnityEngine.Color;
    using DungeonRoom = Dungeons.DungeonRoom;

    /// <summary>
    /// Keeps per-side caches of character contexts and the two debounce timestamps, and is the only
    /// writer of the dungeon values in DungeonContext.
    /// </summary>
    public class DungeonModel : UIModel
    {
        /// <summary>
        /// Seconds a new tag request must wait after the last one that passed the combat and pause
        /// checks; anything sooner is dropped.
        /// </summary>
        const float TagTimeThreshold = 0.25f;
        /// <summary>
        /// Seconds after a spell name is shown before another failed spell can replace it.
        /// </summary>
        const float SpellShowInterval = 1.75f;

        public GameObject Rewards;
        public GameObject PausedDialog;
        public GameObject ItemInfoDialog;

        public UISlider AutoSlider;

        /// <summary>
        /// Input cutoff compared with the y of each swipe or tap position; events below it never
        /// reach Tag.
        /// </summary>
        public float InputThreshold = 0.65f;

        public DungeonViewModel ViewModel { get; set; }
        /// <summary>
        /// Goes through ViewModel with no null check, so any use before ViewModel is assigned
        /// throws.
        /// </summary>
        protected DungeonContext Context { get { return ViewModel.Context; } }

        /// <summary>
        /// The back key may pause only while no story page and no story UI element is active.
        /// </summary>
        private bool CanPause { get { return !Singleton<StoryManager>.Instance.Pages.IsPageActive && !Singleton<StoryManager>.Instance.IsUIElementActive; } }

        /// <summary>
        /// Left player's character-to-context cache, rebuilt by CreateCharacterContexts. The tag
        /// handlers and UpdatePartyMembers index it directly, so it must hold every character of
        /// the current left player.
        /// </summary>
        private Dictionary<DungeonCharacter, DungeonCharacterContext> characterContextsLeft = new Dictionary<DungeonCharacter, DungeonCharacterContext>();
        /// <summary>
        /// Same cache for the right player, used by the right-side handlers.
        /// </summary>
        private Dictionary<DungeonCharacter, DungeonCharacterContext> characterContextsRight = new Dictionary<DungeonCharacter, DungeonCharacterContext>();

        /// <summary>
        /// Time.time of the last Tag call that got past the combat and pause checks; it drives the
        /// debounce.
        /// </summary>
        private float tagTime = 0.0f;
        /// <summary>
        /// Time.time of the last spell name actually shown; throttled attempts leave it unchanged.
        /// </summary>
        private float spellShowTime = 0.0f;

        /// <summary>
        /// Set in OnDungeonCreated and passed to the ally contexts that the player change handlers
        /// build, using whatever value it holds when they run.
        /// </summary>
        private bool isRanked = false;

        protected override void Awake()
        {
            base.Awake();

            DungeonManager.Instance.CreatedEvent += OnDungeonCreated;
            DungeonManager.Instance.LeftPlayerChangedEvent += OnLeftPlayerChanged;
            DungeonManager.Instance.RightPlayerChangedEvent += OnRightPlayerChanged;
            DungeonManager.Instance.DungeonCompleteEvent += OnDungeonComplete;
            DungeonManager.Instance.DungeonFailedEvent += OnDungeonFailed;

            SwipeInput.Instance.SwipeEvent += OnSwipe;
            TouchInput.Instance.TouchEvent += OnTouch;

            EventDelegate.Add(AutoSlider.onChange, OnAutoSliderChanged);

            // The rewards context is built here because OnDungeonCreated writes InventoryFull on
            // it and Update advances it.
            Context.Rewards = new RewardsContext(Rewards, true);
            Context.Rewards.RewardItemClickedEvent += OnRewardItemClicked;
        }

        protected override void Start()
        {
            base.Start();

            // After this, every UI state change re-shows the view and adds or removes the back
            // handler.
            UIController.Instance.StateChangedEvent += OnUIStateChanged;
            ViewModel.UpdateVisibility();
        }

        protected override void Update()
        {
            base.Update();

            // LeftPlayer is only dereferenced once the dungeon is loaded. The minimap is
            // recomputed every frame and is visible exactly while the left board is disabled.
            if (DungeonManager.Instance.Loaded)
            {
                var leftSimulator = DungeonManager.Instance.LeftPlayer.Simulator;
                Context.MinimapVisible = !leftSimulator.Board.Enabled;
            }

            if (Context.Rewards != null)
            {
                Context.Rewards.Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// Refuses to pause only when the dungeon has not started and service requests are still
        /// outstanding. For example, before start with one active request, nothing happens; after
        /// start it pauses whatever the request count. Time is paused before the dialog opens.
        /// </summary>
        public void Pause()
        {
            if (!DungeonManager.Instance.Started && ServiceManager.Instance.ActiveRequestCount > 0)
            {
                return;
            }

            TimeManager.Instance.Pause();

            PausedDialogModel.Show(PausedDialog, Context);
        }

        /// <summary>
        /// Guards run in order: combat, UI pause, debounce, then tag state. Suppose a request is
        /// accepted at t=10.0. A tap at t=10.2 fails the debounce (0.2 &lt; 0.25) and tagTime stays
        /// 10.0. A tap at t=10.3 passes and sets tagTime to 10.3.
        /// </summary>
        public void Tag()
        {
            if (!DungeonManager.Instance.InCombat)
            {
                return;
            }

            if (UIController.Instance.IsPaused)
            {
                return;
            }

            if (Time.time - tagTime < TagTimeThreshold)
            {
                return;
            }

            // The timestamp is stamped before the pending check, so a request rejected because a
            // tag is already in flight still restarts the debounce window.
            tagTime = Time.time;

            var leftSimulator = DungeonManager.Instance.LeftPlayer.Simulator;

            // Only one tag at a time: requests made while a tag is pending or in progress are
            // discarded.
            if (leftSimulator.TagPending || leftSimulator.IsTagging)
            {
                return;
            }

            // The tag is not applied directly. It is queued on the shared simulator's turns as a
            // command sent under the left player's id.
            var command = new TagCommand();
            var sender = DungeonManager.Instance.LeftPlayer.Simulator.PlayerId;

            DungeonManager.Instance.Simulator.Turns.AddCommand(sender, command);
        }

        /// <summary>
        /// Flips auto mode on the left player's swipe matcher, then republishes availability and
        /// state to the context. The slider value itself is not written here.
        /// </summary>
        public void ToggleAuto()
        {
            var swipeMatcher = DungeonManager.Instance.LeftPlayer.BoardManager.SwipeMatcher;
            swipeMatcher.AutoMode = !swipeMatcher.AutoMode;

            UpdateAutoMatchBindings();
        }

        /// <summary>
        /// Any arena type other than None counts as PvP, and only Ranked gets the league title.
        /// isRanked is stored for the ally contexts built later.
        /// </summary>
        void OnDungeonCreated()
        {
            var dungeon = DungeonManager.Instance.Dungeon;
            var location = DungeonManager.Instance.Location;

            isRanked = (location.arenaType == MapLocation.ArenaType.Ranked);
            
            Context.Name = Localization.Get(location.name);
            Context.AffinitySprite = Sprites.GetAffinitySprite(location.affinity);
            Context.IsPvP = location.arenaType != MapLocation.ArenaType.None;
            Context.VersusTitle = isRanked ? Localization.Get("VersusLeagueMatch") : Localization.Get("VersusCasualMatch");

            // A minimap is created only outside PvP. OnDungeonAdvance dereferences it, so it
            // relies on the dungeon advancing only in that case.
            if (!Context.IsPvP)
            {
                Context.Minimap = new MinimapContext(dungeon.Model);
            }
            
            dungeon.AdvanceEvent += OnDungeonAdvance;

            // Copies the local player's inventory-full flag into the rewards context at creation;
            // it is not refreshed here afterwards.
            Context.Rewards.InventoryFull = PlayerManager.Instance.LocalPlayer.InventoryFull;
        }

        void OnDungeonAdvance(DungeonRoom room)
        {
            // Moves the minimap to the entered room's model.
            Context.Minimap.MoveTo(room.Model);
        }

        void OnDungeonComplete(PlayerDungeonResult result)
        {
            // The result is not read; only the UI state switches.
            UIController.Instance.SetState(UIState.Victory);
        }

        void OnDungeonFailed(PlayerDungeonResult result)
        {
            UIController.Instance.SetState(UIState.Defeat);
        }

        /// <summary>
        /// Subscribed only for the left player, so a revive refreshes the left party list alone.
        /// </summary>
        void OnPlayerRevived(DungeonPlayer player)
        {
            UpdatePartyMembers(player, Context.PartyMembersLeft, characterContextsLeft);
        }

        /// <summary>
        /// Direction is ignored, so any swipe at or above the cutoff requests a tag. With the
        /// default 0.65, y=0.5 is ignored and y=0.8 calls Tag.
        /// </summary>
        void OnSwipe(SwipeDirection direction, Vector2 position)
        {
            if (position.y < InputThreshold)
            {
                return;
            }

            Tag();
        }

        /// <summary>
        /// Only taps at or above the cutoff request a tag; other touch actions are ignored.
        /// </summary>
        void OnTouch(TouchAction touch, Vector2 position)
        {
            if (position.y < InputThreshold)
            {
                return;
            }

            if (touch != TouchAction.Tap)
            {
                return;
            }

            Tag();
        }

        /// <summary>
        /// Moves event subscriptions from the previous left player to the new one, then rebuilds
        /// all left-side bindings. The null checks guard only the subscription blocks; the code
        /// after them dereferences currentPlayer.
        /// </summary>
        void OnLeftPlayerChanged(DungeonPlayer previousPlayer, DungeonPlayer currentPlayer)
        {
            if (previousPlayer != null)
            {
                previousPlayer.CharacterTaggedEvent -= OnLeftCharacterTagged;
                previousPlayer.Simulator.TagPendingChangedEvent -= OnLeftPlayerTagPendingChanged;

                previousPlayer.RevivedEvent -= OnPlayerRevived;
                previousPlayer.CharacterDeadEvent -= OnLeftCharacterDead;
                previousPlayer.CharacterRevivedEvent -= OnLeftCharacterRevived;
            }

            if (currentPlayer != null)
            {
                currentPlayer.CharacterTaggedEvent += OnLeftCharacterTagged;
                currentPlayer.Simulator.TagPendingChangedEvent += OnLeftPlayerTagPendingChanged;

                currentPlayer.RevivedEvent += OnPlayerRevived;
                currentPlayer.CharacterDeadEvent += OnLeftCharacterDead;
                currentPlayer.CharacterRevivedEvent += OnLeftCharacterRevived;
            }

            // Must run before the lookups and UpdatePartyMembers below, which read the rebuilt
            // dictionary; old contexts are cleaned up inside.
            CreateCharacterContexts(currentPlayer, characterContextsLeft);

            Context.ActiveCharacterLeft = GetCharacterContextLeft(currentPlayer.ActiveCharacter);
            Context.InactiveCharacterLeft = GetCharacterContextLeft(currentPlayer.InactiveCharacter);

            // First and Second copy the sides at the moment of the change. The tag handler updates
            // only Active and Inactive, so these keep the starting order.
            Context.FirstCharacterLeft = Context.ActiveCharacterLeft;
            Context.SecondCharacterLeft = Context.InactiveCharacterLeft;
            // False when the player has no inactive character or it is missing from the cache,
            // since the lookup then returns null.
            Context.HasSecondCharacterLeft = Context.SecondCharacterLeft != null;

            // Hooks the failure event on every skill container of both characters, so a failed
            // spell from either one shows its name.
            ListenForSpellUseFailed(currentPlayer.ActiveCharacter);
            ListenForSpellUseFailed(currentPlayer.InactiveCharacter);

            // Player1 is built from the local player's ally data, using isRanked as it stands at
            // this point.
            if (PlayerManager.Instance.LocalPlayer != null)
            {
                Context.Player1 = new AllyContext(PlayerManager.Instance.LocalPlayer.ToAlly(), isRanked);
                Context.Player1.OnShow();
            }

            UpdatePartyMembers(currentPlayer, Context.PartyMembersLeft, characterContextsLeft);

            // Potions and auto-match state come from the new left player's simulator and board.
            PopulatePotions(currentPlayer);
            UpdateAutoMatchBindings();
        }

        /// <summary>
        /// Mirrors the left handler, except that RevivedEvent is not hooked and the inactive
        /// character is exposed only in PvP.
        /// </summary>
        void OnRightPlayerChanged(DungeonPlayer previousPlayer, DungeonPlayer currentPlayer)
        {
            if (previousPlayer != null)
            {
                previousPlayer.CharacterTaggedEvent -= OnRightCharacterTagged;
                previousPlayer.Simulator.TagPendingChangedEvent -= OnRightPlayerTagPendingChanged;

                previousPlayer.CharacterDeadEvent -= OnRightCharacterDead;
                previousPlayer.CharacterRevivedEvent -= OnRightCharacterRevived;
            }

            if (currentPlayer != null)
            {
                currentPlayer.CharacterTaggedEvent += OnRightCharacterTagged;
                currentPlayer.Simulator.TagPendingChangedEvent += OnRightPlayerTagPendingChanged;

                currentPlayer.CharacterDeadEvent += OnRightCharacterDead;
                currentPlayer.CharacterRevivedEvent += OnRightCharacterRevived;
            }

            CreateCharacterContexts(currentPlayer, characterContextsRight);

            Context.ActiveCharacterRight = GetCharacterContextRight(currentPlayer.ActiveCharacter);

            // Outside PvP, InactiveCharacterRight and HasSecondCharacterRight are not written and
            // keep their previous values.
            if (DungeonManager.Instance.Simulator.IsPvP)
            {
                Context.InactiveCharacterRight = GetCharacterContextRight(currentPlayer.InactiveCharacter);
                Context.HasSecondCharacterRight = Context.InactiveCharacterRight != null;
            }

            // Player2 is replaced only when the player's data carries an ally; otherwise the
            // previous value remains.
            if (currentPlayer.Model.Data.ally != null)
            {
                Context.Player2 = new AllyContext(currentPlayer.Model.Data.ally, isRanked);
                Context.Player2.OnShow();
            }
            
            UpdatePartyMembers(currentPlayer, Context.PartyMembersRight, characterContextsRight);
        }

        void OnLeftPlayerTagPendingChanged(DungeonPlayerSimulator player)
        {
            // Mirrors the simulator's pending-tag flag so the view can reflect a queued tag.
            Context.TagPendingLeft = player.TagPending;
        }

        void OnRightPlayerTagPendingChanged(DungeonPlayerSimulator player)
        {
            Context.TagPendingRight = player.TagPending;
        }

        /// <summary>
        /// Uses the dictionary indexer, which throws if either character is missing. The cache must
        /// therefore have been built for this player by OnLeftPlayerChanged. The party list is
        /// refreshed so the newly active character leaves it.
        /// </summary>
        void OnLeftCharacterTagged(DungeonPlayer player, DungeonCharacter taggedIn, DungeonCharacter taggedOut)
        {
            Context.ActiveCharacterLeft = characterContextsLeft[taggedIn];
            Context.InactiveCharacterLeft = characterContextsLeft[taggedOut];

            UpdatePartyMembers(player, Context.PartyMembersLeft, characterContextsLeft);
        }

        void OnRightCharacterTagged(DungeonPlayer player, DungeonCharacter taggedIn, DungeonCharacter taggedOut)
        {
            Context.ActiveCharacterRight = characterContextsRight[taggedIn];

            // Outside PvP the right inactive slot is left unchanged on a tag.
            if (DungeonManager.Instance.Simulator.IsPvP)
            {
                Context.InactiveCharacterRight = characterContextsRight[taggedOut];
            }

            UpdatePartyMembers(player, Context.PartyMembersRight, characterContextsRight);
        }

        /// <summary>
        /// Runs on every UI state change. The view is shown first, and the back handler is
        /// registered with argument 0 while this view is current and removed otherwise.
        /// </summary>
        void OnUIStateChanged(UIController controller)
        {
            ViewModel.Show();

            if (ViewModel.IsCurrent)
            {
                UIController.Instance.AddBackHandler(OnCustomBack, 0);
            }
            else
            {
                UIController.Instance.RemoveBackHandler(OnCustomBack);
            }
        }

        /// <summary>
        /// Returning false leaves the back key unhandled when pausing is blocked; true marks it
        /// handled after pausing.
        /// </summary>
        bool OnCustomBack(UIController controller)
        {
            if (!CanPause)
            {
                return false;
            }

            Pause();
            return true;
        }

        void OnAutoSliderChanged()
        {
            var swipeMatcher = DungeonManager.Instance.LeftPlayer.BoardManager.SwipeMatcher;
            // Any value above zero turns auto on: 0.0 is off, while 0.5 or 1.0 is on.
            swipeMatcher.AutoMode = AutoSlider.value > 0.0f;

            UpdateAutoMatchBindings();
        }

        void OnRewardItemClicked(ItemContext itemContext)
        {
            // Dungeon advance stays paused while the item dialog is open. Both callbacks given to
            // the dialog resume it, so whichever one the dialog invokes lets the dungeon continue.
            DungeonManager.Instance.PauseAdvance();

            ItemInfoDialogModel.Show(ItemInfoDialog, itemContext, true,
                                     (Service.Item item) => { DungeonManager.Instance.ResumeAdvance(); },
                                     (Service.Item item) => { DungeonManager.Instance.ResumeAdvance(); });
        }

        void OnSpellUseFailed(SkillContainer container)
        {
            // Failed spell uses only show the name, subject to the throttle in ShowSpellName.
            ShowSpellName(container);
        }

        void OnLeftCharacterDead(DungeonPlayer player)
        {
            UpdatePartyMembers(player, Context.PartyMembersLeft, characterContextsLeft);
        }

        void OnRightCharacterDead(DungeonPlayer player)
        {
            UpdatePartyMembers(player, Context.PartyMembersRight, characterContextsRight);
        }

        void OnLeftCharacterRevived(DungeonPlayer player)
        {
            UpdatePartyMembers(player, Context.PartyMembersLeft, characterContextsLeft);
        }

        void OnRightCharacterRevived(DungeonPlayer player)
        {
            UpdatePartyMembers(player, Context.PartyMembersRight, characterContextsRight);
        }

        /// <summary>
        /// Throttled by spellShowTime. If a name was shown at t=5.0, a failure at 6.0 is ignored
        /// (1.0 &lt; 1.75). One at 6.8 is shown and moves spellShowTime to 6.8.
        /// </summary>
        void ShowSpellName(SkillContainer container)
        {
            if ((Time.time - spellShowTime) < SpellShowInterval)
            {
                return;
            }

            Context.SpellName = Localization.Get(container.Name);
            // The banner colour comes from the element of the container's skill model.
            Context.SpellColor = Colors.GetAffinityColor(container.Skill.Model.Element);

            // force reset (for repeat spell usage)
            Context.ShowSpellName = false;
            Context.ShowSpellName = true;

            spellShowTime = Time.time;
        }
        
        /// <summary>
        /// The list is cleared first, so repeated player changes never stack entries. It is then
        /// filled in a fixed order: medium, large, mega.
        /// </summary>
        void PopulatePotions(DungeonPlayer player)
        {
            Context.Potions.Clear();
            Context.Potions.Add(GetPotionContext(player, Slot.Type.EQUIP_MED_POTION));
            Context.Potions.Add(GetPotionContext(player, Slot.Type.EQUIP_LRG_POTION));
            Context.Potions.Add(GetPotionContext(player, Slot.Type.EQUIP_MEGA_POTION));
        }

        /// <summary>
        /// Returns an empty PotionContext when the simulator has no state for the slot, so the
        /// potion list always holds three entries.
        /// </summary>
        PotionContext GetPotionContext(DungeonPlayer player, Slot.Type slot)
        {
            var state = player.Simulator.Potions.GetPotionState(slot);
            
            if (state == null)
            {
                return new PotionContext();
            }

            return new PotionContext(state);
        }

        /// <summary>
        /// Calls CleanUp on every old context before dropping it, then adds one new context per
        /// character. Dictionary.Add throws if the same character appears twice in
        /// player.Characters.
        /// </summary>
        void CreateCharacterContexts(DungeonPlayer player, Dictionary<DungeonCharacter, DungeonCharacterContext> characterContexts)
        {
            foreach (var context in characterContexts.Values)
            {
                context.CleanUp();
            }

            characterContexts.Clear();

            foreach (var character in player.Characters)
            {
                characterContexts.Add(character, new DungeonCharacterContext(character));
            }
        }

        DungeonCharacterContext GetCharacterContextLeft(DungeonCharacter character)
        {
            return GetCharacterContext(character, characterContextsLeft);
        }

        DungeonCharacterContext GetCharacterContextRight(DungeonCharacter character)
        {
            return GetCharacterContext(character, characterContextsRight);
        }

        /// <summary>
        /// Returns null for a null character or one not in the cache, which lets callers derive the
        /// HasSecond flags from a null check.
        /// </summary>
        DungeonCharacterContext GetCharacterContext(DungeonCharacter character, Dictionary<DungeonCharacter, DungeonCharacterContext> characterContexts)
        {
            if (character == null)
            {
                return null;
            }

            if (!characterContexts.ContainsKey(character))
            {
                return null;
            }

            return characterContexts[character];
        }

        /// <summary>
        /// Rebuilds the list from scratch in player.Characters order, leaving out the active
        /// character and dead ones. For characters A (active), B (dead) and C, the list becomes
        /// [C]. Indexing throws if a listed character is not cached.
        /// </summary>
        void UpdatePartyMembers(DungeonPlayer player, Collection<DungeonCharacterContext> partyMembers, Dictionary<DungeonCharacter, DungeonCharacterContext> characterContexts)
        {
            partyMembers.Clear();

            foreach (var character in player.Characters)
            {
                if (character == player.ActiveCharacter)
                {
                    continue;
                }

                if (character.Simulator.IsDead)
                {
                    continue;
                }

                partyMembers.Add(characterContexts[character]);
            }
        }

        void ListenForSpellUseFailed(DungeonCharacter character)
        {
            // A player may lack an inactive character, so null is skipped.
            if (character == null)
            {
                return;
            }

            var containers = character.Skills.Containers;

            foreach (var container in containers)
            {
                container.UseFailedEvent += OnSpellUseFailed;
            }
        }

        /// <summary>
        /// Reads the left player's swipe matcher. It writes through ViewModel.Context, the same
        /// object Context returns, publishing auto mode as 1 for on and 0 for off.
        /// </summary>
        void UpdateAutoMatchBindings()
        {
            var swipeMatcher = DungeonManager.Instance.LeftPlayer.BoardManager.SwipeMatcher;

            ViewModel.Context.AutoMatchAvailable = swipeMatcher.AutoModeAvailable;
            ViewModel.Context.AutoMatchState = swipeMatcher.AutoMode ? 1 : 0;
        }
    }

    /// <summary>
    /// Binding surface for the dungeon view. Each value lives in a readonly Property, Collection or
    /// VariableContext holder, and plain properties read and write through those holders. The three
    /// command methods forward to the owning model.
    /// </summary>
    public class DungeonContext : UIRootContext
    {
        /// <summary>
        /// The model that receives Pause, Tag and ToggleAuto; DungeonViewModel passes its Model
        /// reference when it creates this context.
        /// </summary>
        DungeonModel model;

        /// <summary>
        /// VariableContext holders carry nested contexts such as characters, minimap, rewards and
        /// allies. They are public fields so the view can bind into them, and all start as null.
        /// </summary>
        public readonly VariableContext<DungeonCharacterContext> ActiveCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        public readonly VariableContext<DungeonCharacterContext> InactiveCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        public readonly VariableContext<DungeonCharacterContext> FirstCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        public readonly VariableContext<DungeonCharacterContext> SecondCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        private readonly Property<bool> _privateHasSecondCharacterLeftProperty = new Property<bool>();
        /// <summary>
        /// Party and potion collections are never replaced; the model clears and refills the same
        /// instances.
        /// </summary>
        private readonly Collection<DungeonCharacterContext> _privatePartyMembersLeft = new Collection<DungeonCharacterContext>(false);
        public readonly VariableContext<DungeonCharacterContext> ActiveCharacterRightEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        public readonly VariableContext<DungeonCharacterContext> InactiveCharacterRightEzVariableContext = new VariableContext<DungeonCharacterContext>(null);
        private readonly Property<bool> _privateHasSecondCharacterRightProperty = new Property<bool>();
        private readonly Collection<DungeonCharacterContext> _privatePartyMembersRight = new Collection<DungeonCharacterContext>(false);
        private readonly Property<bool> _privateTagPendingLeftProperty = new Property<bool>();
        private readonly Property<bool> _privateTagPendingRightProperty = new Property<bool>();
        public readonly VariableContext<MinimapContext> MinimapEzVariableContext = new VariableContext<MinimapContext>(null);
        private readonly Property<bool> _privateMinimapVisibleProperty = new Property<bool>();
        private readonly Property<string> _privateNameProperty = new Property<string>();
        private readonly Property<string> _privateAffinitySpriteProperty = new Property<string>();
        private readonly Collection<PotionContext> _privatePotions = new Collection<PotionContext>(false);
        public readonly VariableContext<RewardsContext> RewardsEzVariableContext = new VariableContext<RewardsContext>(null);
        private readonly Property<bool> _privateShowSpellNameProperty = new Property<bool>();
        private readonly Property<string> _privateSpellNameProperty = new Property<string>();
        private readonly Property<Color> _privateSpellColorProperty = new Property<Color>();
        private readonly Property<bool> _privateAutoMatchAvailableProperty = new Property<bool>();
        private readonly Property<int> _privateAutoMatchStateProperty = new Property<int>();
        private readonly Property<bool> _privateIsPvPProperty = new Property<bool>();
        public readonly VariableContext<AllyContext> Player1EzVariableContext = new VariableContext<AllyContext>(null);
        public readonly VariableContext<AllyContext> Player2EzVariableContext = new VariableContext<AllyContext>(null);
        private readonly Property<string> _privateVersusTitleProperty = new Property<string>();

        public DungeonContext(DungeonModel model)
        {
            this.model = model;
        }

        public DungeonCharacterContext ActiveCharacterLeft
        {
            get { return ActiveCharacterLeftEzVariableContext.Value; }
            set { ActiveCharacterLeftEzVariableContext.Value = value; }
        }

        public DungeonCharacterContext InactiveCharacterLeft
        {
            get { return InactiveCharacterLeftEzVariableContext.Value; }
            set { InactiveCharacterLeftEzVariableContext.Value = value; }
        }

        public DungeonCharacterContext FirstCharacterLeft
        {
            get { return FirstCharacterLeftEzVariableContext.Value; }
            set { FirstCharacterLeftEzVariableContext.Value = value; }
        }

        public DungeonCharacterContext SecondCharacterLeft
        {
            get { return SecondCharacterLeftEzVariableContext.Value; }
            set { SecondCharacterLeftEzVariableContext.Value = value; }
        }

        /// <summary>
        /// Property holders are exposed so bindings can attach, and the matching bool property
        /// reads and writes through them.
        /// </summary>
        public Property<bool> HasSecondCharacterLeftProperty { get { return _privateHasSecondCharacterLeftProperty; } }

        public bool HasSecondCharacterLeft
        {
            get { return HasSecondCharacterLeftProperty.GetValue(); }
            set { HasSecondCharacterLeftProperty.SetValue(value); }
        }

        /// <summary>
        /// PartyMembersLeft always returns the same instance, which UpdatePartyMembers clears and
        /// refills.
        /// </summary>
        public Collection<DungeonCharacterContext> PartyMembersLeft { get { return _privatePartyMembersLeft; } }

        public DungeonCharacterContext ActiveCharacterRight
        {
            get { return ActiveCharacterRightEzVariableContext.Value; }
            set { ActiveCharacterRightEzVariableContext.Value = value; }
        }

        public DungeonCharacterContext InactiveCharacterRight
        {
            get { return InactiveCharacterRightEzVariableContext.Value; }
            set { InactiveCharacterRightEzVariableContext.Value = value; }
        }

        public Property<bool> HasSecondCharacterRightProperty { get { return _privateHasSecondCharacterRightProperty; } }

        public bool HasSecondCharacterRight
        {
            get { return HasSecondCharacterRightProperty.GetValue(); }
            set { HasSecondCharacterRightProperty.SetValue(value); }
        }

        public Collection<DungeonCharacterContext> PartyMembersRight { get { return _privatePartyMembersRight; } }

        public Property<bool> TagPendingLeftProperty { get { return _privateTagPendingLeftProperty; } }

        public bool TagPendingLeft
        {
            get { return TagPendingLeftProperty.GetValue(); }
            set { TagPendingLeftProperty.SetValue(value); }
        }

        public Property<bool> TagPendingRightProperty { get { return _privateTagPendingRightProperty; } }

        public bool TagPendingRight
        {
            get { return TagPendingRightProperty.GetValue(); }
            set { TagPendingRightProperty.SetValue(value); }
        }

        public MinimapContext Minimap
        {
            get { return MinimapEzVariableContext.Value; }
            set { MinimapEzVariableContext.Value = value; }
        }

        public Property<bool> MinimapVisibleProperty { get { return _privateMinimapVisibleProperty; } }

        public bool MinimapVisible
        {
            get { return MinimapVisibleProperty.GetValue(); }
            set { MinimapVisibleProperty.SetValue(value); }
        }

        public Property<string> NameProperty { get { return _privateNameProperty; } }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<string> AffinitySpriteProperty { get { return _privateAffinitySpriteProperty; } }

        public string AffinitySprite
        {
            get { return AffinitySpriteProperty.GetValue(); }
            set { AffinitySpriteProperty.SetValue(value); }
        }

        public Collection<PotionContext> Potions { get { return _privatePotions; } }

        public RewardsContext Rewards
        {
            get { return RewardsEzVariableContext.Value; }
            set { RewardsEzVariableContext.Value = value; }
        }

        public Property<bool> ShowSpellNameProperty { get { return _privateShowSpellNameProperty; } }

        public bool ShowSpellName
        {
            get { return ShowSpellNameProperty.GetValue(); }
            set { ShowSpellNameProperty.SetValue(value); }
        }

        public Property<string> SpellNameProperty { get { return _privateSpellNameProperty; } }

        public string SpellName
        {
            get { return SpellNameProperty.GetValue(); }
            set { SpellNameProperty.SetValue(value); }
        }

        public Property<Color> SpellColorProperty { get { return _privateSpellColorProperty; } }

        public Color SpellColor
        {
            get { return SpellColorProperty.GetValue(); }
            set { SpellColorProperty.SetValue(value); }
        }

        public Property<bool> AutoMatchAvailableProperty { get { return _privateAutoMatchAvailableProperty; } }

        public bool AutoMatchAvailable
        {
            get { return AutoMatchAvailableProperty.GetValue(); }
            set { AutoMatchAvailableProperty.SetValue(value); }
        }

        /// <summary>
        /// Holds 1 while auto-match is on and 0 while it is off, as written by
        /// UpdateAutoMatchBindings.
        /// </summary>
        public Property<int> AutoMatchStateProperty { get { return _privateAutoMatchStateProperty; } }

        public int AutoMatchState
        {
            get { return AutoMatchStateProperty.GetValue(); }
            set { AutoMatchStateProperty.SetValue(value); }
        }

        public Property<bool> IsPvPProperty { get { return _privateIsPvPProperty; } }

        public bool IsPvP
        {
            get { return IsPvPProperty.GetValue(); }
            set { IsPvPProperty.SetValue(value); }
        }

        public AllyContext Player1
        {
            get { return Player1EzVariableContext.Value; }
            set { Player1EzVariableContext.Value = value; }
        }

        public AllyContext Player2
        {
            get { return Player2EzVariableContext.Value; }
            set { Player2EzVariableContext.Value = value; }
        }

        public Property<string> VersusTitleProperty { get { return _privateVersusTitleProperty; } }

        public string VersusTitle
        {
            get { return VersusTitleProperty.GetValue(); }
            set { VersusTitleProperty.SetValue(value); }
        }

        /// <summary>
        /// Pause, Tag and ToggleAuto let the bound view trigger model commands; each delegates
        /// straight to the model given in the constructor.
        /// </summary>
        public void Pause()
        {
            model.Pause();
        }

        public void Tag()
        {
            model.Tag();
        }

        public void ToggleAuto()
        {
            model.ToggleAuto();
        }
    }
}
