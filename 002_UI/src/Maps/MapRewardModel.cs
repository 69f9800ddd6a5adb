/*
 * Wraps a reward Pack, kept read-only in Data.
 */
using Proto;

namespace Maps {
	public class MapRewardModel {
		internal MapRewardModel(Pack proto) {
			Data	= proto;
		}

		public Pack								Data		{ get; private set; }
	}
}
