/*
 * Empty virtual Unity callbacks for subclasses to override; calling base does nothing.
 */
using UnityEngine;

namespace UI
{
  public class UIModel : MonoBehaviour
  {
    #region Unity

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    #endregion
  }
}
