using UnityEngine;
using Proto;

namespace UI
{
  /// <summary>
  /// The sound of paying: one clip per currency, and one for a store (in-app) or key price.
  /// </summary>
  public class CurrencySounds : MonoBehaviour
  {
    public AudioClip SoftSound;
    public AudioClip HardSound;
    public AudioClip EnergySound;
    public AudioClip ArenaEnergySound;
    public AudioClip ArenaCoinSound;
    public AudioClip SocialSound;
    public AudioClip SkillSound;
    public AudioClip IapSound;
    public AudioClip KeySound;

    /// <summary>
    /// A null or zero amount is free and plays nothing.
    /// </summary>
    public void PlayCurrencySound(CurrencyAmount amount)
    {
      if (amount == null || amount.value <= 0)
      {
        return;
      }

      switch (amount.currency)
      {
        case Currency.SOFT:
          NGUITools.PlaySound(SoftSound);
          break;
        case Currency.HARD:
          NGUITools.PlaySound(HardSound);
          break;
        case Currency.ENERGY:
          NGUITools.PlaySound(EnergySound);
          break;
        case Currency.ARENA_ENERGY:
          NGUITools.PlaySound(ArenaEnergySound);
          break;
        case Currency.ARENA_COIN:
          NGUITools.PlaySound(ArenaCoinSound);
          break;
        case Currency.SOCIAL:
          NGUITools.PlaySound(SocialSound);
          break;
        case Currency.SKILL_UNLOCK:
        case Currency.SKILL_UPGRADE:
          NGUITools.PlaySound(SkillSound);
          break;
      }
    }

    /// <summary>
    /// A currency price plays its currency's sound; a null price plays nothing.
    /// </summary>
    public void PlayPriceSound(Price price)
    {
      if (price == null)
      {
        return;
      }

      switch (price.type)
      {
        case Price.Type.CURRENCY:
          PlayCurrencySound(price.currency);
          break;
        case Price.Type.IAP:
          NGUITools.PlaySound(IapSound);
          break;
        case Price.Type.KEY:
          NGUITools.PlaySound(KeySound);
          break;
      }
    }
  }
}
