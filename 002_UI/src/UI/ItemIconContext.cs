/*
 * Bindable context exposing an item icon texture that is loaded asynchronously from an asset id.
 */
using UnityEngine;
using EZData;

namespace UI
{
	public class ItemIconContext : Context
	{
		public ItemIconContext(int id)
		{
			// An id of 0 skips the load, and Icon keeps its default value.
			if (id != 0)
			{
				Assets.AssetManager.LoadIdAs<ItemIcon>(id).ContinueWith(t =>
				{
					// A null load result leaves Icon unchanged.
					if (t.Result != null)
					{
						Icon = t.Result.Icon;
					}
				});
			}
		}

		private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

		public Property<Texture2D> IconProperty
		{
			get { return _privateIconProperty; }
		}

		public Texture2D Icon
		{
			get { return IconProperty.GetValue(); }
			set { IconProperty.SetValue(value); }
		}
	}
}
