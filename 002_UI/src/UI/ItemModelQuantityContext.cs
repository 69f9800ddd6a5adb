/*
 * Context for one entry of an item model paired with a required quantity. The constructor looks up
 * the ItemModel, reads how many the local player owns and decides Enabled from the two counts. It
 * also fills the localized texts and the affinity values, chooses a quantity text format and
 * starts an asynchronous icon load. Click raises Clicked with the ItemModelQuantity given at
 * construction.
 */
using System;
using EZData;
using Proto;
using Service;
using UnityEngine;

namespace UI
{
	public class ItemModelQuantityContext : Context
	{
		public delegate void ItemModelQuantityEvent(ItemModelQuantity quantity);
		/// <summary>
		/// A public delegate field, so callers can add handlers or replace them all; with none
		/// attached, Click does nothing.
		/// </summary>
		public ItemModelQuantityContext.ItemModelQuantityEvent Clicked;
		private ItemModelQuantity _quantity;
		private readonly Property<int> _privateQuantityProperty = new Property<int>();
		private readonly Property<int> _privateOwnedProperty = new Property<int>();
		private readonly Property<string> _privateQuantityOwnedTextProperty = new Property<string>();
		private readonly Property<string> _privateNameProperty = new Property<string>();
		private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		private readonly Property<string> _privateDetailsProperty = new Property<string>();
		private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
		private readonly Property<int> _privateAffinityProperty = new Property<int>();
		/// <summary>
		/// The constructor overwrites this true default whenever it runs.
		/// </summary>
		private readonly Property<bool> _privateEnabledProperty = new Property<bool>(true);
		private readonly Property<bool> _privateHighlightedProperty = new Property<bool>();
		/// <summary>
		/// Defaults to true, but the constructor sets it to false.
		/// </summary>
		private readonly Property<bool> _privateSelectedProperty = new Property<bool>(true);
		private readonly Property<string> _privateKindSpriteProperty = new Property<string>();

		public ItemModelQuantityContext(ItemModelQuantity quantity, bool canBeEnabled = true)
		{
			_quantity = quantity;
			
			var content = PersistentSingleton<ContentManager>.Instance.Content;
			// The model is looked up by quantity.modelId in the loaded content.
			Model = content.ItemModels[quantity.modelId];
			
			Quantity = quantity.quantity;
			Owned = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.QuantityOwned(quantity.modelId);
			// With Quantity above 0 the player must own at least that many; for example, needing 3
			// and owning 2 gives false. With Quantity 0 or less, owning any is enough. A
			// canBeEnabled of false forces false.
			Enabled = canBeEnabled && (Quantity > 0 ? Owned >= Quantity : Owned > 0);
			
			Name = Localization.Get(Model.name);
			Description = Localization.Get(Model.description);
			Details = Localization.Get(Model.details);
			// Stores the element as its integer enum value.
			Affinity = (int)Model.affinity;
			Selected = false;
			KindSprite = Sprites.GetAffinitySprite(Model.affinity);

			// The key stays the plain format when Quantity is 0 or less. Otherwise the owned
			// format is used, or its disabled variant when Enabled is false.
			var formatKey = "ItemModelQuantityFormat";
			
			if (Quantity > 0 && Enabled)
			{
				formatKey = "ItemModelQuantityOwnedFormat";
			}
			else if (Quantity > 0 && !Enabled)
			{
				formatKey = "ItemModelQuantityOwnedDisabledFormat";
			}

			var format = Localization.Get(formatKey);

			// Owned fills {0} and Quantity fills {1}; for example, owning 2 of 3 passes (2, 3).
			QuantityOwnedText = String.Format(format, Owned, Quantity);
			
			// Icon stays at its default until the load completes, and a null result leaves it
			// unchanged.
			Assets.AssetManager.LoadIdAs<ItemIcon>(Model.iconAssetId).ContinueWith(t =>
			{
				if (t.Result != null)
				{
					Icon = t.Result.Icon;
				}
			});
		}

		public Property<int> QuantityProperty
		{
			get { return _privateQuantityProperty; }
		}

		public int Quantity
		{
			get { return QuantityProperty.GetValue(); }
			set { QuantityProperty.SetValue(value); }
		}

		public Property<int> OwnedProperty
		{
			get { return _privateOwnedProperty; }
		}

		public int Owned
		{
			get { return OwnedProperty.GetValue(); }
			set { OwnedProperty.SetValue(value); }
		}

		public Property<string> QuantityOwnedTextProperty
		{
			get { return _privateQuantityOwnedTextProperty; }
		}

		public string QuantityOwnedText
		{
			get { return QuantityOwnedTextProperty.GetValue(); }
			set { QuantityOwnedTextProperty.SetValue(value); }
		}

		public Property<string> NameProperty
		{
			get { return _privateNameProperty; }
		}

		public string Name
		{
			get { return NameProperty.GetValue(); }
			set { NameProperty.SetValue(value); }
		}

		public Property<string> DescriptionProperty
		{
			get { return _privateDescriptionProperty; }
		}

		public string Description
		{
			get { return DescriptionProperty.GetValue(); }
			set { DescriptionProperty.SetValue(value); }
		}

		public Property<string> DetailsProperty
		{
			get { return _privateDetailsProperty; }
		}

		public string Details
		{
			get { return DetailsProperty.GetValue(); }
			set { DetailsProperty.SetValue(value); }
		}

		public Property<Texture2D> IconProperty
		{
			get { return _privateIconProperty; }
		}

		public Texture2D Icon
		{
			get { return IconProperty.GetValue(); }
			set { IconProperty.SetValue(value); }
		}

		public Property<int> AffinityProperty
		{
			get { return _privateAffinityProperty; }
		}

		public int Affinity
		{
			get { return AffinityProperty.GetValue(); }
			set { AffinityProperty.SetValue(value); }
		}

		public Property<bool> EnabledProperty
		{
			get { return _privateEnabledProperty; }
		}

		public bool Enabled
		{
			get { return EnabledProperty.GetValue(); }
			set { EnabledProperty.SetValue(value); }
		}

		public Property<bool> HighlightedProperty
		{
			get { return _privateHighlightedProperty; }
		}

		public bool Highlighted
		{
			get { return HighlightedProperty.GetValue(); }
			set { HighlightedProperty.SetValue(value); }
		}

		public Property<bool> SelectedProperty
		{
			get { return _privateSelectedProperty; }
		}

		public bool Selected
		{
			get { return SelectedProperty.GetValue(); }
			set { SelectedProperty.SetValue(value); }
		}

		public Property<string> KindSpriteProperty
		{
			get { return _privateKindSpriteProperty; }
		}

		public string KindSprite
		{
			get { return KindSpriteProperty.GetValue(); }
			set { KindSpriteProperty.SetValue(value); }
		}

		public ItemModel Model { get; private set; }

		/// <summary>
		/// Hands the original ItemModelQuantity to the handlers, not this context.
		/// </summary>
		public void Click()
		{
			if (Clicked != null)
			{
				Clicked(_quantity);
			}
		}

		/// <summary>
		/// Maps each of the five elements to a sprite name; any other value leaves KindSprite
		/// unchanged.
		/// </summary>
		private void PopulateKind(ItemModel model)
		{
			switch (model.affinity)
			{
				case Element.Fire:
					KindSprite = "AffinityFire";
					break;
				case Element.Light:
					KindSprite = "AffinityLight";
					break;
				case Element.Metal:
					KindSprite = "AffinityMetal";
					break;
				case Element.Nature:
					KindSprite = "AffinityNature";
					break;
				case Element.Water:
					KindSprite = "AffinityWater";
					break;
			}
		}
	}
}
