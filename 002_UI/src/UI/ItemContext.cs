/*
 * Wraps one Service.Item as a set of EZData properties and child collections for the UI to read.
 * SetItem copies the item's fields into those properties, adds localized text, colors and sprites,
 * builds the attribute and skill-stat child contexts, and either requests the icon or leaves that
 * to OnShow when lazy loading is on. Click sends story events, marks the item seen and then raises
 * Clicked. UpdateItem re-reads the local player's item table and rebuilds everything when a new
 * instance has replaced the stored one. DeltaToEquipped and DeltaToItem rebuild the attributes
 * against another item so each child context can show the difference.
 */
using System.Collections.Generic;
using System.Linq;

namespace UI
{

public class ItemContext : EZData.Context
{
    private readonly EZData.Property<Service.Item> _privateItemProperty = new EZData.Property<Service.Item>();
    private readonly EZData.Property<int> _privateQuantityProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDetailsProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTypeProperty = new EZData.Property<string>();
    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty = new EZData.Property<UnityEngine.Texture2D>();
    private readonly EZData.Property<bool> _privateHasIconProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateInfoFullProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateClassProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateBaseLevelProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateRatingProperty = new EZData.Property<int>();
    private readonly EZData.Property<UnityEngine.Color> _privateRatingColorProperty = new EZData.Property<UnityEngine.Color>();
    private readonly EZData.Property<bool> _privateHasRatingProperty = new EZData.Property<bool>();
    private readonly EZData.Property<int> _privateCraftCountProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateMaxCraftCountProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateAffinityProperty = new EZData.Property<int>();
    private readonly EZData.Property<UnityEngine.Color> _privateAffinityColorProperty = new EZData.Property<UnityEngine.Color>();
    private readonly EZData.Property<int> _privateRarityProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateBusyProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsUnseenProperty = new EZData.Property<bool>();
    /// <summary>
    /// Starts as true, unlike the other flags; only UpdateActive changes it.
    /// </summary>
    private readonly EZData.Property<bool> _privateActiveProperty = new EZData.Property<bool>(true);
    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateHighlightedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateUpgradedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateUnlockedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateEquippedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateForfeitedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateHasAttributesProperty = new EZData.Property<bool>();
    /// <summary>
    /// Rebuilt by PopulateAttributes on every SetItem and on every DeltaToItem call.
    /// </summary>
    private readonly EZData.Collection<ItemAttributeContext> _privateAttributes = new EZData.Collection<ItemAttributeContext>(false);
    private readonly EZData.Property<bool> _privateHasSkillStatsProperty = new EZData.Property<bool>();
    private readonly EZData.Collection<ItemSkillStatContext> _privateSkillStats = new EZData.Collection<ItemSkillStatContext>(false);
    private readonly EZData.Property<bool> _privateTwoHandedProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateRaritySpriteProperty = new EZData.Property<string>();
    private readonly EZData.Property<UnityEngine.Color> _privateRarityColorProperty = new EZData.Property<UnityEngine.Color>();
    private readonly EZData.Property<string> _privateKindSpriteProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUITargetNameProperty = new EZData.Property<string>();
    /// <summary>
    /// Starts as true; nothing in this class changes it after that.
    /// </summary>
    private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>(true);

    public delegate void ItemEvent(ItemContext itemContext, Service.Item item);

    /// <summary>
    /// Raised by Click only when Item is non-null, after the story events and the seen marking.
    /// </summary>
    public ItemEvent Clicked;

    /// <summary>
    /// Set only by the two-argument constructor, before SetItem runs. When true, SetItem skips the
    /// icon request and OnShow makes it instead.
    /// </summary>
    private readonly bool _iconLazyLoad;
    /// <summary>
    /// Guards LoadIcon so it sends at most one request per item. SetItem resets it so that a newly
    /// assigned item gets its own icon.
    /// </summary>
    private bool _iconRequested;
    /// <summary>
    /// Set by OnShow and never reset here; Shown exposes it read-only.
    /// </summary>
    public bool _shown;

