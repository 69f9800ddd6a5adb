/*
 * Binds the unranked screen: in Awake it sets its UI state, creates the context around Model,
 * hands it to View and links Model back to itself.
 */
using Proto;
using Service;
using UnityEngine;

namespace UI
{
    public class UnrankedScreenViewModel : UIViewModel
    {
        public UnrankedScreenModel Model;

        public UnrankedScreenContext Context
        {
            get
            {
                return (UnrankedScreenContext)context;
            }
        }

        void Awake()
        {
            state = UIState.Unranked;
            context = new UnrankedScreenContext(Model);
            View.SetContext(context);

            Model.ViewModel = this;
        }
    }
}
