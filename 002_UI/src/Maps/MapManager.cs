using Foundation;
using Service;

namespace Maps
{
	/// <summary>
	/// The map model, built once from the content's map when the content and the local player are
	/// in, with its assets loaded. It follows the local player: each new player is set on it.
	/// </summary>
	public class MapManager : AutoSingleton<MapManager>
	{
		private Task<MapModel> _ready;
		private MapModel _map;

		/// <summary>
		/// Completes with the loaded map, set to the current local player.
		/// </summary>
		public Task<MapModel> WhenReady()
		{
			return _ready ?? (_ready = Load());
		}

		private Task<MapModel> Load()
		{
			return PersistentSingleton<ContentManager>.Instance.WhenReady().ContinueWith(tContent =>
			{
				return PersistentSingleton<PlayerManager>.Instance.WhenReady().ContinueWith(tPlayer =>
				{
					Content content = tContent.Result.Content;
					_map = new MapModel(content.Data.map, content);
					// The player now, which later updates may have replaced since the first load.
					_map.SetPlayer(PersistentSingleton<PlayerManager>.Instance.LocalPlayer);
					PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
					return _map.Load();
				}).Unwrap();
			}).Unwrap();
		}

		private void OnDestroy()
		{
			if (_map != null && PlayerManager.HasExistingInstance)
			{
				PlayerManager.Instance.PlayerChangeEvent -= OnPlayerChanged;
			}
		}

		private void OnPlayerChanged(Player oldValue, Player newValue)
		{
			if (newValue != null)
			{
				_map.SetPlayer(newValue);
			}
		}
	}
}
