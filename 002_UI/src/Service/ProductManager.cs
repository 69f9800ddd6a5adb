/*
 * Buys store products for the local player and hands back the granted rewards through a task.
 * Purchase picks a currency, pack or store (IAP) path from the price and product type. Each path
 * raises a shared active-purchase counter while its server or store call is pending. The currency
 * and pack paths pass the server response to PlayerManager.UpdatePlayer before completing their
 * TaskCompletionSource. The IAP path for packs reuses the pack path once the store purchase
 * succeeds, and only the pack path records an analytics spend event.
 */
using System;
using System.Collections.Generic;
using Foundation;
using LCD.Bank;
using Proto;

namespace Service {
  public class ProductManager : PersistentSingleton<ProductManager> {
    #region Callbacks
    public delegate void ChangeHandlerInt(int oldValue, int newValue);
    #endregion
    
    #region Variables

    /// <summary>
    /// Number of purchase calls now waiting on the server or store; change it only through
    /// ActivePurchasesCount so listeners are notified.
    /// </summary>
    private int _activePurchasesCount = 0;
    #endregion
    
    #region events
    public event ChangeHandlerInt ActivePurchasesCountChangeEvent;
    #endregion

    #region Accessors
    public int ActivePurchasesCount {
      get { return _activePurchasesCount; }
      // Assigning the current value is ignored, so listeners see only real changes; going from 0
      // to 1 raises the event with (0, 1).
      private set {
        if (_activePurchasesCount == value) {
          return;
        }

        int oldValue = _activePurchasesCount;
        _activePurchasesCount = value;
        
        if (ActivePurchasesCountChangeEvent != null) {
          ActivePurchasesCountChangeEvent(oldValue, _activePurchasesCount);
        }
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// An IAP price is checked first, so a currency product priced as IAP still takes the store
    /// path; any other non-currency product is bought as a pack, and additionalOpens only reaches
    /// that pack path.
    /// </summary>
    public Task<PurchaseResult> Purchase(PlayerProduct playerProduct, Price price, int additionalOpens = 0) {
      if (price.type == Price.Type.Iap) {
        return PurchaseIap(playerProduct, price);
      }

      if (playerProduct.Type == Product.Type.Currency) {
        return PurchaseCurrency(playerProduct, price);
      }
      
      return PurchasePack(playerProduct, price, additionalOpens);
    }
    #endregion
    
    #region Private Methods
    private Task<PurchaseResult> PurchaseCurrency(PlayerProduct playerProduct, Price price) {
      TaskCompletionSource<PurchaseResult> tcs = new TaskCompletionSource<PurchaseResult>();

      // Without a currency there is nothing to grant, so the task fails at once and the counter is
      // never touched.
      if (playerProduct.Currency == null) {
        tcs.SetException(new Exception("PurchaseErrorNoCurrency"));
        return tcs.Task;
      }
      
      ActivePurchasesCount++;
      ServiceManager.Instance.Item.PurchaseCurrency(playerProduct.Product.id, price.currency).ContinueWith(t => {
        ActivePurchasesCount--;

        if (t.IsFaulted) {
          tcs.SetException(t.Exception);
          return;
        }

        if (LCDManager.Enabled && price.type == Price.Type.Currency && price.currency.currency == Currency.Coin) {
          LCDManager.Instance.UpdateWallet();
        }

        PlayerManager.Instance.UpdatePlayer(t.Result).ContinueWith(t2 => {
          if (t2.IsFaulted) {
            tcs.SetException(t2.Exception);
            return;
          }

          // The reward reported is the product's configured currency amount, not a value read from
          // the server response.
          List<PlayerReward> rewards = new List<PlayerReward> {
            new PlayerReward {
              type = PlayerReward.Type.Currency,
              currency = playerProduct.Currency
            }
          };

          tcs.SetResult(new PurchaseResult(rewards));
        });
      });

      return tcs.Task;
    }
    /// <summary>
    /// Same flow as PurchaseCurrency, but the server answer carries both the player update and the
    /// granted rewards, and the purchase is tracked once the player update succeeds.
    /// </summary>
    private Task<PurchaseResult> PurchasePack(PlayerProduct playerProduct, Price price, int additionalOpens = 0) {
      TaskCompletionSource<PurchaseResult> tcs = new TaskCompletionSource<PurchaseResult>();

      if (playerProduct.Pack == null) {
        tcs.SetException(new Exception("PurchaseErrorNoPack"));
        return tcs.Task;
      }
      
      ActivePurchasesCount++;
      ServiceManager.Instance.Item.PurchasePack(playerProduct.Product.id, price.currency, additionalOpens).ContinueWith(t => {
        ActivePurchasesCount--;

        if (t.IsFaulted) {
          tcs.SetException(t.Exception);
          return;
        }

        if (LCDManager.Enabled && price.type == Price.Type.Currency && price.currency.currency == Currency.Coin) {
          LCDManager.Instance.UpdateWallet();
        }
        
        PlayerManager.Instance.UpdatePlayer(t.Result.playerOrPatch).ContinueWith(t2 => {
          if (t2.IsFaulted) {
            tcs.SetException(t2.Exception);
            return;
          }
          
          TrackPurchase(playerProduct, price, t.Result.rewards);
          
          tcs.SetResult(new PurchaseResult(t.Result.rewards));
        });
      });

      return tcs.Task;
    }
    private Task<PurchaseResult> PurchaseIap(PlayerProduct playerProduct, Price price) {
      // The counter goes up before the bundle lookup; for packs it rises again inside
      // PurchasePack, so it reads 2 while that nested call is pending.
      ActivePurchasesCount++;
      TaskCompletionSource<PurchaseResult> tcs = new TaskCompletionSource<PurchaseResult>();

      VCBundle bundle = LCDManager.Instance.Bundles[price.sku];
      bool isPack = playerProduct.Pack != null;

      LCDManager.Instance.Purchase(bundle, isPack).ContinueWith(t => {
        ActivePurchasesCount--;

        if (t.IsFaulted) {
          tcs.SetException(t.Exception);
          return;
        }

        // A false result from the store completes the task with an empty reward list rather than
        // an error.
        if (t.Result == false) {
          tcs.SetResult(new PurchaseResult(new List<PlayerReward>()));
          return;
        }

        if (playerProduct.Pack != null) {
          // After the store purchase, the pack is granted through the normal pack path with no
          // additional opens, and its rewards become the result.
          PurchasePack(playerProduct, price, 0).ContinueWith(purchasePackTCS => {
            if (purchasePackTCS.IsFaulted) {
              tcs.SetException(purchasePackTCS.Exception);
              return;
            }

            // The wallet is refreshed here for every pack bought through IAP, without the coin
            // check used in the other paths.
            LCDManager.Instance.UpdateWallet();

            // The purchase is then reported to the advertising service; the caller's task
            // completes with the pack rewards whether that report succeeds or not.
            Task<PlayerOrPatch> purchaseIapTask = ServiceManager.Instance.Advertising.PurchasedIap(playerProduct.Id);

            purchaseIapTask.ContinueWith(t2 => {
              if (t2.IsSuccess) {
                PlayerManager.Instance.UpdatePlayer(t2.Result).ContinueWith(t4 => {
                  tcs.SetResult(purchasePackTCS.Result);
                });
              } else {
                tcs.SetResult(purchasePackTCS.Result);
              }

            });
          });
        }
        else {
          // For a coin bundle the reward is built locally from the bundle's coin value.
          List<PlayerReward> rewards = new List<PlayerReward> {
            new PlayerReward {
              type = PlayerReward.Type.Currency,
              currency = new CurrencyAmount {
                currency = Currency.Coin,
                value = bundle.value
              }
            }
          };

          Task<PlayerOrPatch> purchaseIapTask = ServiceManager.Instance.Advertising.PurchasedIap(playerProduct.Id);

          purchaseIapTask.ContinueWith(t2 => {
            if (t2.IsSuccess) {
              PlayerManager.Instance.UpdatePlayer(t2.Result).ContinueWith(t3 => {
                tcs.SetResult(new PurchaseResult(rewards));
              });
            } else {
              tcs.SetResult(new PurchaseResult(rewards));
            }

          });
        }
      });

      return tcs.Task;
    }

    private void TrackPurchase(PlayerProduct playerProduct, Price price, IEnumerable<PlayerReward> rewards) {
      ItemModelRarity.Type rewardRarity = ItemModelRarity.Type.Common;
      // Keeps the highest rarity among item rewards, relying on the enum's order; with no item
      // rewards it stays Common.
      foreach (PlayerReward playerReward in rewards) {
        if (playerReward.type != PlayerReward.Type.Item) {
          continue;
        }
        
        if (playerReward.item.rarity > rewardRarity) {
          rewardRarity = playerReward.item.rarity;
        }
      }
      
      // Currency prices name the event Spend_ plus the currency; other prices use the price type
      // and log a cost of "1" and a balance of "0".
      bool spentCurrency = price.type == Price.Type.Currency;

      PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Store", "Spend_" + (spentCurrency ? price.currency.currency.ToString() : price.type.ToString()), 
        new[] { 
          new AnalyticsParameter { Name = "ProductId", Value = playerProduct.Data.productId.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
          new AnalyticsParameter { Name = "ProductType", Value = playerProduct.Category.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
          new AnalyticsParameter { Name = "Cost", Value = spentCurrency ? price.currency.value.ToString() : "1", UnityAnalytics = true },
          new AnalyticsParameter { Name = "PlayerLevel", Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(), UnityAnalytics = true },
          new AnalyticsParameter { Name = "PlayerCurrencyBalance", Value = spentCurrency ? PlayerManager.Instance.LocalPlayer.Currencies[price.currency.currency].ToString() : "0", UnityAnalytics = true },
          new AnalyticsParameter { Name = "RewardRarity", Value = rewardRarity.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true }
        }
      );
    }
    #endregion
  }

  /// <summary>
  /// Wraps the rewards a purchase granted, which may be an empty list.
  /// </summary>
  public class PurchaseResult {
    public List<PlayerReward> Rewards;
    
    public PurchaseResult(List<PlayerReward> rewards) {
      Rewards = rewards;
    }
  }
}
