/*
 * Registers the countdown screen for UIState.Countdown, gives its view a new context, and links
 * itself to the model.
 */
using UI;
using UnityEngine;

namespace UI
{
  public class CountdownViewModel : UIViewModel
  {
    public CountdownModel Model;
    
    public CountdownContext Context { get { return (CountdownContext)context; } }

    void Awake()
    {
      state = UIState.Countdown;
      context = new CountdownContext();
      View.SetContext(context);
      Model.ViewModel = this;
    }
  }
}
