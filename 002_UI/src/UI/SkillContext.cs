/*
 * Holds the bindable state for one skill tile on the skills screen, built from an item model and
 * tied to the rarity set that created it. The constructor fills the fixed display values and
 * starts an icon load. UpdateContext derives the lock, unlock, upgrade and craft flags from the
 * local player and from the Owned item, which the rarity set assigns just before calling it. Click
 * marks that owned item seen and hands this context to the screen model for selection.
 */
using EZData;
using Foundation;

namespace UI
{
    public class SkillContext : Context
    {
        /// <summary>
        /// Rarity and affinity are stored as ints for binding, while the rarity sprite, rarity
        /// color and affinity sprite are looked up from the enum values.
        /// </summary>
        public SkillContext(SkillRaritySetContext raritySet, Proto.ItemModel model)
        {
            RaritySet = raritySet;
            Model = model;

            Skill = model.skill;

            Affinity = (int)model.affinity;
            Rarity = (int)model.skill.rarity;
            RaritySprite = Sprites.GetRaritySprite(Skill.rarity);
            RarityColor = Colors.GetRarityColor(Skill.rarity);
            KindSprite = Sprites.GetAffinitySprite(model.affinity);

            int id = model.iconAssetId;
            // The icon loads asynchronously, so Icon stays unset until the load completes, and it
            // stays unset if the loaded asset is null.
            Assets.AssetManager.LoadIdAs<ItemIcon>(id).ContinueWith(t => {
                if (t.Result != null) {
                    Icon = t.Result.Icon;
                }
            });
        }

        public Proto.ItemModel Model { get; private set; }
        public Proto.Skill Skill { get; private set; }
        public SkillRaritySetContext RaritySet { get; private set; }

        /// <summary>
        /// This is reached through the rarity set and its owning skill set, so both must be
        /// non-null when it is read, as Click does.
        /// </summary>
        public SkillsScreenModel ScreenModel
        {
            get { return RaritySet.Set.Model; }
        }
        /// <summary>
        /// Owned is null while the player has no item of this model.
        /// SkillRaritySetContext.UpdateContext rewrites it on every update with a fresh ItemContext
        /// or null.
        /// </summary>
        public ItemContext Owned
        {
            get { return OwnedEzVariableContext.Value; }
            set { OwnedEzVariableContext.Value = value; }
        }
        public readonly VariableContext<ItemContext> OwnedEzVariableContext = new VariableContext<ItemContext>(null);

