/*
 * Unity component that, on Awake, builds the dialog's context, binds it to the NGUI root view and
 * registers itself as the model's ViewModel, which the model's Context property reads.
 */
using UnityEngine;
using EZData;

namespace UI
{
    public class LocationAlliesDialogViewModel : MonoBehaviour
    {
        public LocationAlliesDialogModel Model;
        public NguiRootContext View;

        public LocationAlliesDialogContext Context
        {
            get;
            protected set;
        }

        void Awake()
        {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }

        protected virtual void CreateContext()
        {
            Context = new LocationAlliesDialogContext(Model);
        }
    }
}
