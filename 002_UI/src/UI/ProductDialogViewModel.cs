/*
 * Unity component that builds the dialog's context on Awake, binds it to the view, and registers
 * itself with the model so the model can reach that context.
 */
using EZData;
using UnityEngine;

namespace UI
{
    public class ProductDialogViewModel : MonoBehaviour
    {
        public ProductDialogModel Model;
        public NguiRootContext View;

        public ProductDialogContext Context { get; protected set; }

        private void Awake()
        {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }

        protected virtual void CreateContext()
        {
            Context = new ProductDialogContext(Model);
        }
    }
}
