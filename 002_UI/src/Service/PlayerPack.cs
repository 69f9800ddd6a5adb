using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace Service {
	/// <summary>
	/// A pack with the player's state of it: its entries and when it expires.
	/// </summary>
	public class PlayerPack {
		public PlayerPack(Proto.PlayerPack data, Pack pack) {
			Data = data;
			Pack = pack;
			// Each player entry is paired with the content entry of the same id.
			Entries = data.entries.Select(e => new PlayerPackEntry(e, pack.entries.Find(p => p.id == e.packEntryId))).ToList();
		}

		public Proto.PlayerPack Data { get; private set; }

		public Pack Pack { get; private set; }

		public int Id { get { return Data.packId; } }

		public string Name { get { return Pack.name; } }

		public string Description { get { return Pack.description; } }

		public string Details { get { return Pack.details; } }

		public int AssetId { get { return Pack.assetId; } }

		public List<PlayerPackEntry> Entries { get; private set; }

		/// <summary>
		/// Preview icons of the entries still in the pack, in entry order.
		/// </summary>
		public IEnumerable<int> PreviewIconIds {
			get {
				return Entries.Where(e => !e.Eliminated && e.Entry != null && e.Entry.previewIconId != 0).Select(e => e.Entry.previewIconId);
			}
		}

		public bool Expires { get { return Data.expires > 0L; } }

		public DateTime ExpireTime { get { return Timestamp.GetDateTime(Data.expires); } }
	}
}
