/*
 * Holds the shop screen's bindable context and the view model that creates it. ShopScreenContext
 * exposes the title, the selected category index, four unseen counters, the premium video context
 * and the busy and blocked flags, all written by ShopScreenModel, and it turns the view's category
 * and video buttons into calls on the model. ShopScreenViewModel, in Awake, tags itself as the
 * Shop UI state, builds the context around its Model, binds it to the view and gives the model a
 * back-reference, which the model's Context and IsCurrent read.
 */
using EZData;
using UnityEngine;

namespace UI
{
	public class ShopScreenContext : UIRootContext
	{
		#region Fields

		/// <summary>
		/// Typed as the interface, so the button handlers rely only on SetState and
		/// WatchPremiumVideo.
		/// </summary>
		public IShopScreenModel Model;

		private readonly Property<string> _privateTitleProperty = new Property<string>();
		/// <summary>
		/// Holds -1 when no category is open, else 0 to 3 in the order Gacha, Currency, Items,
		/// Packages.
		/// </summary>
		private readonly Property<int> _privateSelectedIndexProperty = new Property<int>();
		private readonly Property<int> _privateGachaCounterProperty = new Property<int>();
		private readonly Property<int> _privateItemsCounterProperty = new Property<int>();
		private readonly Property<int> _privatePackagesCounterProperty = new Property<int>();
		private readonly Property<int> _privateCurrencyCounterProperty = new Property<int>();
		/// <summary>
		/// Public holder for the premium video context. PremiumVideo reads and writes its Value, so
		/// replacing the video context goes through this holder.
		/// </summary>
		public readonly VariableContext<VideoContext> EmeraldsVideoEzVariableContext = new VariableContext<VideoContext>(null);
		private readonly Property<bool> _privateBusyProperty = new Property<bool>();
		private readonly Property<bool> _privateBlockedProperty = new Property<bool>();
		#endregion

		#region Construction

		/// <summary>
		/// Builds the video context from the model's VideoDialog, so that field must be set on the
		/// model before the context is created.
		/// </summary>
		public ShopScreenContext(ShopScreenModel model)
		{
			Model = model;
			PremiumVideo = new VideoContext(model.VideoDialog);
		}

		#endregion

		#region PublicProperties

		public Property<string> TitleProperty { get { return _privateTitleProperty; } }
		// DataMember
		public string Title
		{
			get { return TitleProperty.GetValue(); }
			set { TitleProperty.SetValue(value); }
		}

		public Property<int> SelectedIndexProperty { get { return _privateSelectedIndexProperty; } }
		// DataMember
		public int SelectedIndex
		{
			get { return SelectedIndexProperty.GetValue(); }
			set { SelectedIndexProperty.SetValue(value); }
		}

		public Property<int> GachaCounterProperty { get { return _privateGachaCounterProperty; } }
		// DataMember
		public int GachaCounter
		{
			get { return GachaCounterProperty.GetValue(); }
			set { GachaCounterProperty.SetValue(value); }
		}

		public Property<int> ItemsCounterProperty { get { return _privateItemsCounterProperty; } }
		// DataMember
		public int ItemsCounter
		{
			get { return ItemsCounterProperty.GetValue(); }
			set { ItemsCounterProperty.SetValue(value); }
		}

		public Property<int> PackagesCounterProperty { get { return _privatePackagesCounterProperty; } }
		// DataMember
		public int PackagesCounter
		{
			get { return PackagesCounterProperty.GetValue(); }
			set { PackagesCounterProperty.SetValue(value); }
		}

		public Property<int> CurrencyCounterProperty { get { return _privateCurrencyCounterProperty; } }
		// DataMember
		public int CurrencyCounter
		{
			get { return CurrencyCounterProperty.GetValue(); }
			set { CurrencyCounterProperty.SetValue(value); }
		}

		public VideoContext PremiumVideo
		{
			get { return EmeraldsVideoEzVariableContext.Value; }
			set { EmeraldsVideoEzVariableContext.Value = value; }
		}

		public Property<bool> BusyProperty { get { return _privateBusyProperty; } }
		// DataMember
		public bool Busy
		{
			get { return BusyProperty.GetValue(); }
			set { BusyProperty.SetValue(value); }
		}

		public Property<bool> BlockedProperty { get { return _privateBlockedProperty; } }
		// DataMember
		public bool Blocked
		{
			get { return BlockedProperty.GetValue(); }
			set { BlockedProperty.SetValue(value); }
		}
		#endregion

		#region Public

		/// <summary>
		/// Each select action only calls SetState, which the model ignores while the UI controller
		/// can't change state.
		/// </summary>
		public void SelectCurrencyProducts()
		{
			Model.SetState(UIShopState.Currency);
		}

		public void SelectGachaProducts()
		{
			Model.SetState(UIShopState.Gacha);
		}

		public void SelectItemProducts()
		{
			Model.SetState(UIShopState.Items);
		}

		public void SelectPackageProducts()
		{
			Model.SetState(UIShopState.Packages);
		}

		public void WatchPremiumVideo()
		{
			// The model drops this while its busy flag is set.
			Model.WatchPremiumVideo();
		}

		#endregion
	}

	public class ShopScreenViewModel : UIViewModel
	{
		/// <summary>
		/// Must be assigned before Awake, which passes it to the context and writes this view model
		/// back into it.
		/// </summary>
		public ShopScreenModel Model;
		#region Properties

		public ShopScreenContext Context
		{
			// Direct cast, so it throws if context holds any other type.
			get { return (ShopScreenContext) context; }
		}

		#endregion

		#region Construction

		public ShopScreenViewModel()
		{
		}

		#endregion

		#region Private

		/// <summary>
		/// The context is built and bound to the view before the model gets its back-reference, so
		/// the model's Context is usable as soon as ViewModel is set.
		/// </summary>
		private void Awake()
		{
			state = UIState.Shop;
			context = new ShopScreenContext(Model);
			View.SetContext(context);
			Model.ViewModel = this;
		}

		#endregion
	}
}
