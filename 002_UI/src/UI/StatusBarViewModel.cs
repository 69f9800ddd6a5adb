/*
 * Wires up the status bar at Awake. It builds the context around the assigned StatusBarModel,
 * hands it to the view and registers itself on the model, which StatusBarModel.Start then reads.
 */
using UnityEngine;

namespace UI
{
    public class StatusBarViewModel : UIViewModel
    {
        public StatusBarModel Model;

        public StatusBarContext Context
        {
            get { return (StatusBarContext)context; }
        }

        void Awake()
        {
            state = UIState.None;
            context = new StatusBarContext(Model);
            View.SetContext(context);
            Model.ViewModel = this;
        }
    }
}