    /// <summary>
    /// Leaves Item null and every property at its default value, except Active and Visible, which
    /// start as true.
    /// </summary>
    public ItemContext()
    {
    }

    public ItemContext(Service.Item item)
    {
        SetItem(item);
    }

    public ItemContext(Service.Item item, bool iconLazyLoad)
    {
        // Assigned before SetItem because SetItem reads this flag to decide whether to load the
        // icon at once.
        _iconLazyLoad = iconLazyLoad;
        SetItem(item);
    }

    public EZData.Property<Service.Item> ItemProperty
    {
        get
        {
            return this._privateItemProperty;
        }
    }

    public Service.Item Item
    {
        get
        {
            return ItemProperty.GetValue();
        }
        // Private, so only SetItem replaces the item; the other properties are kept in step with
        // it there.
        private set
        {
            ItemProperty.SetValue(value);
        }
    }

    public EZData.Property<int> QuantityProperty
    {
        get
        {
            return this._privateQuantityProperty;
        }
    }

    public int Quantity
    {
        get
        {
            return QuantityProperty.GetValue();
        }
        set
        {
            QuantityProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NameProperty
    {
        get
        {
            return this._privateNameProperty;
        }
    }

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

    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return this._privateDescriptionProperty;
        }
    }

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

    public EZData.Property<string> DetailsProperty
    {
        get
        {
            return this._privateDetailsProperty;
        }
    }

