using Activation = Proto.SkillAction.Activation;

/// <summary>
/// A skill action whose activation is not immediate: the phase that ran it queues it on the
/// player's characters (DungeonPlayerSimulator.AddDeferredAction), and a later skill of a character
/// holding it releases it (SkillPhaseSimulator.GetDeferredActions). It runs with the phase that
/// queued it.
/// </summary>
public class SkillActionDeferred
{
	public SkillActionDeferred(SkillActionModel model, SkillPhaseSimulator phase)
	{
		Model = model;
		Phase = phase;
	}

	public SkillActionModel Model { get; private set; }
	public SkillPhaseSimulator Phase { get; private set; }

	/// <summary>
	/// The action's own activation, e.g. SELF_NEXT_MELEE_PARTNER (shown as "next partner melee").
	/// </summary>
	public Activation Activation { get { return Model.Data.activation; } }

	/// <summary>
	/// What releases it on a character holding it, whoever that is: its next melee (AtHit, the
	/// SELF_NEXT_MELEE value) or its next spell (AtCritical, SELF_NEXT_SPELL). Activations of the
	/// opponent's next melee or spell keep their own value.
	/// </summary>
	public Activation Trigger
	{
		get
		{
			switch (Activation)
			{
				case Activation.SELF_NEXT_MELEE:
				case Activation.SELF_NEXT_MELEE_PARTNER:
				case Activation.SELF_NEXT_MELEE_PARTY:
					return Activation.AtHit;
				case Activation.SELF_NEXT_SPELL:
				case Activation.SELF_NEXT_SPELL_PARTNER:
				case Activation.SELF_NEXT_SPELL_PARTY:
					return Activation.AtCritical;
				default:
					return Activation;
			}
		}
	}

	/// <summary>
	/// Which of the player's characters hold it, for a next melee or a next spell alike: Self (the
	/// active character), Partner or Both. Activations of the opponent's next melee or spell keep
	/// their own value, so none of the player's characters holds them.
	/// </summary>
	public Activation Recipients
	{
		get
		{
			switch (Activation)
			{
				case Activation.SELF_NEXT_MELEE:
				case Activation.SELF_NEXT_SPELL:
					return Activation.Self;
				case Activation.SELF_NEXT_MELEE_PARTNER:
				case Activation.SELF_NEXT_SPELL_PARTNER:
					return Activation.Partner;
				case Activation.SELF_NEXT_MELEE_PARTY:
				case Activation.SELF_NEXT_SPELL_PARTY:
					return Activation.Both;
				default:
					return Activation;
			}
		}
	}
}
