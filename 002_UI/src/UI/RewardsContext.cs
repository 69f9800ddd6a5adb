/*
 * Shows the rewards earned for a completed dungeon room. The rewards appear step by step from an
 * Update call that the owner makes with a frame delta, and the state reaches the instantiated
 * prefab through EZData properties bound to it. Currency waits in private fields and moves to the
 * bound Gold and Gems on the same timer that reveals items. Items move one at a time through a
 * queue into a three-slot Items list, and a hidden copy of each waits in AllItems until the queue
 * empties and the scroll view opens. XP gains are split into one phase per level spanned and
 * played at fixed intervals, and Update does nothing while Active is false, which entering combat
 * sets.
 */
namespace UI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Assets;
	using Dungeons;
	using Foundation;
	using Proto;
	using Service;
	using UI;
	using UnityEngine;
	using Item = Service.Item;

	public class RewardsContext : UIRootContext
	{
		/// <summary>
		/// Raised by OnItemClicked with the ItemContext clicked in either Items or AllItems.
		/// </summary>
		public delegate void RewardItemEvent(ItemContext itemContext);

		// Constants
		private const float BannerDelay = 0.4f;
		/// <summary>
		/// Default for itemDelay: the seconds from the latest currency or item reward being added
		/// until the item timer fires.
		/// </summary>
		private const float ItemDelay = 0.8f;
		/// <summary>
		/// Seconds between successive items moving from itemQueue into Items.
		/// </summary>
		private const float ItemInterval = 0.5f;
		/// <summary>
		/// Default for xpDelay, which AddXp assigns to nextXpTime.
		/// </summary>
		private const float XpDelay = 2f;
		/// <summary>
		/// Seconds between successive XP phases.
		/// </summary>
		private const float XpInterval = 1f;
		/// <summary>
		/// Used with RewardGridColumns by ShowScrollView to scroll the grid so its last columns are
		/// in view.
		/// </summary>
		private const float RewardGridCellWidth = 190f;
		private const float RewardGridColumns = 3f;
		
		/// <summary>
		/// Plain delegate field, so it is null until a handler is added, and OnItemClicked checks
		/// for that.
		/// </summary>
		public RewardItemEvent RewardItemClickedEvent;

		/// <summary>
		/// One segment of the XP bar animation: progress values are fractions of a level in 0..1,
		/// and the XP numbers are only applied by the last phase in the queue.
		/// </summary>
		private struct XpPhase
		{
			public float OldProgress;
			public float NewProgress;
			public int OldXp;
			public int NewXp;
			
			public XpPhase(float oldProgress, float newProgress, int oldXp, int newXp)
			{
				this.OldProgress = oldProgress;
				this.NewProgress = newProgress;
				this.OldXp = oldXp;
				this.NewXp = newXp;
			}
		}

		/// <summary>
		/// Seconds accumulated by Update while Active; nextItemTime and nextXpTime are compared
		/// against it.
		/// </summary>
		private float time;
		private float nextItemTime;
		private float nextXpTime;
		/// <summary>
		/// Pending gold, not yet shown; ProcessCurrency adds it to Gold and zeroes it.
		/// </summary>
		private int gold;
		private int gems;
		/// <summary>
		/// Set by ForfeitRewards; it stops ShowScrollView from revealing AllItems.
		/// </summary>
		private bool forfeited;
		/// <summary>
		/// Found among the instantiated panel's children in the constructor.
		/// </summary>
		private readonly UIScrollView scrollView;
		private readonly PrefabBinding packBinding;

		/// <summary>
		/// Items waiting to be moved into Items, one per ItemInterval.
		/// </summary>
		readonly Queue<ItemContext> itemQueue = new Queue<ItemContext>();
		/// <summary>
		/// XP phases built by AddXp and played in order by ProcessXpQueue.
		/// </summary>
		readonly Queue<XpPhase> xpQueue = new Queue<XpPhase>();

		/// <summary>
		/// Overridable by SetXPDelay and SetItemDelay; the change only affects later AddXp calls
		/// and later reward additions.
		/// </summary>
		float xpDelay = XpDelay;
		float itemDelay = ItemDelay;
		
		// Boolean properties

		private readonly EZData.Property<bool> _privateActiveProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateGoldChangedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateGemsChangedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowAllItemsProperty = new EZData.Property<bool>(false);
		private readonly EZData.Property<bool> _privateLevelUpProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowDimmerProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowLootingProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateLootPackLoadedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowRewardsProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowXpProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateShowCurrencyProperty = new EZData.Property<bool>(true);
		private readonly EZData.Property<bool> _privateInventoryFullProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateMaxLevelProperty = new EZData.Property<bool>();
		
		public EZData.Property<bool> ActiveProperty { get { return _privateActiveProperty; } }
		public bool Active { get { return ActiveProperty.GetValue(); } set { ActiveProperty.SetValue(value); } }
		
		public EZData.Property<bool> GoldChangedProperty { get { return _privateGoldChangedProperty; } }
		public bool GoldChanged { get { return GoldChangedProperty.GetValue(); } set { GoldChangedProperty.SetValue(value); } }

		public EZData.Property<bool> GemsChangedProperty { get { return _privateGemsChangedProperty; } }
		public bool GemsChanged { get { return GemsChangedProperty.GetValue(); } set { GemsChangedProperty.SetValue(value); } }

		public EZData.Property<bool> ShowAllItemsProperty { get { return _privateShowAllItemsProperty; } }
		public bool ShowAllItems { get { return ShowAllItemsProperty.GetValue(); } set { ShowAllItemsProperty.SetValue(value); } }

		public EZData.Property<bool> LevelUpProperty { get { return _privateLevelUpProperty; } }
		public bool LevelUp { get { return LevelUpProperty.GetValue(); } set { LevelUpProperty.SetValue(value); } }

		public EZData.Property<bool> ShowDimmerProperty { get { return _privateShowDimmerProperty; } }
		public bool ShowDimmer { get { return ShowDimmerProperty.GetValue(); } set { ShowDimmerProperty.SetValue(value); } }

		public EZData.Property<bool> ShowLootingProperty { get { return _privateShowLootingProperty; } }
		public bool ShowLooting { get { return ShowLootingProperty.GetValue(); } set { ShowLootingProperty.SetValue(value); } }

		public EZData.Property<bool> LootPackLoadedProperty { get { return _privateLootPackLoadedProperty; } }
		public bool LootPackLoaded { get { return LootPackLoadedProperty.GetValue(); } set { LootPackLoadedProperty.SetValue(value); } }

		public EZData.Property<bool> ShowRewardsProperty { get { return _privateShowRewardsProperty; } }
		public bool ShowRewards { get { return ShowRewardsProperty.GetValue(); } set { ShowRewardsProperty.SetValue(value); } }

		public EZData.Property<bool> ShowXpProperty { get { return _privateShowXpProperty; } }
		public bool ShowXp { get { return ShowXpProperty.GetValue(); } set { ShowXpProperty.SetValue(value); } }

		public EZData.Property<bool> ShowCurrencyProperty { get { return _privateShowCurrencyProperty; } }
		public bool ShowCurrency { get { return ShowCurrencyProperty.GetValue(); } set { ShowCurrencyProperty.SetValue(value); } }

		public EZData.Property<bool> InventoryFullProperty { get { return _privateInventoryFullProperty; } }
		public bool InventoryFull { get { return InventoryFullProperty.GetValue(); } set { InventoryFullProperty.SetValue(value); } }

		public EZData.Property<bool> MaxLevelProperty { get { return _privateMaxLevelProperty; } }
		public bool MaxLevel { get { return MaxLevelProperty.GetValue(); } set { MaxLevelProperty.SetValue(value); } }
		
		// Int properties
		
		private readonly EZData.Property<int> _privateGoldProperty = new EZData.Property<int>();
		/// <summary>
		/// Each Tweened value is set to the start of a change just before its plain counterpart
		/// moves from start to end, as ProcessXpQueue does for XP.
		/// </summary>
		private readonly EZData.Property<int> _privateGoldTweenedProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateGemsProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateGemsTweenedProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateXpAmountProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateXpAmountTweenedProperty = new EZData.Property<int>();

		public EZData.Property<int> GoldProperty { get { return _privateGoldProperty; } }
		public int Gold { get { return GoldProperty.GetValue(); } set { GoldProperty.SetValue(value); } }

		public EZData.Property<int> GoldTweenedProperty { get { return _privateGoldTweenedProperty; } }
		public int GoldTweened { get { return GoldTweenedProperty.GetValue(); } set { GoldTweenedProperty.SetValue(value); } }

		public EZData.Property<int> GemsProperty { get { return _privateGemsProperty; } }
		public int Gems { get { return GemsProperty.GetValue(); } set { GemsProperty.SetValue(value); } }

		public EZData.Property<int> GemsTweenedProperty { get { return _privateGemsTweenedProperty; } }
		public int GemsTweened { get { return GemsTweenedProperty.GetValue(); } set { GemsTweenedProperty.SetValue(value); } }

		public EZData.Property<int> XpAmountProperty { get { return _privateXpAmountProperty; } }
		public int XpAmount { get { return XpAmountProperty.GetValue(); } set { XpAmountProperty.SetValue(value); } }

		public EZData.Property<int> XpAmountTweenedProperty { get { return _privateXpAmountTweenedProperty; } }
		public int XpAmountTweened { get { return XpAmountTweenedProperty.GetValue(); } set { XpAmountTweenedProperty.SetValue(value); } }

		// Collection properties
		
		private readonly EZData.Collection<ItemContext> _privateItems = new EZData.Collection<ItemContext>(false);
		private readonly EZData.Collection<ItemContext> _privateAllItems = new EZData.Collection<ItemContext>(false);

		public EZData.Collection<ItemContext> Items { get { return _privateItems; } }
		public EZData.Collection<ItemContext> AllItems { get { return _privateAllItems; } }

		// Float properties
		
		private readonly EZData.Property<float> _privateXpProgressProperty = new EZData.Property<float>();
		private readonly EZData.Property<float> _privateXpProgressTweenedProperty = new EZData.Property<float>();

		public EZData.Property<float> XpProgressProperty { get { return _privateXpProgressProperty; } }
		public float XpProgress { get { return XpProgressProperty.GetValue(); } set { XpProgressProperty.SetValue(value); } }

		public EZData.Property<float> XpProgressTweenedProperty { get { return _privateXpProgressTweenedProperty; } }
		public float XpProgressTweened { get { return XpProgressTweenedProperty.GetValue(); } set { XpProgressTweenedProperty.SetValue(value); } }
		
		// Object properties

		private readonly EZData.Property<UnityEngine.GameObject> _privatePackPrefabProperty = new EZData.Property<UnityEngine.GameObject>();
		
		public EZData.Property<UnityEngine.GameObject> PackPrefabProperty { get { return _privatePackPrefabProperty; } }
		public UnityEngine.GameObject PackPrefab { get { return PackPrefabProperty.GetValue(); } set { PackPrefabProperty.SetValue(value); } }

		public GameObject Panel { get; private set; }

		/// <summary>
		/// Instantiates the prefab, binds this context to it through NguiItemDataContext, and
		/// subscribes to the dungeon's room-complete and enter-combat events.
		/// </summary>
		public RewardsContext(GameObject prefab, bool showDimmer = true) {
			this.Panel = (GameObject)UnityEngine.Object.Instantiate(prefab);
			this.Panel.name = "Panel";

			scrollView = this.Panel.gameObject.GetComponentInChildren<UIScrollView>();
			packBinding = this.Panel.gameObject.GetComponentInChildren<PrefabBinding>();

			var ngui = this.Panel.AddComponent<NguiItemDataContext>();
			ngui.SetContext(this);

			// The panel starts inactive, and Active false, so Update does nothing and time does not
			// advance until the rewards are shown.
			this.Panel.SetActive(false);
			this.ShowDimmer = showDimmer;

			DungeonManager.Instance.RoomCompleteEvent += this.OnRoomComplete;
			DungeonManager.Instance.EnterCombatEvent += this.OnEnterCombat;
		}

		/// <summary>
		/// Currency and items share nextItemTime, so the gold and gems totals change on the same
		/// tick as the first item. Example: an item added at time 0 sets nextItemTime to 0.8; at
		/// 0.8 the currency is applied and the item shown, and the next item follows at 1.3.
		/// </summary>
		public void Update(float dt) {
			if(!Active) {
				return;
			}

			this.time += dt;

			if(this.time >= this.nextItemTime) {
				this.ProcessCurrency();
			}

			// ProcessCurrency does not move nextItemTime, so this check gives the same result as
			// the one above. Once the queue is empty, every later tick past nextItemTime calls
			// ShowScrollView.
			if(this.time >= this.nextItemTime) {
				this.ProcessItemQueue();
			}

			if(this.time >= this.nextXpTime) {
				this.ProcessXpQueue();
			}
		}
		
		public void SetXPDelay(float delay) {
			xpDelay = delay;
		}
		
		public void SetItemDelay(float delay) {
			itemDelay = delay;
		}
		
		/// <summary>
		/// Reward types other than currency and item are skipped. Each addition resets nextItemTime
		/// to time + itemDelay, so the reveal delay counts from the last reward in the batch.
		/// </summary>
		public void AddRewards(List<PlayerReward> rewards) {
			foreach (var reward in rewards) {
				switch (reward.type) {
				case PlayerReward.Type.CURRENCY:
					this.AddRewardCurrency(reward.currency);
					break;
				case PlayerReward.Type.ITEM:
					this.AddRewardItem(reward);
					break;
				}
			}
		}
		
		/// <summary>
		/// Marks the items currently in Items as forfeited and hides the full list; forfeited keeps
		/// ShowScrollView from showing it again.
		/// </summary>
		public void ForfeitRewards() {
			HideAllItemsPanel();

			foreach (var itemContext in Items.Items) {
				itemContext.Forfeited = true;
			}
			
			forfeited = true;
		}
		
		/// <summary>
		/// Resets the XP bar, the pending and shown gold, and both item collections, and drops any
		/// queued XP phases and items.
		/// </summary>
		public void Clear() {
			this.XpAmountTweened = 0;
			this.XpProgressTweened = 0;
			this.XpProgress = 0;
			this.xpQueue.Clear();

			this.gold = 0;
			this.GoldTweened = 0;
			this.Gold = 0;

			HideAllItemsPanel();
			this.itemQueue.Clear();
			Items.Clear();

			AllItems.Clear();
		}

		/// <summary>
		/// levels is the number of XP phases needed: 1 when the level is unchanged, plus one for
		/// each level gained.
		/// </summary>
		public void AddXp(int oldXp, int oldRequiredXp, int newXp, int newRequiredXp, int oldLevel, int newLevel) {
			int levels = newLevel - oldLevel + 1;
			// A required XP of -1 or less marks the maximum level, and then no phases are queued.
			MaxLevel = oldRequiredXp <= -1;

			if (MaxLevel) {
				return;
			}

			// Skips a negative level difference and non-positive required XP, which would
			// otherwise divide by zero.
			if (levels <= 0 || oldRequiredXp <= 0 || newRequiredXp <= 0) {
				return;
			}
			
			// Clamped so that excess XP fills the bar exactly; for example, 150 of 100 becomes 1.
			float oldProgress = Mathf.Clamp01((float)oldXp / (float)oldRequiredXp);
			float newProgress = Mathf.Clamp01((float)newXp / (float)newRequiredXp);
			
			// With several levels, the first phase fills the bar to 1. Example: from level 3 to 5,
			// levels is 3 and the phases are old to 1, then 0 to 1, then 0 to newProgress.
			var phase = new XpPhase(oldProgress, levels > 1 ? 1 : newProgress, oldXp, newXp);

			// add this xp to the queue
			xpQueue.Enqueue(phase);
			
			// add up all the level ups to the queue
			for (int x = 1; x < levels - 1; x++) {
				xpQueue.Enqueue(new XpPhase(0, 1, 0, 0));
			}

			// and then level up to the final xp level
			if(levels > 1) {
				xpQueue.Enqueue(new XpPhase(0, newProgress, 0, newXp));
			}

			// The bar starts at the old progress before the first phase plays.
			XpProgressTweened = oldProgress;
			this.XpProgress = oldProgress;
			
			nextXpTime = xpDelay;
		}

		/// <summary>
		/// Sets ShowRewards after BannerDelay, using a coroutine run by TaskManager.
		/// </summary>
		public void ShowRewardsPanel() {
			TaskManager.Instance.StartCoroutine(this.ShowRewardsPanelRoutine());
		}

		/// <summary>
		/// Turns on Update even when the result or its rewards are null; in that case nothing is
		/// queued and ShowRewards stays false.
		/// </summary>
		private void OnRoomComplete(PlayerDungeonResult result) {
			Active = true;
			ShowRewards = false;

			if(result != null && result.rewards != null) {
				AddRewards(result.rewards);
				HideAllItemsPanel();
				PackPrefab = null;

				ShowRewardsPanel();
			}
		}

		/// <summary>
		/// Pauses Update. Queued items, XP phases and pending currency stay and resume when the
		/// next room completes.
		/// </summary>
		private void OnEnterCombat() {
			Active = false;
			ShowRewards = false;
		}

		/// <summary>
		/// Forwards clicks from both item collections to RewardItemClickedEvent.
		/// </summary>
		private void OnItemClicked(ItemContext itemContext, Item item) {
			if(RewardItemClickedEvent != null) {
				RewardItemClickedEvent(itemContext);
			}
		}

		/// <summary>
		/// Sets the flag and each AllItems entry's Visible together, so the panel and its cells
		/// agree.
		/// </summary>
		private void ShowAllItemsPanel() {
			ShowAllItems = true;
			
			foreach (var item in AllItems.Items) {
				item.Visible = true;
			}
		}

		private void HideAllItemsPanel() {
			ShowAllItems = false;
			
			foreach (var item in AllItems.Items) {
				item.Visible = false;
			}
		}

		IEnumerator ShowRewardsPanelRoutine() {
			// delay
			yield return new WaitForSeconds(BannerDelay);
			ShowRewards = true;
		}

		/// <summary>
		/// Uses the current room's loot pack ids first, and the content's standard pack ids only if
		/// none of those gives a loadable pack.
		/// </summary>
		private void LoadLootPack() {
			// try the loot tables first
			if(!this.LoadFirstLootPack(DungeonManager.Instance.Dungeon.Room.Model.Data.loot)) {
				// fall back on standard
				this.LoadFirstLootPack(ContentManager.Instance.Content.Data.standardLootPackIds);
			}
		}

		/// <summary>
		/// Returns true at the first pack id that exists in the content and has a positive asset
		/// id, after starting its load. Returns false for an empty list or when no id qualifies.
		/// </summary>
		bool LoadFirstLootPack(IEnumerable<int> packIds) {
			var content = ContentManager.Instance.Content;

			foreach(var packId in packIds) {
				// exclude unknown packs
				if(!content.Packs.ContainsKey(packId)) {
					continue;
				}

				var pack = content.Packs[packId];
				
				// exclude empty packs
				if(pack.assetId <= 0) {
					continue;
				}

				this.LoadLootPackAsset(pack.assetId);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Asynchronous: the continuation sets PackPrefab, moves the bound object to the GUI layer,
		/// flags it loaded and starts the animation. A null result leaves LootPackLoaded false.
		/// </summary>
		void LoadLootPackAsset(int assetId) {
			AssetManager.LoadId(assetId).ContinueWith(t => {
				// do nothing on this failure case (just means no lootables)
				if (t.Result == null) {
					return;
				}

				this.PackPrefab = t.Result;
				packBinding.CurrentObject.SetLayerNameRecursively("GUI");
				this.LootPackLoaded = true;
				TaskManager.StartRoutine(this.StartLootPackAnimation());
			});
		}

		/// <summary>
		/// Waits for BannerDelay, shows the bound pack object and brings dialogs forward. After a
		/// frame, it starts the GachaBox unlock only if the object still exists and has that
		/// component.
		/// </summary>
		IEnumerator StartLootPackAnimation() {
			// delay
			yield return new WaitForSeconds(RewardsContext.BannerDelay);

			// start an animation for showing the loot box
			packBinding.CurrentObject.SetActive(true);
			DialogManager.Instance.BringForward();

			// delay 1 frame to allow the prefab to setup
			yield return new WaitForEndOfFrame();

			if (packBinding.CurrentObject == null) {
				yield break;
			}

			var box = packBinding.CurrentObject.GetComponent<GachaBox>();

			if (box == null) {
				yield break;
			}

			box.StartUnlock();
		}

		/// <summary>
		/// Builds two separate ItemContexts over the same Item: one queued for the staged reveal,
		/// and one hidden in AllItems. Both forward clicks.
		/// </summary>
		private void AddRewardItem(PlayerReward reward) {
			var item = new Item(reward.item, ContentManager.Instance.Content);
			var itemContext = new ItemContext(item) {
				Upgraded = reward.isUpgrade
			};

			this.AddRewardItemToAll(item, reward);
			itemContext.Clicked += this.OnItemClicked;
			
			this.itemQueue.Enqueue(itemContext);
			
			this.nextItemTime = this.time + itemDelay;
		}

		private void AddRewardItemToAll(Item item, PlayerReward reward) {
			var itemContext = new ItemContext(item) {
				Upgraded = reward.isUpgrade, Visible = false
			};

			itemContext.Clicked += this.OnItemClicked;

			AllItems.Add(itemContext);
		}
		
		/// <summary>
		/// Currencies other than gold and gems are ignored, but they still push back the item
		/// timer.
		/// </summary>
		private void AddRewardCurrency(CurrencyAmount currency) {
			switch (currency.currency) {
			case Currency.GOLD:
				this.gold += currency.value;
				break;
			case Currency.GEMS:
				this.gems += currency.value;
				break;
			}
			
			this.nextItemTime = this.time + itemDelay;
		}

		/// <summary>
		/// Adds only positive pending amounts to the bound totals, so a second batch adds to what
		/// is already shown.
		/// </summary>
		private void ProcessCurrency() {
			if(this.gold > 0) {
				this.Gold += this.gold;
				this.gold = 0;
			}

			if(this.gems > 0) {
				this.Gems += this.gems;
				this.gems = 0;
			}
		}

		/// <summary>
		/// An empty queue opens the scroll view. Otherwise one item moves into Items, and the
		/// oldest is dropped past three; for example, the fourth item removes the first.
		/// </summary>
		private void ProcessItemQueue() {
			if (this.itemQueue.Count <= 0) {
				ShowScrollView();
				return;
			}
			
			var itemContext = this.itemQueue.Dequeue();
			this.Items.Add(itemContext);
			
			if (Items.Count > 3) {
				Items.Remove(0);
			}
			
			this.nextItemTime = this.time + ItemInterval;
		}

		/// <summary>
		/// Plays one phase per call. Setting XpProgress to the old value and then the new one lets
		/// bindings animate between them.
		/// </summary>
		private void ProcessXpQueue() {
			if(this.xpQueue.Count <= 0) {
				return;
			}

			var phase = this.xpQueue.Dequeue();

			// tween now
			XpProgressTweened = phase.OldProgress;
			XpProgress = phase.OldProgress;
			XpProgress = phase.NewProgress;

			if(phase.NewProgress >= 1) {
				// Setting false and then true makes the binding see a change even if LevelUp is
				// already true.
				LevelUp = false;
				LevelUp = true;
			}

			// XP numbers are applied only for the last phase, which carries the final XP.
			if(this.xpQueue.Count <= 0) {
				XpAmountTweened = phase.OldXp;
				XpAmount = phase.OldXp;
				XpAmount = phase.NewXp;
			}

			this.nextXpTime = this.time + XpInterval;
		}

		/// <summary>
		/// Runs once until ShowAllItems is cleared again. It resets the scroll position, then
		/// shifts it left by whole cells past the third column; for example, 5 items give -380 and
		/// 2 items give 0.
		/// </summary>
		private void ShowScrollView() {
			if(this.ShowAllItems || forfeited) {
				return;
			}

			this.ShowAllItemsPanel();

			float newX = RewardGridCellWidth * -Mathf.Max(0, AllItems.Count - RewardGridColumns);

			this.scrollView.transform.localPosition = Vector3.zero;
			this.scrollView.MoveLocal(new Vector3(newX, 0, 0));
		}
	}
}
