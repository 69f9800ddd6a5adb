/*
 * Builds the skill tiers for one character class and keeps the non-empty ones for display. The
 * constructor resolves the class from content and records whether the local player has a character
 * of that class. It then gathers the skill item models usable by the class and chains five rarity
 * sets from common to legendary, each pointing at the one before. UpdateContext refreshes the
 * non-empty sets in ascending rarity, which is the order the tier lock rules need.
 */
using System.Linq;
using System.Collections.Generic;
using EZData;
using Service;

namespace UI
{
    public class SkillSetContext : Context
    {
        /// <summary>
        /// This holds the non-empty rarity sets in ascending rarity; the same list is set into the
        /// bound Rarities collection.
        /// </summary>
        private List<SkillRaritySetContext> _rarities;

        /// <summary>
        /// All state is built by the private SetClass during construction, so the class cannot be
        /// changed later from outside.
        /// </summary>
        public SkillSetContext(SkillsScreenModel model, int classId)
        {
            Model = model;
            SetClass(classId);
        }

        public SkillsScreenModel Model { get; private set; }

        public Proto.CharacterClass CharacterClass { get; private set; }


        public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

        public EZData.Property<bool> HasClassProperty { get { return _privateHasClassProperty; } }
        /// <summary>
        /// HasClass is fixed when the class is set. The rarity sets read it to lock every tier when
        /// the player has no character of this class.
        /// </summary>
        public bool HasClass
        {
            get { return HasClassProperty.GetValue(); }
            set { HasClassProperty.SetValue(value); }
        }
        private readonly EZData.Property<bool> _privateHasClassProperty = new EZData.Property<bool>();

        /// <summary>
        /// The five named tiers hold every set, including empty ones, while Rarities and _rarities
        /// hold only the non-empty sets.
        /// </summary>
        public SkillRaritySetContext Common
        {
            get { return CommonEzVariableContext.Value; }
            set { CommonEzVariableContext.Value = value; }
        }
        public readonly EZData.VariableContext<SkillRaritySetContext> CommonEzVariableContext = new EZData.VariableContext<SkillRaritySetContext>(null);
        public SkillRaritySetContext Uncommon
        {
            get { return UncommonEzVariableContext.Value; }
            set { UncommonEzVariableContext.Value = value; }
        }
        public readonly EZData.VariableContext<SkillRaritySetContext> UncommonEzVariableContext = new EZData.VariableContext<SkillRaritySetContext>(null);
        public SkillRaritySetContext Rare
        {
            get { return RareEzVariableContext.Value; }
            set { RareEzVariableContext.Value = value; }
        }
        public readonly EZData.VariableContext<SkillRaritySetContext> RareEzVariableContext = new EZData.VariableContext<SkillRaritySetContext>(null);
        public SkillRaritySetContext Exotic
        {
            get { return ExoticEzVariableContext.Value; }
            set { ExoticEzVariableContext.Value = value; }
        }
        public readonly EZData.VariableContext<SkillRaritySetContext> ExoticEzVariableContext = new EZData.VariableContext<SkillRaritySetContext>(null);
        public SkillRaritySetContext Legendary
        {
            get { return LegendaryEzVariableContext.Value; }
            set { LegendaryEzVariableContext.Value = value; }
        }
        public readonly EZData.VariableContext<SkillRaritySetContext> LegendaryEzVariableContext = new EZData.VariableContext<SkillRaritySetContext>(null);

        public Collection<SkillRaritySetContext> Rarities { get { return _privateRarities; } }
        private readonly Collection<SkillRaritySetContext> _privateRarities = new Collection<SkillRaritySetContext>(false);

        public void UpdateContext()
        {
            foreach (SkillRaritySetContext rarity in _rarities) {
                rarity.UpdateContext();
            }
        }

        private void SetClass(int classId)
        {
            Content content = ContentManager.Instance.Content;
            // An unknown class id yields a null CharacterClass and a null Name.
            CharacterClass = content.Classes.ContainsKey(classId) ? content.Classes[classId] : null;
            Name = (CharacterClass != null) ? Localization.Get(CharacterClass.name) : null;

            Player player = PlayerManager.Instance.LocalPlayer;
            HasClass = player.HasCharacterWithClass(CharacterClass);

            // A skill model with no class ids is shared by every class; otherwise its class ids
            // must include this class id.
            List<Proto.ItemModel> itemModels = content.ItemModels.Values
                .Where(model => model.type == Proto.ItemModel.Type.SKILL)
                .Where(model => model.classIds.Count == 0 || model.classIds.Contains(classId))
                .ToList();

            // Each set is built after its predecessor so that the predecessor can be passed as
            // Previous. Every set receives the full model list and filters it down to its own
            // rarity.
            Common = new SkillRaritySetContext(this, itemModels, Proto.ItemModelRarity.Type.COMMON, null);
            Uncommon = new SkillRaritySetContext(this, itemModels, Proto.ItemModelRarity.Type.UNCOMMON, Common);
            Rare = new SkillRaritySetContext(this, itemModels, Proto.ItemModelRarity.Type.RARE, Uncommon);
            Exotic = new SkillRaritySetContext(this, itemModels, Proto.ItemModelRarity.Type.EXOTIC, Rare);
            Legendary = new SkillRaritySetContext(this, itemModels, Proto.ItemModelRarity.Type.LEGENDARY, Exotic);

            // Empty tiers are left out of updating and display but still serve as Previous for the
            // next tier.
            _rarities = new List<SkillRaritySetContext> { Common, Uncommon, Rare, Exotic, Legendary }.Where(r => !r.Empty).ToList();

            Rarities.Set(_rarities);
        }
    }
}
