/*
 * Keeps Item in step with a Service.Item property found through the binding context at Path. Bind
 * subscribes to the property's change event and pulls its current value at once, and Unbind
 * detaches the handler and drops the reference.
 */
using UnityEngine;
using Proto;

public class ItemBinding : NguiBinding
{
  public Service.Item Item { get; private set; }

  private EZData.Property<Service.Item> _itemProperty;

  protected override void Unbind()
  {
    if (_itemProperty != null)
    {
      _itemProperty.OnChange -= OnChange;
      _itemProperty = null;
    }
  }

  protected override void Bind()
  {
    var context = GetContext(Path);
    if(context == null)
    {
      Debug.LogWarning("PlayerItemBinding.UpdateBinding - context is null");
      return;
    }

    _itemProperty = context.FindProperty<Service.Item>(Path, this);
    if(_itemProperty != null)
    {
      _itemProperty.OnChange += OnChange;
    }

    // Also runs when no property was found, and then Item keeps its previous value.
    OnChange();
  }

  protected override void OnChange()
  {
    if(_itemProperty != null)
    {
      Item = _itemProperty.GetValue();
    }
  }
}
