/*
 * A bindable UI context for one pack entry. It can be built from a player's pack entry or from a
 * bare proto entry. Each value sits in an EZData property, exposed both as the property object for
 * bindings and as a plain accessor. The constructors fill in the localized text, the rarity
 * visuals and, for currency rewards only, a minimum and maximum currency amount. The icon is
 * fetched later and asynchronously by Load, and Select and Deselect pass the context to whoever
 * subscribed to the matching event.
 */
using EZData;
using Proto;
using Service;
using UnityEngine;
using Color = UnityEngine.Color;
using PlayerPackEntry = Service.PlayerPackEntry;
namespace UI
{
	public class PackEntryContext : Context
	{
		/// <summary>
		/// Handlers receive the context that raised the event, so one handler can serve many
		/// entries.
		/// </summary>
		public delegate void EntryEvent(PackEntryContext context);
		/// <summary>
		/// Null when the proto constructor was used; Load relies on this to decide where the icon
		/// id comes from.
		/// </summary>
		private readonly PlayerPackEntry _playerEntry;
		private readonly Proto.PackEntry _entry;
		/// <summary>
		/// A subscriber can be left unset, so Select and Deselect check for null before invoking.
		/// </summary>
		public EntryEvent OnSelected;
		public EntryEvent OnDeselected;
		private readonly EZData.Property<int> _privateIdProperty = new EZData.Property<int>();
		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
		private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
		private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
		private readonly EZData.Property<int> _privateRarityProperty = new EZData.Property<int>();
		private readonly EZData.Property<ItemContext> _privateItemProperty = new EZData.Property<ItemContext>();
		private readonly EZData.Property<bool> _privateHasCurrencyProperty = new EZData.Property<bool>();
		/// <summary>
		/// Starts out null and stays null unless the entry's reward type is currency, so a view
		/// must check HasCurrency before reading it.
		/// </summary>
		public readonly VariableContext<CurrencyAmountContext> CurrencyMinEzVariableContext = new VariableContext<CurrencyAmountContext>(null);
		public readonly VariableContext<CurrencyAmountContext> CurrencyMaxEzVariableContext = new VariableContext<CurrencyAmountContext>(null);
		private readonly EZData.Property<int> _privateRewardCountProperty = new EZData.Property<int>();
		private readonly EZData.Property<bool> _privateEliminatedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateHitProperty = new EZData.Property<bool>();
		private readonly EZData.Property<GameObject> _privatePopupTemplateProperty = new EZData.Property<GameObject>();
		private readonly EZData.Property<GameObject> _privatePopupProperty = new EZData.Property<GameObject>();
		private readonly EZData.Property<string> _privateRaritySpriteProperty = new EZData.Property<string>();
		private readonly EZData.Property<Color> _privateRarityColorProperty = new EZData.Property<Color>();
		public EZData.Property<int> IdProperty => _privateIdProperty;
		public int Id
		{
			get
			{
				return IdProperty.GetValue();
			}
			set
			{
				IdProperty.SetValue(value);
			}
		}
		public EZData.Property<string> NameProperty => _privateNameProperty;
		public string Name
		{
			get
			{
				return NameProperty.GetValue();
			}
			set
			{
				NameProperty.SetValue(value);
			}
		}
		public EZData.Property<string> DescriptionProperty => _privateDescriptionProperty;
		public string Description
		{
			get
			{
				return DescriptionProperty.GetValue();
			}
			set
			{
				DescriptionProperty.SetValue(value);
			}
		}
		public EZData.Property<Texture2D> IconProperty => _privateIconProperty;
		public Texture2D Icon
		{
			get
			{
				return IconProperty.GetValue();
			}
			set
			{
				IconProperty.SetValue(value);
			}
		}
		public EZData.Property<int> RarityProperty => _privateRarityProperty;
		public int Rarity
		{
			get
			{
				return RarityProperty.GetValue();
			}
			set
			{
				RarityProperty.SetValue(value);
			}
		}
		public EZData.Property<ItemContext> ItemProperty => _privateItemProperty;
		public ItemContext Item
		{
			get
			{
				return ItemProperty.GetValue();
			}
			set
			{
				ItemProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> HasCurrencyProperty => _privateHasCurrencyProperty;
		public bool HasCurrency
		{
			get
			{
				return HasCurrencyProperty.GetValue();
			}
			set
			{
				HasCurrencyProperty.SetValue(value);
			}
		}
		public CurrencyAmountContext CurrencyMin
		{
			get
			{
				return CurrencyMinEzVariableContext.Value;
			}
			set
			{
				CurrencyMinEzVariableContext.Value = value;
			}
		}
		public CurrencyAmountContext CurrencyMax
		{
			get
			{
				return CurrencyMaxEzVariableContext.Value;
			}
			set
			{
				CurrencyMaxEzVariableContext.Value = value;
			}
		}
		public EZData.Property<int> RewardCountProperty => _privateRewardCountProperty;
		public int RewardCount
		{
			get
			{
				return RewardCountProperty.GetValue();
			}
			set
			{
				RewardCountProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> EliminatedProperty => _privateEliminatedProperty;
		public bool Eliminated
		{
			get
			{
				return EliminatedProperty.GetValue();
			}
			set
			{
				EliminatedProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> SelectedProperty => _privateSelectedProperty;
		public bool Selected
		{
			get
			{
				return SelectedProperty.GetValue();
			}
			set
			{
				SelectedProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> HitProperty => _privateHitProperty;
		public bool Hit
		{
			get
			{
				return HitProperty.GetValue();
			}
			set
			{
				HitProperty.SetValue(value);
			}
		}
		public EZData.Property<GameObject> PopupTemplateProperty => _privatePopupTemplateProperty;
		public GameObject PopupPrefab
		{
			get
			{
				return PopupTemplateProperty.GetValue();
			}
			set
			{
				PopupTemplateProperty.SetValue(value);
			}
		}
		public EZData.Property<GameObject> PopupProperty => _privatePopupProperty;
		public GameObject Popup
		{
			get
			{
				return PopupProperty.GetValue();
			}
			set
			{
				PopupProperty.SetValue(value);
			}
		}
		public EZData.Property<string> RaritySpriteProperty => _privateRaritySpriteProperty;
		public string RaritySprite
		{
			get
			{
				return RaritySpriteProperty.GetValue();
			}
			set
			{
				RaritySpriteProperty.SetValue(value);
			}
		}
		public EZData.Property<Color> RarityColorProperty => _privateRarityColorProperty;
		public Color RarityColor
		{
			get
			{
				return RarityColorProperty.GetValue();
			}
			set
			{
				RarityColorProperty.SetValue(value);
			}
		}
		/// <summary>
		/// Computed from Eliminated on every read, with no property of its own behind it.
		/// </summary>
		public bool Live => !Eliminated;
		/// <summary>
		/// Name, rarity and the other display values come from the player entry wrapper. The
		/// currency fields are read from the proto entry inside it.
		/// </summary>
		public PackEntryContext(PlayerPackEntry entry)
		{
			_playerEntry = entry;
			_entry = entry.Entry;
			Id = entry.Id;
			Name = Localization.Get(entry.Data.name);
			Description = Localization.Get(entry.Data.description);
			// This is null when the entry's data has no item.
			Item = GetItemContext(entry);
			RewardCount = entry.RewardCount;
			Eliminated = entry.Eliminated;
			// The enum is stored as an int for binding, while the sprite and colour lookups use
			// the enum itself.
			Rarity = (int)entry.Rarity;
			RaritySprite = Sprites.GetRaritySprite(entry.Rarity);
			RarityColor = Colors.GetRarityColor(entry.Rarity);
			Proto.PackEntry protoEntry = entry.Entry;
			// HasCurrency is assigned first, so the following check reads the value just stored.
			HasCurrency = protoEntry.rewardType == Proto.PackEntry.RewardType.Currency;
			if (HasCurrency)
			{
				// For a currency reward with quantity min 10 and max 50, CurrencyMin holds 10 and
				// CurrencyMax holds 50, both in the entry's currency.
				CurrencyMin = new CurrencyAmountContext(new CurrencyAmount
				{
					currency = protoEntry.currency,
					value = protoEntry.quantity.min
				});
				CurrencyMax = new CurrencyAmountContext(new CurrencyAmount
				{
					currency = protoEntry.currency,
					value = protoEntry.quantity.max
				});
			}
		}
		/// <summary>
		/// Item, RewardCount and Eliminated keep their defaults here, and _playerEntry stays null.
		/// </summary>
		public PackEntryContext(Proto.PackEntry entry)
		{
			_entry = entry;
			Id = entry.id;
			Name = Localization.Get(entry.name);
			Description = Localization.Get(entry.description);
			Rarity = (int)entry.rarity;
			RaritySprite = Sprites.GetRaritySprite(entry.rarity);
			RarityColor = Colors.GetRarityColor(entry.rarity);
			HasCurrency = entry.rewardType == Proto.PackEntry.RewardType.Currency;
			if (HasCurrency)
			{
				CurrencyMin = new CurrencyAmountContext(new CurrencyAmount
				{
					currency = entry.currency,
					value = entry.quantity.min
				});
				CurrencyMax = new CurrencyAmountContext(new CurrencyAmount
				{
					currency = entry.currency,
					value = entry.quantity.max
				});
			}
		}
		/// <summary>
		/// Clicking only raises OnSelected; the Selected flag is left for a handler to set.
		/// </summary>
		public void Click()
		{
			Select();
		}
		public void Select()
		{
			if (OnSelected != null)
			{
				OnSelected(this);
			}
		}
		/// <summary>
		/// Like Select, this raises an event without touching the Selected flag.
		/// </summary>
		public void Deselect()
		{
			if (OnDeselected != null)
			{
				OnDeselected(this);
			}
		}
		/// <summary>
		/// Does nothing once an icon is set, so repeated calls don't reload it. An icon id of 0
		/// means there is no icon. If the load gives a null result, Icon stays null and a later
		/// call tries again.
		/// </summary>
		public void Load()
		{
			if (Icon == null)
			{
				// The player entry's icon id wins when the entry was built from one; otherwise the
				// proto entry's id is used.
				int iconId = _playerEntry != null ? _playerEntry.IconId : _entry.iconId;
				if (iconId != 0)
				{
					Assets.AssetManager.LoadIdAs<ItemIcon>(iconId).ContinueWith(delegate(Foundation.Task<ItemIcon> t)
					{
						if (t.Result != null)
						{
							Icon = t.Result.Icon;
						}
					});
				}
			}
		}
		public void OnShow()
		{
		}
		/// <summary>
		/// Returns null when the entry data has no item. Otherwise it wraps the item in a
		/// Service.Item bound to the content currently held by the ContentManager singleton.
		/// </summary>
		private ItemContext GetItemContext(PlayerPackEntry entry)
		{
			if (entry.Data.item == null)
			{
				return null;
			}
			Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;
			return new ItemContext(new Service.Item(entry.Data.item, content), true);
		}
	}
}
