using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace Service {
	/// <summary>
	/// A shop product as the player sees it: the content product (Product) with the player's stock
	/// (Data), its pack and the prices the player can pay.
	/// </summary>
	public class PlayerProduct {
		public PlayerProduct(Proto.PlayerProduct data, Product product, Player player) {
			Data = data;
			Product = product;
			// An in-app price counts only when the store offers its bundle; a currency price
			// needs an amount, and a key price a key item.
			Prices = product.prices.Where(IsValid).ToList();

			if (product.type == Product.Type.PACK) {
				Pack = player.Packs.FirstOrDefault(p => p.Id == product.packId);
				// A pack the player has not opened yet has no player state: its content pack
				// stands alone.
				if (Pack == null && player.Content.Packs.ContainsKey(product.packId)) {
					Pack = new PlayerPack(new Proto.PlayerPack { packId = product.packId }, player.Content.Packs[product.packId]);
				}
			}
		}

		public Proto.PlayerProduct Data { get; private set; }

		public Product Product { get; private set; }

		public int Id { get { return Data.productId; } }

		public Product.Type Type { get { return Product.type; } }

		public Product.Category Category { get { return Product.category; } }

		public Proto.Color Color { get { return Product.color; } }

		public string Name { get { return Product.name; } }

		public string Description { get { return Product.description; } }

		public string DisplayQuantity { get { return Product.displayQuantity; } }

		public int AssetId { get { return Product.assetId; } }

		public int StickerAssetId { get { return Product.stickerAssetId; } }

		/// <summary>
		/// Null unless the product is a pack.
		/// </summary>
		public PlayerPack Pack { get; private set; }

		public List<Price> Prices { get; private set; }

		/// <summary>
		/// The first price the player can pay, or null.
		/// </summary>
		public Price PreferredPrice { get { return Prices.Count > 0 ? Prices[0] : null; } }

		public bool HasValidPrice() {
			return Prices.Count > 0;
		}

		/// <summary>
		/// A purchase with currency or a key asks first; an in-app purchase is confirmed by the
		/// store.
		/// </summary>
		public bool ConfirmBeforePurchase { get { return PreferredPrice != null && PreferredPrice.type != Price.Type.IAP; } }

		public CurrencyAmount Currency { get { return Product.currency; } }

		public CurrencyAmount WasCurrency { get { return Product.wasCurrency; } }

		public bool HasCurrency { get { return Currency != null && Currency.value > 0; } }

		/// <summary>
		/// What the product gives over its former amount (WasCurrency).
		/// </summary>
		public bool HasBonusCurrency {
			get { return HasCurrency && WasCurrency != null && WasCurrency.currency == Currency.currency && Currency.value > WasCurrency.value; }
		}

		/// <summary>
		/// Null without a bonus.
		/// </summary>
		public CurrencyAmount BonusCurrency {
			get { return HasBonusCurrency ? new CurrencyAmount { currency = Currency.currency, value = Currency.value - WasCurrency.value } : null; }
		}

		public bool HasDiscount { get { return Product.discountPercent > 0; } }

		/// <summary>
		/// In percent.
		/// </summary>
		public int Discount { get { return Product.discountPercent; } }

		public bool HasEndTime { get { return Product.endTime > 0L; } }

		public DateTime EndTime { get { return Timestamp.GetDateTime(Product.endTime); } }

		public bool IsLimited { get { return Product.stockLimit > 0; } }

		public bool HasStockLimit { get { return IsLimited; } }

		public int StockLimit { get { return Product.stockLimit; } }

		public int StockAvailable { get { return Data.stockAvailable; } }

		public int StockPurchased { get { return Data.stockPurchased; } }

		public bool SinglePurchase { get { return Product.singlePurchase; } }

		/// <summary>
		/// Inside the product's time window (a 0 start or end is open), and in stock when the stock
		/// is limited.
		/// </summary>
		public bool IsAvailableAt(DateTime time) {
			if (Product.startTime > 0L && time < Timestamp.GetDateTime(Product.startTime)) {
				return false;
			}
			if (HasEndTime && time >= EndTime) {
				return false;
			}
			return !IsLimited || StockAvailable > 0;
		}

		/// <summary>
		/// The least of that currency the product's pack always gives: the minimum quantity of each
		/// guaranteed currency entry.
		/// </summary>
		public CurrencyAmount GetGuaranteedAmount(Proto.Currency currency) {
			int value = 0;
			if (Pack != null) {
				foreach (PackEntry entry in Pack.Pack.entries) {
					if (entry.type == PackEntry.Type.GUARANTEED && entry.rewardType == PackEntry.RewardType.CURRENCY && entry.currency == currency && entry.quantity != null) {
						value += entry.quantity.min;
					}
				}
			}
			return new CurrencyAmount { currency = currency, value = value };
		}

		public override string ToString() {
			return "PlayerProduct " + Id;
		}

		private static bool IsValid(Price price) {
			switch (price.type) {
			case Price.Type.IAP:
				return LCDManager.Enabled && LCDManager.Instance.Bundles != null && price.sku != null && LCDManager.Instance.Bundles.ContainsKey(price.sku);
			case Price.Type.KEY:
				return price.keyItemModelId != 0;
			default:
				return price.currency != null;
			}
		}
	}
}
