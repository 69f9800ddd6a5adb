/*
 * Holds the bindable state for renaming either the player or one of their characters: current
 * name, desired name, class sprite, cost, and whether the change is free. Each constructor copies
 * the current name into DesiredName and prices the change from the nameChanges count on the player
 * or character data. Purchase does no renaming itself; it raises OnPurchase with this context so
 * whoever subscribed can act on DesiredName.
 */
using EZData;
using Proto;
using Service;
using Player = Service.Player;
using Character = Service.Character;

namespace UI
{
    public class NameChangeContext : Context
    {
        public delegate void NameChangeContextEvent(NameChangeContext context);

        /// <summary>
        /// Raised by Purchase; while no handler is attached, Purchase does nothing.
        /// </summary>
        public NameChangeContextEvent OnPurchase;

        private readonly Property<string> _privateNameProperty = new Property<string>();

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateDesiredNameProperty = new Property<string>();

        public Property<string> DesiredNameProperty
        {
            get { return _privateDesiredNameProperty; }
        }

        public string DesiredName
        {
            get { return DesiredNameProperty.GetValue(); }
            set { DesiredNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateClassSpriteProperty = new Property<string>();

        public Property<string> ClassSpriteProperty
        {
            get { return _privateClassSpriteProperty; }
        }

        public string ClassSprite
        {
            get { return ClassSpriteProperty.GetValue(); }
            set { ClassSpriteProperty.SetValue(value); }
        }

        public readonly VariableContext<CurrencyAmountContext> CostEzVariableContext = new VariableContext<CurrencyAmountContext>(null);

        public CurrencyAmountContext Cost
        {
            get { return CostEzVariableContext.Value; }
            set { CostEzVariableContext.Value = value; }
        }

        private readonly Property<bool> _privateIsFreeProperty = new Property<bool>();

        public Property<bool> IsFreeProperty
        {
            get { return _privateIsFreeProperty; }
        }

        public bool IsFree
        {
            get { return IsFreeProperty.GetValue(); }
            set { IsFreeProperty.SetValue(value); }
        }

        /// <summary>
        /// Set only by the character constructor, so it stays null for a player rename;
        /// NameChangeDialogModel uses that to choose its text keys.
        /// </summary>
        public Character Character { get; private set; }

        public NameChangeContext(Player player)
        {
            Name = player.Name;
            // Starting DesiredName equal to Name lets the dialog treat an unchanged name as a
            // cancel.
            DesiredName = Name;
            var cost = GetCost(player);
            // IsFree comes from the same amount that is shown as Cost, so the two always agree.
            IsFree = cost.value == 0;
            Cost = new CurrencyAmountContext(cost);
        }

        public NameChangeContext(Character character)
        {
            Character = character;
            Name = character.FirstName;
            DesiredName = Name;
            var cost = GetCost(character);
            IsFree = cost.value == 0;
            Cost = new CurrencyAmountContext(cost);
            // Only the character path sets ClassSprite; for a player rename it keeps its default
            // value.
            ClassSprite = Sprites.GetCharacterClassSprite(character.Data.classId);
        }

        public void Purchase()
        {
            if (OnPurchase != null)
            {
                OnPurchase(this);
            }
        }

        private CurrencyAmount GetCost(Player player)
        {
            // When nameChanges is 0 or less the cost is 0 emeralds; otherwise it is the
            // NAME_CHANGE_EMERALDS_COST constant, looked up with 2 as its second argument.
            var value = player.Data.nameChanges <= 0 ? 0 : ContentManager.GetIntConstant("NAME_CHANGE_EMERALDS_COST", 2);
            return new CurrencyAmount { currency = Currency.EMERALDS, value = value };
        }

        private CurrencyAmount GetCost(Character character)
        {
            // Same rule as the player cost, but it reads the character's own nameChanges and the
            // CHARACTER_NAME_CHANGE_EMERALDS_COST constant, with 1 as the second argument.
            var value = character.Data.nameChanges <= 0 ? 0 : ContentManager.GetIntConstant("CHARACTER_NAME_CHANGE_EMERALDS_COST", 1);
            return new CurrencyAmount { currency = Currency.EMERALDS, value = value };
        }
    }
}