    public string Details
    {
        get
        {
            return DetailsProperty.GetValue();
        }
        set
        {
            DetailsProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TypeProperty
    {
        get
        {
            return this._privateTypeProperty;
        }
    }

    public string Type
    {
        get
        {
            return TypeProperty.GetValue();
        }
        set
        {
            TypeProperty.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Texture2D> IconProperty
    {
        get
        {
            return this._privateIconProperty;
        }
    }

    public UnityEngine.Texture2D Icon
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

    public EZData.Property<bool> HasIconProperty
    {
        get
        {
            return this._privateHasIconProperty;
        }
    }

    public bool HasIcon
    {
        get
        {
            return HasIconProperty.GetValue();
        }
        set
        {
            HasIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> InfoProperty
    {
        get
        {
            return this._privateInfoProperty;
        }
    }

    public string Info
    {
        get
        {
            return InfoProperty.GetValue();
        }
        set
        {
            InfoProperty.SetValue(value);
        }
    }

    public EZData.Property<string> InfoFullProperty
    {
        get
        {
            return this._privateInfoFullProperty;
        }
    }

    public string InfoFull
    {
        get
        {
            return InfoFullProperty.GetValue();
        }
        set
        {
            InfoFullProperty.SetValue(value);
        }
    }

    public EZData.Property<int> ClassProperty
    {
        get
        {
            return this._privateClassProperty;
        }
    }

    public int Class
    {
        get
        {
            return ClassProperty.GetValue();
        }
        set
        {
            ClassProperty.SetValue(value);
        }
    }

    public EZData.Property<int> BaseLevelProperty
    {
        get
        {
            return this._privateBaseLevelProperty;
        }
    }

    public int BaseLevel
    {
        get
        {
            return BaseLevelProperty.GetValue();
        }
        set
        {
            BaseLevelProperty.SetValue(value);
        }
    }

    public EZData.Property<int> RatingProperty
    {
        get
        {
            return this._privateRatingProperty;
        }
    }

    public int Rating
    {
        get
        {
            return RatingProperty.GetValue();
        }
        set
        {
            RatingProperty.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Color> RatingColorProperty
    {
        get
        {
            return this._privateRatingColorProperty;
        }
    }

    public UnityEngine.Color RatingColor
    {
        get
        {
            return RatingColorProperty.GetValue();
        }
        set
        {
            RatingColorProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> HasRatingProperty
    {
        get
        {
            return this._privateHasRatingProperty;
        }
    }

    public bool HasRating
    {
        get
        {
            return HasRatingProperty.GetValue();
        }
        set
        {
            HasRatingProperty.SetValue(value);
        }
    }

    public EZData.Property<int> CraftCountProperty
    {
        get
        {
            return this._privateCraftCountProperty;
        }
    }

    public int CraftCount
    {
        get
        {
            return CraftCountProperty.GetValue();
        }
        set
        {
            CraftCountProperty.SetValue(value);
        }
    }

    public EZData.Property<int> MaxCraftCountProperty
    {
        get
        {
            return this._privateMaxCraftCountProperty;
        }
    }

    public int MaxCraftCount
    {
        get
        {
            return MaxCraftCountProperty.GetValue();
        }
        set
        {
            MaxCraftCountProperty.SetValue(value);
        }
    }

    public EZData.Property<int> AffinityProperty
    {
        get
        {
            return this._privateAffinityProperty;
        }
    }

    public int Affinity
    {
        get
        {
            return AffinityProperty.GetValue();
        }
        set
        {
            AffinityProperty.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Color> AffinityColorProperty
    {
        get
        {
            return this._privateAffinityColorProperty;
        }
    }

    public UnityEngine.Color AffinityColor
    {
        get
        {
            return AffinityColorProperty.GetValue();
        }
        set
        {
            AffinityColorProperty.SetValue(value);
        }
    }

    public EZData.Property<int> RarityProperty
    {
        get
        {
            return this._privateRarityProperty;
        }
    }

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

    public EZData.Property<bool> BusyProperty
    {
        get
        {
            return this._privateBusyProperty;
        }
    }

    public bool Busy
    {
        get
        {
            return BusyProperty.GetValue();
        }
        set
        {
            BusyProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsUnseenProperty
    {
        get
        {
            return this._privateIsUnseenProperty;
        }
    }

    public bool IsUnseen
    {
        get
        {
            return IsUnseenProperty.GetValue();
        }
        set
        {
            IsUnseenProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ActiveProperty
    {
        get
        {
            return this._privateActiveProperty;
        }
    }

    public bool Active
    {
        get
        {
            return ActiveProperty.GetValue();
        }
        set
        {
            ActiveProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> SelectedProperty
    {
        get
        {
            return this._privateSelectedProperty;
        }
    }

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

    public EZData.Property<bool> HighlightedProperty
    {
        get
        {
            return this._privateHighlightedProperty;
        }
    }

    public bool Highlighted
    {
        get
        {
            return HighlightedProperty.GetValue();
        }
        set
        {
            HighlightedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> UpgradedProperty
    {
        get
        {
            return this._privateUpgradedProperty;
        }
    }

    public bool Upgraded
    {
        get
        {
            return UpgradedProperty.GetValue();
        }
        set
        {
            UpgradedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> UnlockedProperty
    {
        get
        {
            return this._privateUnlockedProperty;
        }
    }

    public bool Unlocked
    {
        get
        {
            return UnlockedProperty.GetValue();
        }
        set
        {
            UnlockedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> EquippedProperty
    {
        get
        {
            return this._privateEquippedProperty;
        }
    }

    public bool Equipped
    {
        get
        {
            return EquippedProperty.GetValue();
        }
        set
        {
            EquippedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ForfeitedProperty
    {
        get
        {
            return this._privateForfeitedProperty;
        }
    }

    public bool Forfeited
    {
        get
        {
            return ForfeitedProperty.GetValue();
        }
        set
        {
            ForfeitedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> HasAttributesProperty
    {
        get
        {
            return this._privateHasAttributesProperty;
        }
    }

    public bool HasAttributes
    {
        get
        {
            return HasAttributesProperty.GetValue();
        }
        set
        {
            HasAttributesProperty.SetValue(value);
        }
    }

    public EZData.Collection<ItemAttributeContext> Attributes
    {
        get
        {
            return this._privateAttributes;
        }
    }

    public EZData.Property<bool> HasSkillStatsProperty
    {
        get
        {
            return this._privateHasSkillStatsProperty;
        }
    }

    public bool HasSkillStats
    {
        get
        {
            return HasSkillStatsProperty.GetValue();
        }
        set
        {
            HasSkillStatsProperty.SetValue(value);
        }
    }

    public EZData.Collection<ItemSkillStatContext> SkillStats
    {
        get
        {
            return this._privateSkillStats;
        }
    }

    public EZData.Property<bool> TwoHandedProperty
    {
        get
        {
            return this._privateTwoHandedProperty;
        }
    }

    public bool TwoHanded
    {
        get
        {
            return TwoHandedProperty.GetValue();
        }
        set
        {
            TwoHandedProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RaritySpriteProperty
    {
        get
        {
            return this._privateRaritySpriteProperty;
        }
    }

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

    public EZData.Property<UnityEngine.Color> RarityColorProperty
    {
        get
        {
            return this._privateRarityColorProperty;
        }
    }

    public UnityEngine.Color RarityColor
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

    public EZData.Property<string> KindSpriteProperty
    {
        get
        {
            return this._privateKindSpriteProperty;
        }
    }

    public string KindSprite
    {
        get
        {
            return KindSpriteProperty.GetValue();
        }
        set
        {
            KindSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UITargetNameProperty
    {
        get
        {
            return this._privateUITargetNameProperty;
        }
    }

    public string UITargetName
    {
        get
        {
            return UITargetNameProperty.GetValue();
        }
        set
        {
            UITargetNameProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> VisibleProperty
    {
        get
        {
            return this._privateVisibleProperty;
        }
    }

    public bool Visible
    {
        get
        {
            return VisibleProperty.GetValue();
        }
        set
        {
            VisibleProperty.SetValue(value);
        }
    }

    public bool Shown
    {
        get
        {
            return this._shown;
        }
    }

    /// <summary>
    /// Used with lazy loading: the icon is fetched only once the entry is actually shown. When
    /// SetItem has already requested it, the _iconRequested guard makes this call a no-op.
    /// </summary>
    public void OnShow() {
        _shown = true;
        LoadIcon();
    }

    /// <summary>
    /// The order matters. The story events go out first, then the item is marked seen, and only
    /// after that are subscribers told. A null Item returns before any of these steps.
    /// </summary>
    public virtual void Click() {
        if (Item == null) {
            return;
        }

        SendSelectedStoryEvent();
        Seen();

        if (Clicked != null) {
            Clicked(this, Item);
        }
    }

    /// <summary>
    /// Marks only this item instance as seen. It gives up early when the player's unseen-by-id
    /// table has no entry for it, so no request is sent and IsUnseen is left untouched.
    /// </summary>
    public void Seen() {
        var model = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;

        if (!model.UnseenItemsById.ContainsKey(Item.Id)) {
            return;
        }

        // Keeps the unseen records of item type whose targetId matches this item's Id. Equals
        // compares the two values through object equality. The Where query is deferred, so
        // PlayerManager.Seen runs it when it enumerates the result.
        var targetUnseen = model.Unseen.Where(u => u.type == Proto.PlayerUnseen.Type.Item).Where(u => Equals(u.targetId, Item.Id));

        // The local IsUnseen flag is cleared right after handing over the records, without waiting
        // on anything.
        PersistentSingleton<Service.PlayerManager>.Instance.Seen(targetUnseen);

        IsUnseen = false;
    }

    /// <summary>
    /// Marks every owned copy of this item's model as seen, not just this instance. For example,
    /// three owned items sharing one model id, each with an unseen record, all get passed to Seen.
    /// Unlike Seen, there is no early check, so IsUnseen is always cleared.
    /// </summary>
    public void SeenModel() {
        var model = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
        var items = model.Items.Where(item => item.Model.id == Item.Model.id).ToList();
        // The copies are materialised with ToList above so that Exists can be used here; a record
        // matches when its targetId equals any copy's Id.
        var targetUnseen = model.Unseen.Where(u => u.type == Proto.PlayerUnseen.Type.Item).Where(u => items.Exists(item => u.targetId == item.Id));

        PersistentSingleton<Service.PlayerManager>.Instance.Seen(targetUnseen);

        IsUnseen = false;
    }

    /// <summary>
    /// Re-derives IsUnseen from the player's unseen-by-id table. SetItem calls it last, after the
    /// item has been assigned.
    /// </summary>
    public void UpdateUnseen() {
        if (Item == null) {
            return;
        }

        var model = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;

        IsUnseen = model.UnseenItemsById.ContainsKey(Item.Id);
    }

    /// <summary>
    /// Resyncs with the local player's inventory. If no item with this Id is held, nothing changes.
    /// </summary>
    public void UpdateItem() {
        if (Item == null) {
            return;
        }

        var itemsById = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer.ItemsById;
        if (!itemsById.ContainsKey(Item.Id)) {
            return;
        }

        // The player's table may hold a new instance under the same Id. In that case the whole
        // context is rebuilt through SetItem; when it is the same instance, only Equipped is
        // refreshed.
        if (!ReferenceEquals(Item, itemsById[Item.Id])) {
            SetItem(itemsById[Item.Id]);
        }

        Equipped = Item.Equipped;
    }

    /// <summary>
    /// Active is true when the item can be toggled on this character and slot, or when it is
    /// already equipped to the player on that slot. Returns this so calls can be chained.
    /// </summary>
    public ItemContext UpdateActive(Service.Character character, Proto.Slot slot) {
        Active = Item.CanToggle(character, slot) || Item.EquippedToPlayerOnSlot(slot);
        return this;
    }

    /// <summary>
    /// Uses the character currently selected in CharacterManager.
    /// </summary>
    public void DeltaToEquipped(Proto.Slot slot) {
        DeltaToEquipped(PersistentSingleton<CharacterManager>.Instance.Selected, slot);
    }

    /// <summary>
    /// When the item cannot be equipped to this slot, the attributes are left exactly as they were.
    /// Otherwise the comparison target is whatever equipping would replace; see ItemToReplace.
    /// </summary>
    public void DeltaToEquipped(Service.Character character, Proto.Slot slot) {
        if (Item != null && !Item.CanEquipTo(character, slot)) {
            return;
        }

        DeltaToItem(ItemToReplace(character, slot));
    }

    public void DeltaToItem(Service.Item item) {
        {
            // Comparing against the same reference shows no delta, so nothing is rebuilt. This is
            // also the path taken when the item is already equipped, because ItemToReplace then
            // returns Item itself.
            if (ReferenceEquals(item, Item)) {
                return;
            }
        }

        // Rebuilds the attribute list so it also holds zero-valued entries for attribute types
        // only the other item has. Without this, the child contexts below would have nothing to
        // compare those types against. Skill-stat contexts are not rebuilt; the existing ones are
        // reused.
        PopulateAttributes(item);

        foreach (var itemAttributeContext in Attributes.Items) {
            itemAttributeContext.DeltaToItem(item);
        }

        foreach (var itemSkillStatContext in SkillStats.Items) {
            itemSkillStatContext.DeltaToItem(item);
        }
    }

    /// <summary>
    /// The flag is set before the asynchronous load starts, so repeated calls while the load is
    /// pending send no second request.
    /// </summary>
    public void LoadIcon() {
        if (_iconRequested) {
            return;
        }

        _iconRequested = true;

        int assetId = Item.Model.iconAssetId;

        Assets.AssetManager.LoadIdAs<ItemIcon>(assetId).ContinueWith(t => {
            // A null result leaves Icon and HasIcon as they were. HasIcon follows whether the
            // loaded asset actually carried a texture.
            if (t.Result != null) {
                Icon = t.Result.Icon;
                HasIcon = Icon != null;
            }
        });
    }

    /// <summary>
    /// The order is significant. Item is assigned first, because the Populate methods read it.
    /// CraftCount and MaxCraftCount are set before PopulateInfo, which compares them. PopulateClass
    /// runs before KindSprite is chosen, since that choice reads Class.
    /// </summary>
    private void SetItem(Service.Item item) {
        Item = item;
        Quantity = item.Quantity;
        Name = Localization.Get(item.Model.name);
        Description = GetDescription(item);
        Details = GetDetails(item);
        Type = Localization.Get(item.TypeKey);
        BaseLevel = item.BaseLevel;
        Rating = item.Rating;
        HasRating = item.HasRating;
        CraftCount = item.CraftCount;
        MaxCraftCount = item.MaxCraftCount;
        RatingColor = Colors.GetInfoColor(item);
        Affinity = (int)item.Model.affinity;
        // Reads Item rather than the item parameter; both refer to the same object, since Item was
        // assigned at the top.
        AffinityColor = Colors.GetAffinityColor(Item.Model.affinity);
        Equipped = item.Equipped;
        TwoHanded = item.Model.slotType == Proto.ItemSlotType.TwoHand;
        Rarity = (int)Item.Rarity;
        RaritySprite = Sprites.GetRaritySprite(Item.Rarity);
        RarityColor = Colors.GetRarityColor(Item.Rarity);

        // Runs only when the story manager targets this model, and leaves any earlier UITargetName
        // in place otherwise.
        UpdateUITargetName(item);

        PopulateClass();
        PopulateInfo();
        PopulateAttributes();
        PopulateSkillStats();

        KindSprite = GetKindSprite(Class, Item.Model.affinity);

        // Reset so that the icon for the new item is requested even if an icon was already
        // requested for a previous item.
        _iconRequested = false;

        if (!_iconLazyLoad) {
            LoadIcon();
        }

        UpdateUnseen();
    }

    /// <summary>
    /// Items whose rarity is the plain Model value get the short format, with {0} as the type and
    /// {1} as the localized description. All other items get a format whose arguments are {0} the
    /// rarity color as a hex string, {1} the rarity name, {2} the type, {3} the description and {4}
    /// the base level. Equipment uses its own format key.
    /// </summary>
    private static string GetDescription(Service.Item item)
    {
        string type = Localization.Get(item.TypeKey);
        string pretty = Localization.Get(item.Model.description);

        if (item.Rarity == Proto.ItemModelRarity.Type.Model)
        {
            return string.Format(Localization.Get("ItemDescriptionFormat"), type, pretty);
        }

        var rarityColor = Colors.GetRarityColor(item.Rarity);
        // The rarity color goes through NGUIMath twice: first packed into an int, then turned into
        // a 32-bit hex string for the localized format.
        int colorInt = NGUIMath.ColorToInt(rarityColor);
        string hexColor = NGUIMath.DecimalToHex32(colorInt);
        string rarity = Localization.Get(item.RarityKey);

        int baseLevel = item.BaseLevel;
        string format = item.IsEquipment ? "ItemDescriptionEquipmentFormat" : "ItemDescriptionRarityFormat";

        return string.Format(Localization.Get(format), hexColor, rarity, type, pretty, baseLevel);
    }

    /// <summary>
    /// Mirrors GetDescription step for step, but reads the Details format keys, so the two texts
    /// can differ only through their localized formats.
    /// </summary>
    private static string GetDetails(Service.Item item)
    {
        string type = Localization.Get(item.TypeKey);
        string pretty = Localization.Get(item.Model.description);

        if (item.Rarity == Proto.ItemModelRarity.Type.Model)
        {
            return string.Format(Localization.Get("ItemDetailsFormat"), type, pretty);
        }

        var rarityColor = Colors.GetRarityColor(item.Rarity);
        int colorInt = NGUIMath.ColorToInt(rarityColor);
        string hexColor = NGUIMath.DecimalToHex32(colorInt);
        string rarity = Localization.Get(item.RarityKey);

        int baseLevel = item.BaseLevel;
        string format = item.IsEquipment ? "ItemDetailsEquipmentFormat" : "ItemDetailsRarityFormat";

        return string.Format(Localization.Get(format), hexColor, rarity, type, pretty, baseLevel);
    }

    /// <summary>
    /// A class sprite takes priority. The affinity sprite is used only when the class lookup
    /// returns null or empty, for example when Class is 0 because the model lists several classes.
    /// </summary>
    private static string GetKindSprite(int classId, Proto.Element affinity)
    {
        string kindSprite = Sprites.GetCharacterClassSprite(classId);
        if (!string.IsNullOrEmpty(kindSprite))
        {
            return kindSprite;
        }

        return Sprites.GetAffinitySprite(affinity);
    }

    /// <summary>
    /// Always sends ItemSelected first, then one event that depends on the item type. Types not
    /// listed in the switch send only the generic event.
    /// </summary>
    private void SendSelectedStoryEvent() {
        var storyManager = Singleton<Stories.StoryManager>.Instance;

        storyManager.SendStoryEvent("ItemSelected", Item.Model.id);

        switch (Item.Model.type) {
            case Proto.ItemModel.Type.Equipment:
                storyManager.SendStoryEvent("EquipmentSelected", Item.Model.id);
                break;

            case Proto.ItemModel.Type.Skill:
                storyManager.SendStoryEvent("SkillSelected", Item.Model.id);
                break;

            case Proto.ItemModel.Type.Key:
                storyManager.SendStoryEvent("KeySelected", Item.Model.id);
                break;

            case Proto.ItemModel.Type.Potion:
                storyManager.SendStoryEvent("PotionSelected", Item.Model.id);
                break;

            case Proto.ItemModel.Type.Substance:
                storyManager.SendStoryEvent("SubstanceSelected", Item.Model.id);
                break;
        }
    }

    /// <summary>
    /// Returns this context's own item when it is already equipped to the character, which makes
    /// DeltaToItem show no change. Otherwise it returns the item equipped in the slot with the same
    /// id, or null when that slot is empty.
    /// </summary>
    private Service.Item ItemToReplace(Service.Character character, Proto.Slot slot)
    {
        if (Item.EquippedTo(character))
        {
            return Item;
        }

        var item = character.Equipment.Find(item2 => item2.Slot.id == slot.id);
        // A null result means the slot is empty; DeltaToItem then compares against nothing and
        // builds the attributes from this item alone.
        return item != null ? item.Item : null;
    }

    private void UpdateUITargetName(Service.Item item)
    {
        if (!Singleton<Stories.StoryManager>.Instance.UITargetItemIds.Contains(item.Model.id))
        {
            return;
        }

        // The target name is "Item" followed by the model id; for example, model id 42 gives
        // "Item42". It is assigned only if the story manager has an element registered under that
        // name.
        var targetName = "Item" + item.Model.id;
        if (Singleton<Stories.StoryManager>.Instance.HasUIElementTarget(targetName))
        {
            UITargetName = targetName;
        }
    }

    private void PopulateClass()
    {
        var classIds = Item.Model.classIds;
        // Only a model tied to exactly one class keeps that class. For example, [3] gives 3, while
        // [] or [1, 2] gives 0.
        Class = classIds.Count == 1 ? classIds[0] : 0;
    }

    private void PopulateAttributes(Service.Item other = null)
    {
        // A null set means there is nothing to show: skills always give null, and so does an item
        // without attributes when no other item is passed. In that case the list is cleared and
        // HasAttributes is set to false.
        IEnumerable<Service.ItemAttribute> attributes = AttributeSet(other);

        if (attributes == null)
        {
            HasAttributes = false;
            Attributes.Clear();
            return;
        }

        // Sorted by SortIndex so that the display order does not depend on the order of the source
        // list.
        var result = attributes.OrderBy(attribute => attribute.SortIndex).Select(attribute => new ItemAttributeContext(attribute)).ToList();
        Attributes.Set(result);

        HasAttributes = Attributes.Count > 0;
    }

    private IEnumerable<Service.ItemAttribute> AttributeSet(Service.Item other)
    {
        if (Item.IsSkill)
        {
            return null;
        }

        // With no comparison item, or one without attributes, only this item's own attributes are
        // returned; this may be null.
        if (other == null || other.Attributes == null)
        {
            return Item.Attributes;
        }

        var myAttributes = Item.Attributes ?? new List<Service.ItemAttribute>();

        var result = new List<Service.ItemAttribute>(myAttributes);
        foreach (var attribute in other.Attributes)
        {
            if (!myAttributes.Exists(a => a.Type == attribute.Type))
            {
                // Adds a zero-valued placeholder, owned by this item, for each type only the other
                // item has. For example, with own {Attack} and other {Attack, Defense}, the result
                // is Attack plus Defense with value 0, so the delta can show the Defense that
                // would be gained.
                result.Add(new Service.ItemAttribute(Item, new Proto.ItemAttribute { attribute = attribute.Type, value = 0}));
            }
        }

        return result;
    }

    private void PopulateSkillStats()
    {
        // A missing or empty stat list clears the collection and hides the section.
        if(Item.SkillStats == null || Item.SkillStats.Count == 0) {
            HasSkillStats = false;
            SkillStats.Clear();
            return;
        }

        var result = Item.SkillStats.OrderBy(stat => stat.SortIndex).Select(stat => new ItemSkillStatContext(stat)).ToList();

        Proto.Element strongAgainst = Item.StrongAgainst;
        if (strongAgainst != Proto.Element.Undefined)
        {
            // The strong-against row is appended after the sorted stats, so it always comes last.
            // It is added only when the element is not Undefined.
            result.Add(ItemSkillStatContext.StrongAgainst(strongAgainst));
        }

        SkillStats.Set(result);
        HasSkillStats = SkillStats.Count > 0;
    }

    /// <summary>
    /// Item types not covered by the switch leave Info and InfoFull at their previous values.
    /// </summary>
    private void PopulateInfo()
    {
        switch (Item.Model.type)
        {
            case Proto.ItemModel.Type.Equipment:
                Info = string.Format(Localization.Get("ItemRatingFormat"), Item.Rating);
                InfoFull = string.Format(Localization.Get("ItemRatingFormatFull"), Item.Rating);
                break;

            case Proto.ItemModel.Type.Skill:
                // A skill at or past its craft limit shows the max label in place of its level.
                // For example, 5 of 5 gives SkillRatingMax, while 3 of 5 shows Item.Level through
                // SkillRatingFormat.
                Info = CraftCount >= MaxCraftCount ? Localization.Get("SkillRatingMax") : string.Format(Localization.Get("SkillRatingFormat"), Item.Level);
                InfoFull = CraftCount >= MaxCraftCount ? Localization.Get("SkillRatingMax") : string.Format(Localization.Get("SkillRatingFormatFull"), Item.Level);
                break;

            case Proto.ItemModel.Type.Substance:
            case Proto.ItemModel.Type.Key:
            case Proto.ItemModel.Type.Potion:
                Info = string.Format(Localization.Get("ItemQuantityFormat"), Item.Quantity);
                InfoFull = string.Format(Localization.Get("ItemQuantityFormatFull"), Item.Quantity);
                break;
        }
    }
}

}
