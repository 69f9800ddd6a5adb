using System.Collections;
using Foundation;
using Service;
using UI;
using UnityEngine;

/// <summary>
/// Moves the game between its scenes: the preloader (level 0), Home (the menus over the town) and
/// the dungeon ("SinglePlayer"). It outlives the scenes it loads. On arriving at Home it waits for
/// the scene's screens to start and for the local player, then sets the UI state it was asked for.
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
	public const string PreloaderLevel = "Preloader";
	public const string HomeLevel = "Home";
	public const string DungeonLevel = "SinglePlayer";

	public delegate void LoadLevelHandler(string level);

	/// <summary>
	/// Raised when a level starts loading.
	/// </summary>
	public event LoadLevelHandler LoadLevelEvent;

	private UIState _homeState = UIState.Home;
	private string _lastLevel;

	/// <summary>
	/// True from a load request until the level is built.
	/// </summary>
	public bool Loading { get; private set; }

	/// <summary>
	/// True once the level last asked for is built; false again at the next request.
	/// </summary>
	public bool Loaded { get; private set; }

	/// <summary>
	/// 0 at a load request, 1 once the level is built.
	/// </summary>
	public float Progress { get; private set; }

	public bool IsHome
	{
		get { return Application.loadedLevelName == HomeLevel; }
	}

	public bool IsDungeon
	{
		get { return Application.loadedLevelName == DungeonLevel; }
	}

	/// <summary>
	/// True when the level before this one was the dungeon.
	/// </summary>
	public bool WasDungeon { get; private set; }

	/// <summary>
	/// True when leaving a dungeon opened the map at Home (the map then walks on to the next
	/// dungeon).
	/// </summary>
	public bool MapOpenedFromDungeon { get; private set; }

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The end of the preloader: once the local player is in, a new player's story dungeon, if the
	/// story sends them there, else Home.
	/// </summary>
	public void StoryOrHome()
	{
		BeginLoad();
		StartCoroutine(StoryOrHomeRoutine());
	}

	private IEnumerator StoryOrHomeRoutine()
	{
		Task<Player> ready = PersistentSingleton<PlayerManager>.Instance.WhenReady();
		while (!ready.IsCompleted)
		{
			yield return null;
		}
		if (ready.IsFaulted)
		{
			// The preloader times out on Loaded and reloads.
			Debug.LogWarning("SceneManager.StoryOrHome(): no player: " + ready.Exception.Message);
			yield break;
		}
		Proto.MapLocation story = ready.Result.GetAutoLoadStoryLocation();
		if (story != null)
		{
			Play(story.id);
		}
		else
		{
			Home();
		}
	}

	/// <summary>
	/// Home with that screen; in the Home scene already, only the screen changes.
	/// </summary>
	public void Home(UIState state = UIState.Home)
	{
		_homeState = state;
		if (IsHome && !Loading)
		{
			StartCoroutine(SetHomeStateRoutine(state));
			return;
		}
		LoadLevel(HomeLevel);
	}

	/// <summary>
	/// Home with the equipment screen (after a new hero was made).
	/// </summary>
	public void Equip()
	{
		Home(UIState.Equip);
	}

	/// <summary>
	/// Enters the dungeon at that location. The ad check runs first unless told not to.
	/// </summary>
	public void Play(int locationId, bool checkForAds = true)
	{
		if (checkForAds)
		{
			CheckForAds();
		}
		SceneState.Instance.LocationId = locationId;
		LoadLevel(DungeonLevel);
	}

	/// <summary>
	/// The same dungeon again.
	/// </summary>
	public void Replay()
	{
		LoadLevel(DungeonLevel);
	}

	/// <summary>
	/// Back to the screen the dungeon was entered from: the arena screen it belongs to, else the
	/// map.
	/// </summary>
	public void ExitDungeon()
	{
		UIState state = UIState.Map;
		Proto.MapLocation location = null;
		if (ContentManager.HasExistingInstance && ContentManager.Instance.Content != null)
		{
			ContentManager.Instance.Content.DungeonLocations.TryGetValue(SceneState.Instance.LocationId, out location);
		}
		if (location != null && location.arenaType == Proto.MapLocation.ArenaType.RANKED)
		{
			state = UIState.Ranked;
		}
		else if (location != null && location.arenaType == Proto.MapLocation.ArenaType.UNRANKED)
		{
			state = UIState.Unranked;
		}
		Home(state);
	}

	/// <summary>
	/// Between scenes an interstitial would show when the ad service has one ready; it offers only
	/// rewarded videos here, so this only reports.
	/// </summary>
	public void CheckForAds()
	{
		if (PersistentSingleton<AdManager>.Instance.IsReady)
		{
			Debug.Log("SceneManager.CheckForAds(): an ad is ready.");
		}
	}

	/// <summary>
	/// Starts the game over: every persistent manager that takes part goes, then the preloader
	/// loads.
	/// </summary>
	public void Reload()
	{
		StopAllCoroutines();
		PersistentSingleton.DestroyAll();
		_homeState = UIState.Home;
		BeginLoad();
		if (LoadLevelEvent != null)
		{
			LoadLevelEvent(PreloaderLevel);
		}
		Application.LoadLevel(0);
	}

	private void BeginLoad()
	{
		Loading = true;
		Loaded = false;
		Progress = 0f;
	}

	private void LoadLevel(string level)
	{
		BeginLoad();
		if (LoadLevelEvent != null)
		{
			LoadLevelEvent(level);
		}
		Application.LoadLevel(level);
	}

	private void OnLevelWasLoaded(int level)
	{
		string name = Application.loadedLevelName;
		WasDungeon = _lastLevel == DungeonLevel;
		_lastLevel = name;
		Loading = false;
		Loaded = true;
		Progress = 1f;
		if (name == HomeLevel)
		{
			MapOpenedFromDungeon = WasDungeon && _homeState == UIState.Map;
			StartCoroutine(SetHomeStateRoutine(_homeState));
		}
	}

	/// <summary>
	/// Waits a frame (the scene's screens start and show Loading), then for the local player and a
	/// free UI controller.
	/// </summary>
	private IEnumerator SetHomeStateRoutine(UIState state)
	{
		yield return null;
		Task<Player> ready = PersistentSingleton<PlayerManager>.Instance.WhenReady();
		while (!ready.IsCompleted)
		{
			yield return null;
		}
		if (ready.IsFaulted || !IsHome)
		{
			yield break;
		}
		UIController controller = Singleton<UIController>.Instance;
		while (!controller.CanSetState)
		{
			yield return null;
		}
		controller.SetState(state);
	}
}
