/*
 * On Awake, this component creates the info dialog context for its Model, hands it to the View and
 * registers itself as the model's ViewModel.
 */
using UnityEngine;
using LCD;

namespace UI
{
    public class MapLocationInfoDialogViewModel : MonoBehaviour
    {
        public MapLocationInfoDialogModel Model;
        public NguiRootContext View;

        public MapLocationInfoDialogContext Context { get; protected set; }

        void Awake()
        {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }

        protected virtual void CreateContext()
        {
            Context = new MapLocationInfoDialogContext(Model);
        }
    }
}
