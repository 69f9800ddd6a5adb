/*
 * Wires up the arena screen's view model in Awake. It tags itself with the Arena UI state, wraps
 * Model in a new ArenaScreenContext, binds that context to the View, and links Model back to this
 * view model. Model must already be assigned when Awake runs.
 */
using UnityEngine;
using EZData;                                       
using Service;

namespace UI
{
    /// <summary>
    /// Arena screen view model.
    /// </summary>
    public class ArenaScreenViewModel : UIViewModel
    {
        #region Fields
        
        public ArenaScreenModel Model;
        
        #endregion
        #region Properties

        /// <summary>
        /// Gets the value of Context.
        /// </summary>
        public ArenaScreenContext Context
        {
            get
            {
                return (ArenaScreenContext)context;
            }
        }

        #endregion
        #region Unity Lifecycle

        // Initialization.
        private void Awake()
        {
            state = UIState.Arena;
        
            context = new ArenaScreenContext(Model);
            View.SetContext(context);

            // This back-link supplies the ViewModel that ArenaScreenModel.Start, IsCurrent and
            // Context read.
            Model.ViewModel = this;
        }
        #endregion
    }
}
