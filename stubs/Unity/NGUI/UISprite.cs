// Stands in for NGUI's UISprite, UIAtlas and UISpriteData: a widget showing one named sprite of an
// atlas. The atlas keeps its sprite list; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget
{
	/// <summary>The sprite data looked up for spriteName (cleared when the name or atlas changes).</summary>
	[System.NonSerialized] protected UISpriteData mSprite;

	private UIAtlas _atlas;
	private string _spriteName;
	private float _fillAmount = 1f;

	public UIAtlas atlas
	{
		get { return _atlas; }
		set
		{
			if (_atlas == value)
				return;
			_atlas = value;
			mSprite = null;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get { return _spriteName; }
		set
		{
			if (_spriteName == value)
				return;
			_spriteName = value;
			mSprite = null;
			MarkAsChanged();
		}
	}

	/// <summary>The filled part of the sprite, 0..1.</summary>
	public float fillAmount
	{
		get { return _fillAmount; }
		set
		{
			var clamped = Mathf.Clamp01(value);
			if (_fillAmount == clamped)
				return;
			_fillAmount = clamped;
			MarkAsChanged();
		}
	}
}

/// <summary>One sprite's rectangle and borders inside its atlas texture, in pixels.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		foreach (var sprite in spriteList)
		{
			if (sprite != null && sprite.name == name)
				return sprite;
		}
		return null;
	}
}
