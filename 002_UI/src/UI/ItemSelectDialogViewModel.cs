using UnityEngine;

namespace UI
{
    /// <summary>
    /// View model for item select dialogs.
    /// </summary>
    public class ItemSelectDialogViewModel : MonoBehaviour
    {
        /// <summary>
        /// The model.
        /// </summary>
        public ItemSelectDialogModel Model;

        /// <summary>
        /// The view.
        /// </summary>
        public NguiRootContext View;

        /// <summary>
        /// Data context.
        /// </summary>
        public ItemSelectDialogContext Context { get; protected set; }

        /// <summary>
        /// The context must exist before the view binds to it. The model reaches Context only
        /// through ViewModel, which is assigned here.
        /// </summary>
        void Awake()
        {
            CreateContext();

            View.SetContext(Context);

            Model.ViewModel = this;
        }

        protected virtual void CreateContext()
        {
            Context = new ItemSelectDialogContext(Model);
        }
    }
}
