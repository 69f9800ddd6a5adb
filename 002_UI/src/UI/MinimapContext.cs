/*
 * Clones a dungeon's minimap prefab, initializes the clone for that dungeon and exposes it as the
 * bindable Map. MoveTo then slides the clone so that a chosen room is centred.
 */
using System;
using Dungeons;
using EZData;
using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace UI
{
	public class MinimapContext: Context
	{
		private readonly Property<GameObject> _privateMapProperty = new Property<GameObject>();
		private DungeonMinimap _minimap;

		public MinimapContext(Dungeons.DungeonModel dungeon)
		{
			this.Initialize(dungeon);
		}

		public Property<GameObject> MapProperty
		{
			get { return this._privateMapProperty; }
		}

		public GameObject Map
		{
			get { return this.MapProperty.GetValue(); }
			set { this.MapProperty.SetValue(value); }
		}

		/// <summary>
		/// Requires a successful Initialize and a room id present in Rooms. Moving the minimap to
		/// the negated room position puts that room at the parent's origin: a room at (120, -40)
		/// moves the map to (-120, 40).
		/// </summary>
		public void MoveTo(DungeonRoomModel room)
		{
			DungeonMinimapRoom r = _minimap.Rooms[room.Id];
			Vector3 local = -r.transform.localPosition;

			SpringPosition.Begin(_minimap.gameObject, local, 1.0f);
		}

		/// <summary>
		/// Each failure logs a warning and returns early, so Map is never set.
		/// </summary>
		private void Initialize(Dungeons.DungeonModel dungeon)
		{
			DungeonMinimap minimap = dungeon.Minimap;

			if (minimap == null)
			{
				Debug.LogWarning("No minimap specified for dungeon: " + dungeon.Id);
				return;
			}

			GameObject item = UnityObject.Instantiate(minimap.gameObject) as GameObject;

			if (item == null)
			{
				Debug.LogWarning("Failed to instantiate minimap for dungeon: " + dungeon.Id);
				return;
			}

			_minimap = item.GetComponent<DungeonMinimap>();

			if (_minimap == null)
			{
				Debug.LogWarning("Incorrect minimap asset for dungeon: " + dungeon.Id);
				return;
			}

			_minimap.Initialize(dungeon);
			this.Map = item;
		}
	}
}
