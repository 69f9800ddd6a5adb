/*
 * Groups the skills of one rarity within a class's skill set and decides whether that rarity tier
 * is open. The constructor keeps only the models of its rarity and wraps each one in a
 * SkillContext. It also reads how many owned skills of this tier the content requires and builds
 * the grid placeholders. UpdateContext refreshes ownership for every skill, derives the tier lock
 * from the previous tier in the chain, picks a status message and then updates each skill.
 * UpdateRoutine afterwards feeds the skills into the bound collection one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EZData;
using Proto;
using UnityEngine;
using Service;
using Item = Service.Item;
using Player = Service.Player;
using Content = Service.Content;

namespace UI
{
    public class SkillRaritySetContext : Context
    {
        /// <summary>
        /// Placeholders fill whole rows of five, with at least one row even when the tier has no
        /// skills.
        /// </summary>
        public const int PlaceholderMinRows = 1;
        public const int PlaceholdersPerRow = 5;
        /// <summary>
        /// This is the number of seconds between successive skills added by UpdateRoutine.
        /// </summary>
        public const float DelayBetweenItems = 0.05f;

        /// <summary>
        /// Every skill of this rarity is kept here, apart from the bound Skills collection, so
        /// updates can work on all of them while the view is filled gradually.
        /// </summary>
        private readonly List<SkillContext> _contexts;
        private ItemModelRarity.Type _rarity;

        public SkillRaritySetContext(SkillSetContext set, IEnumerable<ItemModel> skillModels, ItemModelRarity.Type rarity, SkillRaritySetContext previous)
        {
            _rarity = rarity;
            Set = set;
            Name = Localization.Get(Service.Item.GetRarityKey(rarity));
            Rarity = (int)rarity;
            RaritySprite = Sprites.GetRaritySprite(rarity);
            Previous = previous;
            Message = string.Empty;
            _contexts = skillModels.Where(model => model.skill.rarity == rarity).Select(model => new SkillContext(this, model)).ToList();

            Content content = ContentManager.Instance.Content;
            // Required is the count of owned skills in this tier that the next tier checks. With
            // no matching requirement it is 0, which never locks the next tier by count.
            SpellUnlockRequirement unlockRequirement = content.Data.spellUnlockRequirements.Find(r => r.rarity == rarity);
            Required = (unlockRequirement != null) ? unlockRequirement.requiredSpells : 0;

            UpdatePlaceholderContexts();
        }

        /// <summary>
        /// This is the next lower rarity set, or null for the first set in the chain.
        /// </summary>
        public SkillRaritySetContext Previous { get; private set; }
        public SkillSetContext Set { get; private set; }


        public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

        public EZData.Property<int> RarityProperty { get { return _privateRarityProperty; } }
        public int Rarity
        {
            get { return RarityProperty.GetValue(); }
            set { RarityProperty.SetValue(value); }
        }
        private readonly EZData.Property<int> _privateRarityProperty = new EZData.Property<int>();

        public EZData.Property<string> RaritySpriteProperty { get { return _privateRaritySpriteProperty; } }
        public string RaritySprite
        {
            get { return RaritySpriteProperty.GetValue(); }
            set { RaritySpriteProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateRaritySpriteProperty = new EZData.Property<string>();

        public Collection<SkillContext> Skills { get { return _privateSkills; } }
        private readonly Collection<SkillContext> _privateSkills = new Collection<SkillContext>(false);

        public Collection<ItemPlaceholder> Placeholders { get { return _privatePlaceholders; } }
        private readonly Collection<ItemPlaceholder> _privatePlaceholders = new Collection<ItemPlaceholder>(false);

        public Property<int> OwnedProperty { get { return _privateOwnedProperty; } }
        public int Owned
        {
            get { return OwnedProperty.GetValue(); }
            set { OwnedProperty.SetValue(value); }
        }
        private readonly Property<int> _privateOwnedProperty = new Property<int>();

        public Property<int> RequiredProperty { get { return _privateRequiredProperty; } }
        public int Required
        {
            get { return RequiredProperty.GetValue(); }
            set { RequiredProperty.SetValue(value); }
        }
        private readonly Property<int> _privateRequiredProperty = new Property<int>();

        public Property<bool> UnlockedProperty { get { return _privateUnlockedProperty; } }
        public bool Unlocked
        {
            get { return UnlockedProperty.GetValue(); }
            set { UnlockedProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateUnlockedProperty = new Property<bool>();


        public Property<bool> LockedProperty { get { return _privateLockedProperty; } }
        public bool Locked
        {
            get { return LockedProperty.GetValue(); }
            set { LockedProperty.SetValue(value); }
        }
        private readonly Property<bool> _privateLockedProperty = new Property<bool>();

        public Property<string> MessageProperty { get { return _privateMessageProperty; } }
        public string Message
        {
            get { return MessageProperty.GetValue(); }
            set { MessageProperty.SetValue(value); }
        }
        private readonly Property<string> _privateMessageProperty = new Property<string>();

        /// <summary>
        /// Empty is true when no model of this rarity exists; SkillSetContext leaves such sets out
        /// of its list.
        /// </summary>
        public bool Empty { get { return _contexts.Count == 0; } }

        public void UpdateContext()
        {
            Name = Localization.Get(Item.GetRarityKey(_rarity));

            // Skills is emptied here and refilled only by UpdateRoutine, so the view shows no
            // skills until that coroutine runs after this method.
            Skills.Clear();

            Player player = PlayerManager.Instance.LocalPlayer;
            Dictionary<int, Service.Item> itemsByModelId = player.ItemsByModelId;
            // Each update builds a new ItemContext for an owned model, or null when the player has
            // no item with that model id.
            foreach (SkillContext skillContext in _contexts) {
                skillContext.Owned = itemsByModelId.ContainsKey(skillContext.Model.id) ? new ItemContext(itemsByModelId[skillContext.Model.id]) : null;
            }

            Owned = _contexts.Count(context => context.Owned != null);

            // The tier lock rules apply in order. Having no character of the class locks the tier,
            // the first tier is otherwise open, and a locked previous tier locks this one.
            // Otherwise the previous tier must own at least its Required count, so Previous.Owned
            // 2 with Previous.Required 5 gives Locked true. Because this reads Previous's values,
            // Previous must already be updated; SkillSetContext updates the tiers from lowest
            // rarity upward.
            if (!Set.HasClass) {
                Locked = true;
            } else if (Previous == null) {
                Locked = false;
            } else if (Previous.Locked) {
                Locked = true;
            } else {
                Locked = Previous.Owned < Previous.Required;
            }

            Unlocked = !Locked;

            // The message branches follow the lock rules. The count form fills its format with the
            // previous tier's owned and required values, such as 2 and 5.
            if (Unlocked) {
                Message = Localization.Get("SkillsSectionUnlocked");
            } else if (!Set.HasClass) {
                Message = Localization.Get("SkillsSectionNeedClass");
            } else if (Previous != null && Previous.Locked) {
                Message = Localization.Get("SkillsSectionMustUnlockPrevious");
            } else if (Previous != null && Previous.Required > 0) {
                Message = string.Format(Localization.Get("SkillsSectionLockedFormat"), Previous.Owned, Previous.Required);
            } else {
                Message = Localization.Get("SkillsSectionLocked");
            }

            // This runs last because each skill's Unlockable reads this set's Unlocked.
            foreach (SkillContext skillContext in _contexts) {
                skillContext.UpdateContext();
            }
        }

        /// <summary>
        /// This Unity coroutine adds one skill, waits DelayBetweenItems, then adds the next, so
        /// five skills take about a quarter of a second to appear. It adds without clearing and
        /// relies on UpdateContext having emptied Skills first.
        /// </summary>
        public IEnumerator UpdateRoutine()
        {
            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (SkillContext context in _contexts) {
                Skills.Add(context);
                yield return wait;
            }
        }

        private void UpdatePlaceholderContexts()
        {
            // The row count is the ceiling of skills over five, with a minimum of one. For
            // example, 7 skills gives ceil(1.4) = 2 rows and 10 placeholders, and 0 skills gives 1
            // row and 5 placeholders.
            int rows = Mathf.Max(PlaceholderMinRows, Mathf.CeilToInt(_contexts.Count / (float)PlaceholdersPerRow));
            var contexts = new List<ItemPlaceholder>();
            for (int row = 0; row < rows; row++) {
                for (int i = 0; i < PlaceholdersPerRow; i++) {
                    contexts.Add(new ItemPlaceholder());
                }
            }
            // This replaces the whole bound collection at once. It is called only from the
            // constructor, and _contexts does not change afterwards.
            Placeholders.Set(contexts);
        }
    }
}
