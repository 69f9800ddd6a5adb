/*
 * Credits alert dialog that adds no behavior beyond its own context type. Show fetches the model
 * for a prefab and returns the manager's task for the dialog's result, and the view model
 * overrides CreateContext so the context is a CreditsDialogContext.
 */
using EZData;
using Foundation;
using UnityEngine;

namespace UI {
    [RequireComponent(typeof(CreditsDialogViewModel))]
    public class CreditsDialogModel : AlertDialogModel {
        public CreditsDialogModel() : base() {
        }

        #region Factory
        public static Task<string> Show(GameObject prefab) {
            CreditsDialogModel model = Manager.Get(prefab) as CreditsDialogModel;
              
            return Manager.ShowTask(model);
        }

        #endregion

        #region Context
        /// <summary>
        /// Casts with as, so it yields null if the view model holds another context type.
        /// </summary>
        private CreditsDialogContext Context {
            get { return ViewModel.context as CreditsDialogContext; }
        }
        #endregion
        
        #region Configuration
        public override void Configure() {
            base.Configure();
            
            UpdateViewModel();
        }
        #endregion
        
        #region View Model
        /// <summary>
        /// Empty; Configure calls it after the base configuration.
        /// </summary>
        private void UpdateViewModel() {
        }
        #endregion
    }

    public class CreditsDialogContext : AlertDialogContext {
        public CreditsDialogContext(CreditsDialogModel model) : base(model) {
        }
        
        public CreditsDialogModel CreditsModel {
            get { return Model as CreditsDialogModel; }
        }
    }

    public class CreditsDialogViewModel : AlertDialogViewModel {
        public CreditsDialogViewModel() : base() {
        }
        
        protected override void CreateContext() {
            context = new CreditsDialogContext(Model as CreditsDialogModel);
        }
    }
}
