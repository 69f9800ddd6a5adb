/*
 * Registers the character screen for UIState.Character, builds its context around the model, and
 * links the model back to itself.
 */
using Foundation;
using Service;
using UnityEngine;

namespace UI
{
  public class CharacterViewModel : UIViewModel
  {
    public CharacterModel Model;

    public CharacterCreateContext Context { get { return (CharacterCreateContext)context; } }

    void Awake()
    {
      state = UIState.Character;
      context = new CharacterCreateContext(Model);
      View.SetContext(Context);
      Model.ViewModel = this;
    }
  }
}
