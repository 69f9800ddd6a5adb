using System;
using System.Collections.Generic;
using Foundation;
using Service;

/// <summary>
/// The local player's heroes and the one selected on the hero screens. The list follows each new
/// local player; the selection keeps its hero (by id) across player updates and falls back to the
/// first hero. Changed is raised with the selected hero whenever it or its data changes.
/// </summary>
public class CharacterManager : PersistentSingleton<CharacterManager>
{
	private readonly List<PlayerCharacter> _characters = new List<PlayerCharacter>();
	private TaskCompletionSource<CharacterManager> _ready;
	private int _selectedIndex;

	public event Action<PlayerCharacter> Changed;

	public List<PlayerCharacter> Characters
	{
		get { return _characters; }
	}

	public PlayerCharacter Selected
	{
		get { return _characters.Count > 0 ? _characters[_selectedIndex] : null; }
	}

	/// <summary>
	/// There is another hero to switch to.
	/// </summary>
	public bool CanSelect
	{
		get { return _characters.Count > 1; }
	}

	/// <summary>
	/// The hero SelectNext would select (wrapping round), or null without another hero.
	/// </summary>
	public PlayerCharacter Next
	{
		get { return CanSelect ? _characters[(_selectedIndex + 1) % _characters.Count] : null; }
	}

	public PlayerCharacter Previous
	{
		get { return CanSelect ? _characters[(_selectedIndex + _characters.Count - 1) % _characters.Count] : null; }
	}

	private TaskCompletionSource<CharacterManager> Ready
	{
		get { return _ready ?? (_ready = new TaskCompletionSource<CharacterManager>()); }
	}

	private void Start()
	{
		PlayerManager players = PersistentSingleton<PlayerManager>.Instance;
		players.PlayerChangeEvent += OnPlayerChanged;
		if (players.LocalPlayer != null)
		{
			OnPlayerChanged(null, players.LocalPlayer);
		}
	}

	private void OnDestroy()
	{
		if (PersistentSingleton<PlayerManager>.HasExistingInstance)
		{
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
		}
	}

	/// <summary>
	/// Completes once the local player's heroes are in.
	/// </summary>
	public Task<CharacterManager> WhenReady()
	{
		return Ready.Task;
	}

	public void SelectNext()
	{
		Select(_selectedIndex + 1);
	}

	public void SelectPrevious()
	{
		Select(_selectedIndex - 1);
	}

	/// <summary>
	/// The newest hero (the one just created).
	/// </summary>
	public void SelectLast()
	{
		Select(_characters.Count - 1);
	}

	private void Select(int index)
	{
		if (_characters.Count == 0)
		{
			return;
		}
		_selectedIndex = (index % _characters.Count + _characters.Count) % _characters.Count;
		RaiseChanged();
	}

	private void OnPlayerChanged(Player oldValue, Player newValue)
	{
		if (newValue == null)
		{
			return;
		}
		string selectedId = Selected != null ? Selected.Id : null;
		_characters.Clear();
		_characters.AddRange(newValue.Characters);
		int index = selectedId != null ? _characters.FindIndex(c => c.Id == selectedId) : -1;
		_selectedIndex = index >= 0 ? index : 0;
		if (!Ready.Task.IsCompleted)
		{
			Ready.SetResult(this);
		}
		RaiseChanged();
	}

	private void RaiseChanged()
	{
		if (Changed != null)
		{
			Changed(Selected);
		}
	}
}
