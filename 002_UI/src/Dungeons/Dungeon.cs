using System.Collections;
using System.Collections.Generic;

namespace Dungeons
{
	using System;
	using Service;
	using UnityEngine;

	/// <summary>
	/// Keeps the current room, a queue of rooms built ahead of it, and recently left rooms waiting
	/// to be recycled.
	/// </summary>
	public class Dungeon : MonoBehaviour
	{
		public delegate void DungeonRoomEventHandler(DungeonRoom room);

		/// <summary>
		/// With LookAhead 2, up to 3 upcoming rooms are kept built. With LookBehind 1, one left
		/// room is kept before recycling.
		/// </summary>
		public int LookAhead = 2;
		public int LookBehind = 1;

		private readonly Queue<DungeonRoom> _future = new Queue<DungeonRoom>();
		private readonly Queue<DungeonRoom> _past = new Queue<DungeonRoom>();

		private DungeonRoom _latest;
		private DungeonRoom _next;

		public DungeonModel Model { get; private set; }
		public DungeonRoom Room { get; private set; }
		/// <summary>
		/// A room without exits ends the dungeon.
		/// </summary>
		public bool Complete { get { return Room && !Room.HasExits; } }

		public event DungeonRoomEventHandler AdvanceEvent;

		public void Initialize(DungeonModel model, DungeonState dungeonState)
		{
			// The starting room goes through the queue so that _latest points at it and later
			// rooms chain from it.
			Model = model;

			// Create a new dungeon room for the root of the dungeon and add it to the queue.
			AddFutureRoom(model.StartingRoom);

			// Pop the dungeon room we created above into the rooms variable.
			Room = _future.Dequeue();

			// Create any additional future rooms that we'd like to have for our room.
			CreateFutureRooms();
		}

		/// <summary>
		/// Pre-building stops at a branching room, so a current room with several exits has no
		/// successor yet and its first exit is chosen here.
		/// </summary>
		public IEnumerator Advance()
		{
			// If there is more than 1 exit, we default to the first exit and create a room for it.
			if (Room.Model.Exits.Count > 1)
			{
				AddFutureRoom(Room.Model.Exits[0]);
			}

			// Create future rooms for the rest of the dungeon.
			CreateFutureRooms();

			// Dequeue the next dungeon room.
			_next = _future.Dequeue();
			if (AdvanceEvent != null) AdvanceEvent(_next);

			// Return to follow mode.
			Singleton<CameraController>.Instance.FollowMode();

			// Show the exit animation for the current room and the entrance for the next.
			yield return StartCoroutine(Room.Exit());
			yield return StartCoroutine(_next.Enter());
			
			// Add the current room to the past rooms list.
			_past.Enqueue(Room);

			// Advance our rooms array.
			Room = _next;

			// Remove any old dungeon rooms
			RecyclePastRooms();
		}

		public void PauseAdvance()
		{
			if (Room != null) Room.PauseFollow();
			// After Advance finishes, _next equals Room, and this check avoids pausing the same
			// room twice.
			if (_next != null && _next != Room) _next.PauseFollow();
		}

		public void ResumeAdvance()
		{
			if (Room != null) Room.ResumeFollow();
			if (_next != null && _next != Room) _next.ResumeFollow();
		}

		private void CreateFutureRooms()
		{
			int amount = LookAhead + 1;
			while (_future.Count < amount)
			{
				// The chain extends only through single-exit rooms and stops at a branch or a dead
				// end.
				if (_latest.Model.Exits.Count == 1)
				{
					AddFutureRoom(_latest.Model.Exits[0]);
				}
				else break;
			}
		}

		private void AddFutureRoom(DungeonRoomModel model)
		{
			// Each room is placed relative to the previously created one.
			_latest = CreateRoom(model, _latest);
			_future.Enqueue(_latest);
		}

		private DungeonRoom CreateRoom(DungeonRoomModel model, DungeonRoom previous)
		{
			DungeonRoom obj = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonRoom>(model.Prefab, true, true, null);
			obj.transform.parent = transform;
			obj.Initialize(model, previous);
			obj.Place();
			return obj;
		}

		private void RecyclePastRooms()
		{
			// The oldest left rooms are recycled first.
			while (_past.Count > LookBehind)
			{
				_past.Dequeue().Recycle();
			}
		}
	}
}