        /// <summary>
        /// Each bool, int, string, texture and color member below is a thin wrapper over an EZData
        /// property, so view bindings see every change; the wrappers add no logic of their own.
        /// </summary>
        public Property<bool> UnlockedProperty { get { return _privateUnlockedProperty; } }
        public bool Unlocked
        {
            get { return UnlockedProperty.GetValue(); }
            set { UnlockedProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateUnlockedProperty = new Property<bool>();

        public ItemContext Item
        {
            get { return ItemEzVariableContext.Value; }
            set { ItemEzVariableContext.Value = value; }
        }
        public readonly VariableContext<ItemContext> ItemEzVariableContext = new VariableContext<ItemContext>(null);

        public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
        public bool Selected
        {
            get { return SelectedProperty.GetValue(); }
            set { SelectedProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();


        public Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }
        public bool Enabled
        {
            get { return EnabledProperty.GetValue(); }
            set { EnabledProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateEnabledProperty = new Property<bool>();


        public Property<bool> LockedProperty { get { return _privateLockedProperty; } }
        public bool Locked
        {
            get { return LockedProperty.GetValue(); }
            set { LockedProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateLockedProperty = new Property<bool>();

        public Property<bool> UnlockableProperty { get { return _privateUnlockableProperty; } }
        public bool Unlockable
        {
            get { return UnlockableProperty.GetValue(); }
            set { UnlockableProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateUnlockableProperty = new Property<bool>();

        public Property<bool> UpgradeableProperty { get { return _privateUpgradeableProperty; } }
        public bool Upgradeable
        {
            get { return UpgradeableProperty.GetValue(); }
            set { UpgradeableProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateUpgradeableProperty = new Property<bool>();

        public Property<bool> CraftableProperty { get { return _privateCraftableProperty; } }
        public bool Craftable
        {
            get { return CraftableProperty.GetValue(); }
            set { CraftableProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateCraftableProperty = new Property<bool>();

        public Property<UnityEngine.Texture2D> IconProperty { get { return _privateIconProperty; } }
        public UnityEngine.Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }
        private readonly Property<UnityEngine.Texture2D> _privateIconProperty = new Property<UnityEngine.Texture2D>();

        public Property<int> AffinityProperty { get { return _privateAffinityProperty; } }
        public int Affinity
        {
            get { return AffinityProperty.GetValue(); }
            set { AffinityProperty.SetValue(value); }
        }
        private readonly Property<int> _privateAffinityProperty = new Property<int>();

        public Property<int> RarityProperty { get { return _privateRarityProperty; } }
        public int Rarity
        {
            get { return RarityProperty.GetValue(); }
            set { RarityProperty.SetValue(value); }
        }
        private readonly Property<int> _privateRarityProperty = new Property<int>();

        public Property<string> RaritySpriteProperty { get { return _privateRaritySpriteProperty; } }
        public string RaritySprite
        {
            get { return RaritySpriteProperty.GetValue(); }
            set { RaritySpriteProperty.SetValue(value); }
        }
        private readonly Property<string> _privateRaritySpriteProperty = new Property<string>();

        public Property<UnityEngine.Color> RarityColorProperty { get { return _privateRarityColorProperty; } }
        public UnityEngine.Color RarityColor
        {
            get { return RarityColorProperty.GetValue(); }
            set { RarityColorProperty.SetValue(value); }
        }
        private readonly Property<UnityEngine.Color> _privateRarityColorProperty = new Property<UnityEngine.Color>();

        public Property<string> KindSpriteProperty { get { return _privateKindSpriteProperty; } }
        public string KindSprite
        {
            get { return KindSpriteProperty.GetValue(); }
            set { KindSpriteProperty.SetValue(value); }
        }
        private readonly Property<string> _privateKindSpriteProperty = new Property<string>();

        /// <summary>
        /// This must run after Owned has been assigned and after the rarity set has computed its
        /// own Unlocked flag, because both feed the results here;
        /// SkillRaritySetContext.UpdateContext keeps that order.
        /// </summary>
        public void UpdateContext()
        {
            Service.Player player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;

            // Only positive point counts mean points are available; a count of zero gives false.
            bool hasUnlocks = player.UnlockPoints > 0;
            bool hasUpgrades = player.UpgradePoints > 0;
            Proto.CharacterClass characterClass = RaritySet.Set.CharacterClass;
            // This is queried fresh on every update, unlike SkillSetContext.HasClass, which is
            // fixed when the set is built.
            bool hasClass = player.HasCharacterWithClass(characterClass);

            // Locked and Unlocked are always opposites and depend only on ownership; the rarity
            // tier's own lock does not enter here.
            Locked = (Owned == null);
            Unlocked = (Owned != null);

            // An upgrade needs ownership, at least one upgrade point and the owned item's CanCraft
            // flag.
            Upgradeable = (Owned != null && hasUpgrades && Owned.Item.CanCraft);

            // This reads Unlocked, so it has to follow the assignment above.
            Craftable = (Unlocked && player.CraftingUnlocked);

            // A skill is unlockable only when it is not owned, the player has an unlock point, its
            // rarity tier is open and the player has a character of this class. For example, an
            // unowned skill in an open tier with zero unlock points gets false.
            Unlockable = (Locked && hasUnlocks && RaritySet.Unlocked && hasClass);
            // An owned skill stays enabled even when its tier is locked.
            Enabled = (RaritySet.Unlocked || Owned != null);
        }

        public void Click()
        {
            // Selection happens whether or not the skill is owned; only owned skills are marked
            // seen.
            if (Owned != null) {
                Owned.Seen();
            }
            ScreenModel.Select(this);
        }
    }
}
