/*
 * Keeps one character's skills waiting until neither that character nor its opponent is using a
 * skill or tagging. An entry is either a skill container, which is used to make a simulator when
 * it starts, or a ready-made skill simulator. Adding a container drops the queued simulators, and
 * a new simulator replaces the last entry only when at least two are queued. Every add and every
 * Update tries to start the head entry. Containers get 1-based queue positions that are reset to 0
 * when they leave.
 */
using System.Collections.Generic;
using System.Linq;

public class SkillQueueSimulator : Simulator
{
    private DungeonCharacterSimulator character;

    /// <summary>
    /// The Add methods fill one field and set the other to null.
    /// </summary>
    private struct PendingSkill
    {
        public SkillContainerState SkillContainer;
        public SkillSimulator SkillSimulator;
    }

    private LinkedList<PendingSkill> queue = new LinkedList<PendingSkill>();
    public bool HasPending { get { return queue.Count > 0; } }

    public SkillQueueSimulator(DungeonCharacterSimulator character, int randomSeed) : base(randomSeed)
    {
        this.character = character;
    }

    public override void Update()
    {
        base.Update();
        ProcessPending();
    }

    public void AddSkillSimulator(SkillSimulator simulator)
    {
        // With two or more entries, the new simulator replaces the last one unless that one is a
        // container or has a higher power multiplier. For example, a last entry at x2 is replaced
        // by x3 or another x2, but not by x1. With fewer entries it is simply appended.
        if (queue.Count >= 2)
        {
            var p = queue.Last.Value;
            if (p.SkillContainer != null)
            {
                return; // Don't try to replace containers since the charges would disappear.
            }
            if (p.SkillSimulator != null && p.SkillSimulator.PowerMultiplier > simulator.PowerMultiplier)
            {
                return; // Only add immediates for higher combos.
            }
            queue.Remove(p);
        }
        PendingSkill pending;
        pending.SkillContainer = null;
        pending.SkillSimulator = simulator;
        AddPendingSkill(pending);
    }

    public void AddSkillContainer(SkillContainerState container)
    {
        if (IsSkillContainerQueued(container))
        {
            return;
        }
        // Remove any pending immediate attacks.
        var pendingList = new LinkedList<PendingSkill>(queue);
        // Loops over a copy, because removing from a LinkedList while enumerating it throws.
        foreach (var pending in pendingList)
        {
            if (pending.SkillSimulator != null)
			{
				queue.Remove(pending);
			}
        }
        PendingSkill p;
        p.SkillContainer = container;
        p.SkillSimulator = null;
        AddPendingSkill(p);
    }

    public void ClearPending()
    {
        foreach (var pending in queue)
        {
            if (pending.SkillContainer != null)
            {
                pending.SkillContainer.SetQueueIndex(0);
            }
        }
        queue.Clear();
    }

    public void ProcessPending()
    {
        if (queue.Count <= 0) return;

        // Once either fighter is dead nothing queued can start, so containers get position 0 and
        // the queue empties.
        if (character.IsDead || character.Opponent.IsDead)
        {
            ClearPending();
            return;
        }

        var pending = queue.First.Value;

        if (!CanBeginSkill())
        {
            return;
        }

        queue.RemoveFirst();
        // Renumbers the remaining containers first; the started container's own position is reset
        // after Use.
        UpdateQueueIndices();

        if (pending.SkillContainer != null)
        {
            var simulator = pending.SkillContainer.Use(character);
            if (simulator != null)
            {
                simulator.Character.BeginSkill(simulator);
            }
            pending.SkillContainer.SetQueueIndex(0);
        }
        else if (pending.SkillSimulator != null)
        {
            character.BeginSkill(pending.SkillSimulator);
        }
    }

    private void AddPendingSkill(PendingSkill pending)
    {
        queue.AddLast(pending);
        UpdateQueueIndices();
        ProcessPending();
    }

    private void UpdateQueueIndices()
    {
        // Only containers are numbered: for [simulator, containerA, containerB], A gets 1 and B
        // gets 2.
        int i = 1;
		foreach (var pending in queue)
		{
            var container = pending.SkillContainer;
            if (container == null)
            {
                continue;
            }
			container.SetQueueIndex(i);
            ++i;
        }
    }

    private bool IsSkillContainerQueued(SkillContainerState container)
    {
        // A container whose IsQueued flag is set counts as queued even when it is not in this
        // list.
        if (container.IsQueued)
        {
            return true;
        }
		foreach (var pending in queue)
		{
            if (pending.SkillContainer == container)
            {
                return true;
            }
        }
        return false;
    }

    private bool CanBeginSkill()
    {
        var opponent = character.Opponent;
        if (character.IsUsingSkill || character.IsTagging)
        {
            return false;
        }
        if (opponent.IsDead || opponent.IsUsingSkill || opponent.IsTagging)
        {
            return false;
        }
        return true;
    }
}
