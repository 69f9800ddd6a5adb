/*
 * On Awake, the view-model sets the Victory UI state, wraps its assigned Model in a new
 * VictoryContext, binds that context to View and links the model back to itself.
 */
using UnityEngine;
using EZData;
using Service;
using Proto;

namespace UI
{
    public class VictoryViewModel : UIViewModel
    {
        public VictoryModel Model;

        public VictoryViewModel()
        {
        }

        public VictoryContext Context
        {
            get
            {
                return (VictoryContext) context;
            }
        }

        private void Awake()
        {
            state = UIState.Victory;
            context = new VictoryContext(Model);
            View.SetContext(Context);
            Model.ViewModel = this;
        }
    }
}
