/*
 * Alert-dialog context extended for the login reward dialog with a bound list of reward contexts,
 * an inventory-full flag, and a Claim action forwarded to the login reward model.
 */
using UI;
using EZData;

namespace UI
{
    public class LoginRewardDialogContext : AlertDialogContext
    {
        private readonly EZData.Collection<LoginRewardContext> _privateLoginRewards = new EZData.Collection<LoginRewardContext>(false);
        public EZData.Collection<LoginRewardContext> LoginRewards
        {
            get
            {
                return _privateLoginRewards;
            }
        }

        /// <summary>
        /// Bound flag that the model sets from the player's InventoryFull in UpdatePlayerContext.
        /// </summary>
        private readonly EZData.Property<bool> _privateInventoryFullProperty = new EZData.Property<bool>();
        public EZData.Property<bool> InventoryFullProperty
        {
            get
            {
                return _privateInventoryFullProperty;
            }
        }
        public bool InventoryFull
        {
            get
            {
                return InventoryFullProperty.GetValue();
            }
            set
            {
                InventoryFullProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Casts the base Model; the result is null when the model isn't a LoginRewardDialogModel,
        /// and Claim would then throw.
        /// </summary>
        public LoginRewardDialogModel LoginRewardModel
        {
            get
            {
                return Model as LoginRewardDialogModel;
            }
        }
        public void Claim()
        {
            LoginRewardModel.Claim();
        }

        public LoginRewardDialogContext(LoginRewardDialogModel model) : base(model)
        {
        }
    }
}
