/*
 * Flies a projectile effect in a straight line from a named slot on the acting character toward
 * the opponent, placing it each frame by the projectile simulator's normalized distance, then
 * spawns impact effects where it ends up. SetSkillPhaseSimulator must run before Begin, because
 * Begin reads the simulator to set up the flight and the miss target. Begin also creates the
 * projectile before the miss target, since the miss target copies the start height.
 */
using UnityEngine;
using Proto;

/// <summary>
/// Manages the creation, behavior, and removal of projectiles for a skill action phase
/// </summary>
public class SkillPhaseProjectileBehavior : Behavior {

    public string SourceEffectSlot;
    public bool UseSourceSlotEffect = true;
    public CombatEffect ProjectileEffect;
    public CombatEffect ImpactEffect;
    public CombatEffect StrongImpactEffect;

    private bool miss; // whether the projectile should miss the target
    private Vector3 start;
    private Vector3 missTarget;
    /// <summary>
    /// Re-evaluated on every read, so a hit follows the opponent's current position while a miss
    /// aims at the fixed point chosen in Begin.
    /// </summary>
    private Vector3 end { get { return miss ? missTarget : GetTargetPosition(); } }
    private CombatEffect projectile;
    private SkillPhaseProjectileSimulator projectileSimulator;

    protected override void Update()
    {
        base.Update();

        // no processing if not active
        if (!IsActive) return;

        // NormalizedDistance 0 places the projectile at start and 1 at end; for example, 0.5 puts
        // it halfway.
        projectile.transform.position = Vector3.Lerp(start, end, projectileSimulator.NormalizedDistance);
    }

    public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
        base.SetSkillPhaseSimulator(phaseSimulator);

        // The cast requires a SkillPhaseProjectileSimulator; any other simulator type throws
        // InvalidCastException here.
        projectileSimulator = (SkillPhaseProjectileSimulator) phaseSimulator;
    }

    public override void Begin()
    {
        base.Begin();

        // create the projectiles
        StartProjectileEffect();
        // Runs after StartProjectileEffect, because the miss target copies start.y.
        InitializeMissTarget();
    }

    protected override void Complete()
    {
        base.Complete();

        // start impact effects
        StartImpactEffects();
        // Impact effects are started first because StartEffect reads the projectile's final
        // position. This release pairs with AddReference in StartProjectileEffect.
        projectile.RemoveReference();
    }

    private void InitializeMissTarget()
    {
        miss = !projectileSimulator.AttackResult.Success;

        Vector3 direction = (opponent.Origin.position - self.Origin.position).normalized;
        // Puts the miss target MissOvershoot units past the opponent along the line between the
        // two origins; an opponent at x=5 in the +x direction with overshoot 2 gives x=7.
        missTarget = opponent.transform.position + direction * projectileSimulator.MissOvershoot;
        missTarget.y = start.y;
    }

    private void StartProjectileEffect()
    {
        GameObject slot = self.GetSlot(SourceEffectSlot);

        // everything starts at the source location
        start = slot.transform.position;

        // see if the skill includes its own cast effect
        // this allows adjustments to specific casting modifiers
        projectile = null;

        if (UseSourceSlotEffect)
        {
            // Reuses a child of the slot named like the template and detaches it from the slot.
            Transform effectTransform = slot.transform.Find(ProjectileEffect.name);
            projectile = effectTransform ? effectTransform.GetComponent<CombatEffect>() : null;

            if (projectile != null) projectile.gameObject.SetParent(null, true);
        }

        // if not found, create the cast effect
        if (projectile == null)
        {
            // Only a freshly pooled instance is played here.
            projectile = Singleton<ObjectPool>.Instance.GetObjectWithComponent<CombatEffect>(ProjectileEffect, true, false, null);
            projectile.Play();
        }

        projectile.AddReference();
        projectile.transform.position = start;
    }
	
	private void StartImpactEffects()
	{
		StartEffect(ImpactEffect);

        // The strong impact is layered on the regular one, and only for a successful attack whose
        // skill is strong against the opponent.
        if (projectileSimulator.AttackResult.Success && projectileSimulator.Skill.StrongAgainstOpponent)
        {
            StartEffect(StrongImpactEffect);
        }
	}

    private void StartEffect(CombatEffect template)
    {
        if (template == null) return;

        CombatEffect effect = Singleton<ObjectPool>.Instance.GetObjectWithComponent<CombatEffect>(template, true, false, null);
        effect.transform.position = projectile.transform.position;
        effect.Play();
    }

    private Vector3 GetTargetPosition()
    {
        Vector3 position = opponent.transform.position;
        // Holds the target at launch height so the flight stays level.
        position.y = start.y;

        return position;
    }
}
