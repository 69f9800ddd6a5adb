/*
 * On Awake, this component builds the enter-dialog context from its Model, gives it to the View
 * and registers itself on the model. On destroy, it calls OnDestroy on each potion slot context.
 */
using LCD;
using UnityEngine;

namespace UI
{
    public class MapLocationEnterDialogViewModel : MonoBehaviour
    {
        public MapLocationEnterDialogModel Model;
        public NguiRootContext View;

        public MapLocationEnterDialogContext Context { get; protected set; }

        void Awake()
        {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }

        void OnDestroy()
        {
            Context.Slots.ForEach(slot => slot.OnDestroy());
        }

        protected virtual void CreateContext()
        {
            Context = new MapLocationEnterDialogContext(Model);
        }
    }
}
