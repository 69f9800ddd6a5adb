/*
 * Bindable view of a PlayerPack: localized name, description and details, one PackEntryContext per
 * entry, up to three preview icons, an optional loaded prefab, and expiry state. The constructor
 * builds everything once. SetPack swaps in a newer pack and refreshes icons and expiry, and
 * UpdateExpiry can be called again to refresh the countdown against server time. Entries are not
 * loaded until LoadEntries is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets;
using EZData;
using Service;
using UnityEngine;

namespace UI
{
	public class PackContext : Context
	{
		public const int PreviewIconsMax = 3;

		/// <summary>
		/// UpdateExpiry reads this pack; each SetPack call replaces it.
		/// </summary>
		private PlayerPack _pack;

		public Property<string> NameProperty
		{
			get { return this._privateNameProperty; }

		}private readonly Property<string> _privateNameProperty = new Property<string>();
		public string Name
		{
			get { return this.NameProperty.GetValue(); }
			set { this.NameProperty.SetValue(value); }
		}

		public Property<string> DescriptionProperty
		{
			get { return this._privateDescriptionProperty; }

		}private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		public string Description
		{
			get { return this.DescriptionProperty.GetValue(); }
			set { this.DescriptionProperty.SetValue(value); }
		}

		public Property<string> DetailsProperty
		{
			get { return this._privateDetailsProperty; }

		}private readonly Property<string> _privateDetailsProperty = new Property<string>();
		public string Details
		{
			get { return this.DetailsProperty.GetValue(); }
			set { this.DetailsProperty.SetValue(value); }
		}

		public Property<GameObject> PrefabProperty
		{
			get { return this._privatePrefabProperty; }

		}private readonly Property<GameObject> _privatePrefabProperty = new Property<GameObject>();
		public GameObject Prefab
		{
			get { return this.PrefabProperty.GetValue(); }
			set { this.PrefabProperty.SetValue(value); }
		}

		private readonly Collection<PackEntryContext> _privateEntries = new Collection<PackEntryContext>(false);
		public Collection<PackEntryContext> Entries
		{
			get { return _privateEntries; }
		}

		private readonly Collection<ItemIconContext> _privatePreviewIcons = new Collection<ItemIconContext>(false);
		public Collection<ItemIconContext> PreviewIcons
		{
			get { return _privatePreviewIcons; }
		}

		public Property<bool> ExpiresProperty
		{
			get { return this._privateExpiresProperty; }

		}private readonly Property<bool> _privateExpiresProperty = new Property<bool>();
		public bool Expires
		{
			get { return this.ExpiresProperty.GetValue(); }
			set { this.ExpiresProperty.SetValue(value); }
		}

		public Property<bool> ExpiredProperty
		{
			get { return this._privateExpiredProperty; }

		}private readonly Property<bool> _privateExpiredProperty = new Property<bool>();
		public bool Expired
		{
			get { return this.ExpiredProperty.GetValue(); }
			set { this.ExpiredProperty.SetValue(value); }
		}

		public Property<string> ExpiryProperty
		{
			get { return this._privateExpiryProperty; }

		}private readonly Property<string> _privateExpiryProperty = new Property<string>();
		public string Expiry
		{
			get { return this.ExpiryProperty.GetValue(); }
			set { this.ExpiryProperty.SetValue(value); }
		}

		public PackContext(PlayerPack pack)
		{
			_pack = pack;
			this.Name = Localization.Get(pack.Name);
			this.Description = Localization.Get(pack.Description);
			this.Details = Localization.Get(pack.Details);
			List<PackEntryContext> entries = new List<PackEntryContext>();
			foreach (PlayerPackEntry entry in pack.Entries)
			{
				entries.Add(new PackEntryContext(entry));
			}
			Entries.Set(entries);

			// No prefab load starts when AssetId is 0. Otherwise Prefab is set only when the load
			// finishes with a non-null result, so it stays null until then.
			if (pack.AssetId != 0)
			{
				AssetManager.LoadId(pack.AssetId).ContinueWith(t =>
				{
					if (t.Result)
						this.Prefab = t.Result;
				});
			}

			SetPack(pack);
			UpdateExpiry();
		}

		public void SetPack(PlayerPack pack)
		{
			_pack = pack;
			// Icons are rebuilt only when the capped count changes, for example from 2 ids to 3. A
			// pack with the same number of ids keeps its existing icon contexts.
			List<int> icons = pack.PreviewIconIds.Take(PackContext.PreviewIconsMax).ToList();

			if (icons.Count != PreviewIcons.Count)
			{
				PreviewIcons.Set(icons.Select(id => new ItemIconContext(id)).ToList());
			}

			UpdateExpiry();
		}

		public void UpdateExpiry()
		{
			this.Expires = _pack.Expires;

			// A pack that does not expire leaves Expired and Expiry as they were.
			if (!this.Expires)
				return;

			DateTime endTime = _pack.ExpireTime;
			DateTime now = PersistentSingleton<UserManager>.Instance.GetServerTime();
			// An end time equal to server time already counts as expired and gets a zero span. For
			// example, a pack ending 90 minutes after server time gives a 1:30:00 span to
			// Localize.TimeSpan.
			this.Expired = endTime <= now;
			TimeSpan span = this.Expired ? new TimeSpan() : endTime - now;
			this.Expiry = Localize.TimeSpan(span);
		}

		/// <summary>
		/// Calls Load on each entry in Entries. The constructor does not call this method.
		/// </summary>
		public void LoadEntries()
		{
			foreach (PackEntryContext entry in Entries.Items)
			{
				entry.Load();
			}
		}
	}
}
