/*
 * Creates the PausedDialogContext in Awake, binds it to the view and links itself to the model;
 * subclasses may override CreateContext.
 */
using UnityEngine;
using UI;

namespace UI
{
  public class PausedDialogViewModel : MonoBehaviour
  {
    public PausedDialogModel Model;
    public NguiRootContext View;
    
    public PausedDialogContext Context
    {
      get;
      protected set;
    }
    
    private void Awake()
    {
      CreateContext();
      View.SetContext(Context);
      Model.ViewModel = this;
    }
    
    protected virtual void CreateContext()
    {
      Context = new PausedDialogContext(Model);
    }
  }
}
