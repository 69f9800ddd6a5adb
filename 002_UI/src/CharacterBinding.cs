/*
 * Tracks a Service.Character found at Path in the data context and keeps Character equal to it.
 * Bind subscribes to the property's changes and calls OnChange once, and Unbind removes that
 * subscription. When the value becomes a different object, the sibling Avatars.Avatar is asked to
 * load it.
 */
using EZData;
using UI;
using UnityEngine;

public class CharacterBinding : NguiBinding {

	private Property<Service.Character> _characterProperty;
	private Avatars.Avatar _avatar;

	public Service.Character Character { get; private set; }

	public override void Awake ()
	{
		base.Awake();
		_avatar = GetComponent<Avatars.Avatar>();
	}

	protected override void Unbind()
	{
		if (_characterProperty != null)
		{
			_characterProperty.OnChange -= OnChange;
			_characterProperty = null;
		}
	}
	
	protected override void Bind ()
	{
		var context = GetContext(Path);
		if (context == null)
		{
		    Debug.LogWarning("CharacterBinding.UpdateBinding - context is null");
		    return;
		}

		_characterProperty = context.FindProperty<Service.Character>(Path, this);
		if (_characterProperty != null) 
		{
			_characterProperty.OnChange += OnChange;
		}
		OnChange();
	}
	
	protected override void OnChange()
	{
		if (_characterProperty == null)
		{
			return;
		}
		var currentCharacter = Character;
		var character = _characterProperty.GetValue();
		// This is a reference comparison, so setting the same character object again does not
		// reload the avatar.
		var changed = character != currentCharacter;
		Character = character;
		if (_avatar && changed)
		{
			_avatar.Load(Character);
		}
	}	
}
