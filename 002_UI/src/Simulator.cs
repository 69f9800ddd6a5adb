using System.Collections.Generic;

/// <summary>
/// A node of the deterministic simulation tree (dungeon, players, characters, board, skills). Each
/// Update advances tick by one and time by tickDuration (milliseconds), then updates the children
/// in list order. Awake and Start run once, on the first Update, like a Unity component's, so a
/// view can subscribe to a simulator's events between creating it and the first tick. Children are
/// built from their parent's seed, so the whole tree draws from the same seed and does not depend
/// on the order in which the machines create it.
/// </summary>
public class Simulator
{
	/// <summary>
	/// Unity's default fixed step, 0.02 s.
	/// </summary>
	public const int DefaultTickDuration = 20;

	protected List<Simulator> children = new List<Simulator>();
	protected Outsmart.Random random;
	protected int tick;
	protected int time;
	protected int tickDuration = DefaultTickDuration;
	protected bool paused;

	private int randomSeed;
	private bool tickDurationLocked;
	private bool awake;
	private bool started;

	public Simulator(int randomSeed)
	{
		this.randomSeed = randomSeed;
		random = new Outsmart.Random(randomSeed);
	}

	public int TickDuration
	{
		get { return tickDuration; }
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// A paused simulator neither advances nor updates its children. Children are updated from a
	/// copy of the list, so one may add or remove children (its own or a sibling) while it updates.
	/// </summary>
	public virtual void Update()
	{
		if (!awake)
		{
			awake = true;
			Awake();
		}
		if (!started)
		{
			started = true;
			Start();
		}

		if (paused)
		{
			return;
		}

		tick++;
		time += tickDuration;

		foreach (var child in children.ToArray())
		{
			child.Update();
		}
	}

	/// <summary>
	/// Back to tick and time 0, children included.
	/// </summary>
	public virtual void Reset()
	{
		tick = 0;
		time = 0;

		foreach (var child in children.ToArray())
		{
			child.Reset();
		}
	}

	/// <summary>
	/// A child takes this simulator's tick duration (unless it has locked its own).
	/// </summary>
	public void AddChild(Simulator child)
	{
		children.Add(child);
		child.SetTickDuration(tickDuration);
		SortChildren();
	}

	public void RemoveChild(Simulator child)
	{
		children.Remove(child);
	}

	/// <summary>
	/// Called after each AddChild; subclasses that need a fixed update order sort children here.
	/// </summary>
	protected virtual void SortChildren()
	{
	}

	/// <summary>
	/// The seed this simulator was built or last reseeded with; children are built from it.
	/// </summary>
	public int GetRandomSeed()
	{
		return randomSeed;
	}

	/// <summary>
	/// Restarts the random sequence of this simulator and of all its children from seed.
	/// </summary>
	public void SetRandomSeed(int seed)
	{
		randomSeed = seed;
		random = new Outsmart.Random(seed);

		foreach (var child in children.ToArray())
		{
			child.SetRandomSeed(seed);
		}
	}

	/// <summary>
	/// Sets the milliseconds per tick here and in the children. A locked simulator keeps its own
	/// duration, and so do its children.
	/// </summary>
	public virtual void SetTickDuration(int duration)
	{
		if (tickDurationLocked)
		{
			return;
		}

		tickDuration = duration;

		foreach (var child in children.ToArray())
		{
			child.SetTickDuration(duration);
		}
	}

	public void SetTickDurationLocked(bool locked)
	{
		tickDurationLocked = locked;
	}

	public void Pause()
	{
		paused = true;

		foreach (var child in children.ToArray())
		{
			child.Pause();
		}
	}

	public void Resume()
	{
		paused = false;

		foreach (var child in children.ToArray())
		{
			child.Resume();
		}
	}
}
