using System.Text;

/// <summary>
/// Simulates a Skill.  A Skill consists of one or more SkillPhases which are executed in order.
/// </summary>
public class SkillSimulator : Simulator
{
    public delegate void SkillEventHandler(SkillSimulator skill);
    public delegate void SkillPhaseEventHandler(SkillPhaseSimulator phase);

    public event SkillEventHandler BeginEvent;
    public event SkillEventHandler CompleteEvent;

    public event SkillPhaseEventHandler PhaseInitializeEvent;
    public event SkillPhaseEventHandler PhaseBeginEvent;
    public event SkillPhaseEventHandler PhaseChangedEvent;
    public event SkillPhaseEventHandler PhaseInterruptedEvent;
    public event SkillPhaseEventHandler PhaseCompleteEvent;

    public SkillModel Model { get; private set; } // Skill data.
    public Fixed PowerMultiplier { get; private set; } // Power multiplier.
    public Fixed DurationMultiplier { get; private set; } // Duration multiplier.
    public bool PhasesActive { get; private set; } // True if just the phases (not the result) are active.
    public SkillPhaseSimulator ActivePhase { get; private set; } // Active phase or null.

    public DungeonCharacterSimulator Character { get; private set; } // Character using the skill.

    /// <summary>
    /// Captured from the model when the simulator is constructed.
    /// </summary>
    public bool HasImmediateAttack { get; private set; } // True if first phase is an attack.

    public bool StrongAgainstOpponent
    {
        get
        {
            return Character.Model.UseElementalBonus && AttackResult.ElementBeats(Model.Element, Character.Opponent.Model.Element);
        }
    }

    /// <summary>
    /// Starts at -1 so that the first GetNextPhase call reads index 0.
    /// </summary>
    private int phaseIndex = -1; // Index of the active phase.

    // CONSTRUCTOR.
    public SkillSimulator(int randomSeed, SkillModel model, DungeonCharacterSimulator character, Fixed powerMultiplier, Fixed durationMultiplier) : base(randomSeed)
    {
        Model = model;
        Character = character;
        PowerMultiplier = powerMultiplier;
        DurationMultiplier = durationMultiplier;
        HasImmediateAttack = Model.HasImmediateAttack;
    }

    // Runs the skill.
    public void Begin()
    {
        PhasesActive = true;

        // With no phases, CompleteEvent fires inside this call, before BeginEvent.
        BeginNextPhase();

        if (BeginEvent != null)
        {
            BeginEvent(this);
        }
    }

    // Stops the skill.
    public void Stop()
    {
        CompletePhases();
    }

    // Sends the result of extra input from the player for QTE phases.
    public void RespondToQTE(float result)
    {
        if (ActivePhase != null)
        {
            ActivePhase.RespondToQTE(result);
        }
    }

    //
    // PHASE HANDLING METHODS.
    //

    private void OnPhaseInitialize(SkillPhaseSimulator phase)
    {
        if (PhaseInitializeEvent != null)
        {
            PhaseInitializeEvent(phase);
        }
    }

    private void OnPhaseBegin(SkillPhaseSimulator phase)
    {
        if (PhaseBeginEvent != null)
        {
            PhaseBeginEvent(phase);
        }
    }

    private void OnPhaseChanged(SkillPhaseSimulator phase)
    {
        if (PhaseChangedEvent != null)
        {
            PhaseChangedEvent(phase);
        }
    }

    // Removes active phase and notifies listener.
    private void OnPhaseInterrupted(SkillPhaseSimulator phase)
    {
        // Unlike completion, an interrupt neither starts the next phase nor completes the skill.
        RemovePhase(phase);

        if (PhaseInterruptedEvent != null)
        {
            PhaseInterruptedEvent(phase);
        }
    }

    // Removes active phase and begins next phase.
    private void OnPhaseComplete(SkillPhaseSimulator phase)
    {
        // Detached before listeners run, so events from the finished phase no longer reach this
        // skill.
        RemovePhase(phase);

        if (PhaseCompleteEvent != null)
        {
            PhaseCompleteEvent(phase);
        }

        // A phase still waiting for a QTE response ends the whole skill, and the remaining phases
        // are skipped.
        if (phase.WaitingForQTEResponse) // The last phase expects a response, but the user may have missed the attack.
        {
            CompletePhases();
        }
        else // Go to the next phase.
        {
            BeginNextPhase();
        }
    }

    // Begins the next phase or completes the phases if no more phases exist.
    private void BeginNextPhase()
    {
        SkillPhaseSimulator phase = GetNextPhase();

        // Stop all further phase execution if this character or the opponent has been knocked out.
        bool isStopped = Character.IsDead ||
                         ((Character.IsStunned || Character.Opponent.IsDead) && Model.Data.type != Proto.Skill.Type.Embroglio);

        if ((phase == null || isStopped) && PhasesActive)
        {
            CompletePhases();
            return;
        }

        // After Stop, no further phase begins.
        if (!PhasesActive)
        {
            return;
        }

        BeginPhase(phase);
    }

    // Executes phase stored in the activePhase member.
    private void BeginPhase(SkillPhaseSimulator phase)
    {
        // Registered before Initialize so that the phase's InitializeEvent reaches this skill.
        ActivePhase = phase;
        AddChild(phase);
        RegisterWithPhase(phase);
        phase.Initialize();
    }

    // Returns the next phase based on the phases list and phaseIndex.
    private SkillPhaseSimulator GetNextPhase()
    {
        phaseIndex++;

        // Return null at end of list.
        if (phaseIndex >= Model.Phases.Count)
        {
            return null;
        }

        SkillPhaseModel model = Model.Phases[phaseIndex];
        return model.GetSimulator(this);
    }

    // Registers with the phases events.
    private void RegisterWithPhase(SkillPhaseSimulator phase)
    {
        phase.InitializeEvent += OnPhaseInitialize;
        phase.BeginEvent += OnPhaseBegin;
        phase.ChangedEvent += OnPhaseChanged;
        phase.InterruptedEvent += OnPhaseInterrupted;
        phase.CompleteEvent += OnPhaseComplete;
    }

    // Unregisters with the phases events.
    private void UnregisterWithPhase(SkillPhaseSimulator phase)
    {
        phase.InitializeEvent -= OnPhaseInitialize;
        phase.BeginEvent -= OnPhaseBegin;
        phase.ChangedEvent -= OnPhaseChanged;
        phase.InterruptedEvent -= OnPhaseInterrupted;
        phase.CompleteEvent -= OnPhaseComplete;
    }

    // Unregisters phase from events.
    private void RemovePhase(SkillPhaseSimulator phase)
    {
        UnregisterWithPhase(phase);
        RemoveChild(phase);
    }

    // Stops phase processing.
    private void CompletePhases()
    {
        PhasesActive = false;

        RemoveChild(ActivePhase);
        ActivePhase = null;

        CompleteSkill();
    }

    // Completes the skill, i.e. notifies the skill effects.
    private void CompleteSkill()
    {
        // CompleteEvent only fires once PhasesActive has been cleared.
        if (PhasesActive)
        {
            return;
        }

        if (CompleteEvent != null)
        {
            CompleteEvent(this);
        }
    }

    // Calculates the game state checksum.
	public string GetChecksum()
	{
		// Holds only the tick, written as a JSON object such as {"Tick":42}.
		var checksum = new StringBuilder();

		LitJson.JsonWriter root = new LitJson.JsonWriter(checksum);
		root.WriteObjectStart();

		root.WritePropertyName("Tick");
		root.Write(tick);

		root.WriteObjectEnd();
		return checksum.ToString();
	}
}
