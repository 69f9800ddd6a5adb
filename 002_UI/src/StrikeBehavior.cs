/*
 * Turns animation strike events into hit feedback. Each event makes the opponent play a hit
 * animation, spawns a pooled struck effect near the actor's right strike slot, optionally shakes
 * the camera, and on the first strike only shows a critical or block notification. Begin resets
 * the counter and subscribes, and Complete unsubscribes. When SetAttack has supplied an attack,
 * the hit trigger and struck effect come from it per strike; otherwise the inspector fields are
 * used.
 */
using UnityEngine;
using Proto;
using Avatars;
using Dungeons;
using DungeonCharacter = Dungeons.DungeonCharacter;

public class StrikeBehavior : Behavior
{
    public CombatEffect Effect;
    public string StruckEffectType;
    public string HitTrigger;
    /// <summary>
    /// Scaled by 0.75 before it is passed to opponent.Animate, so 1 becomes 0.75.
    /// </summary>
    public float HitFraction = 1f;
    public bool StopOnEnd;
    public bool BodyStrike = true; // Strikes the main body
    public bool ParentToTarget;
    public bool GroundStrike;
    public bool StrongAgainstOpponent;
    public bool FirstStrikeOnly;
    public bool Notify = true;
    public float CameraShakeIntensity;
    public float CameraShakeDecay;

    private CombatEffect strikeEffect;
    private AvatarAttack attack;
    private int strikeCount;
    private SkillPhaseSimulator phaseSimulator;

    public override void Begin()
    {
        base.Begin();

        strikeCount = 0;
        // Each Begin adds the handler, and Complete removes it.
        animationController.AnimationStrikeEvent += OnAnimationStrike;
    }

    public override void End()
    {
        base.End();

        if (StopOnEnd) StopEffects();

        attack = null;
    }

    protected override void Complete()
    {
        base.Complete();

        animationController.AnimationStrikeEvent -= OnAnimationStrike;
    }

    public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
        // Stored for PerformStrike and ShowNotifications; ShowNotifications tolerates null, but
        // the StrongAgainstOpponent check does not.
        this.phaseSimulator = phaseSimulator;
    }

    public void SetAttack(AvatarAttack attack)
    {
        this.attack = attack;
    }

    private void OnAnimationStrike(string trigger)
    {
        PerformStrike();
    }

    private void PerformStrike()
    {
        // With FirstStrikeOnly set, every event after the first is ignored.
        if (FirstStrikeOnly && strikeCount > 0) return;

        if (StrongAgainstOpponent && !phaseSimulator.Skill.StrongAgainstOpponent) return;

        // With an attack set, the trigger is picked by strike index, so successive hits of one
        // animation can use different reactions.
        string trigger = attack ? attack.GetHit(strikeCount) : HitTrigger;

        // An empty trigger skips the reaction animation, but effects and notifications still run.
        if (!string.IsNullOrEmpty(trigger)) opponent.Animate(trigger, 1.0f, 0.0f, HitFraction * 0.75f, true, true);

        AddEffects();

        if (CameraShakeIntensity > 0f && CameraShakeDecay > 0f) 
            Singleton<CameraController>.Instance.Shake(CameraShakeIntensity, CameraShakeDecay);

        ShowNotifications();

        // Incremented last, so the hit and effect lookups see the zero-based index of the current
        // strike.
        strikeCount++;
    }

    void ShowNotifications()
    {
        // don't show the same notifications multiple times
        if (!Notify || strikeCount > 0 || phaseSimulator == null) return;

        // only show notifications for regular attack phases
        if (phaseSimulator.SkillType != global::Proto.Skill.Type.Attack) return;

        // Critical is tested first, so it wins if the result is also blocked.
        if (phaseSimulator.AttackResult.Type == AttackResultType.Critical)
        {
            Singleton<NotificationManager>.Instance.ShowCriticalNotification(opponent);
        }
        else if (phaseSimulator.AttackResult.Blocked)
        {
            Singleton<NotificationManager>.Instance.ShowBlockNotification(opponent);
        }
    }

    void AddEffects()
    {
        // A strike while inactive spawns no effect, though the hit animation and notifications
        // still run.
        if (!IsActive) return;

        strikeEffect = CreateStrikeEffect();

        GameObject strikeSlot = self.GetSlot("RightStrikeSlot");
        // The strike height comes from the actor's RightStrikeSlot, capped 1.8 above the actor; an
        // actor at y=0 with the slot at 2.3 gives 1.8.
        Vector3 strikePoint = strikeSlot.transform.position;

        // Hack to handle mutant hands bug.
        strikePoint.y = Mathf.Min(strikePoint.y, self.transform.position.y + 1.8f);

        if (BodyStrike)
        {
            StartEffectOnBody(strikeEffect, strikePoint, opponent);
        }
        else
        {
            StartEffectOnPoint(strikeEffect, strikePoint, opponent);
        }
    }

    private CombatEffect CreateStrikeEffect()
    {
        CombatEffect effect;

        // A set Effect overrides the per-attack or per-type lookup on the opponent.
        if (Effect != null)
        {
            effect = Effect;
        }
        else
        {
            string struckEffectType = attack ? attack.GetStruckEffect(strikeCount) : StruckEffectType;

            effect = opponent.GetEffect(struckEffectType);

            if (effect == null)
            {
                Debug.LogWarning("Struck effect " + struckEffectType + " not found on " + opponent.Name);
                // Both StartEffect methods return early on this null.
                return null;
            }
        }

        GameObject instance = Singleton<ObjectPool>.Instance.GetObject(effect.gameObject, true, false, null);

        return instance.GetComponent<CombatEffect>();
    }

    void StartEffectOnBody(CombatEffect effect, Vector3 p, DungeonCharacter character)
    {
        if (!effect) return;

        if (GroundStrike)
        {
            // Ground strikes sit under the character at its origin height.
            Vector3 terrainPoint = character.transform.position;
            terrainPoint.y = character.Origin.position.y;

            effect.transform.parent = null;
            effect.transform.position = terrainPoint;
        }
        else
        {
            // Body strikes use the rig root's x and z with the strike point's height.
            Vector3 characterPos = character.Avatar.Rig.Root.position;

            if (ParentToTarget)
            {
                // Parenting makes the effect move with the target; local rotation and scale are
                // reset so the parent's transform is not inherited.
                effect.transform.parent = character.transform;
                effect.transform.localRotation = Quaternion.identity;
                effect.transform.localScale = Vector3.one;
                effect.transform.position = new Vector3(characterPos.x, p.y, characterPos.z);
            }
            else
            {
                effect.transform.position = new Vector3(characterPos.x, p.y, characterPos.z);
                // Only the height differs, so a root at y=1.0 and p.y=1.5 gives an offset of (0,
                // 0.5, 0).
                Vector3 offset = effect.transform.position - characterPos;

                effect.Follow(character.Avatar.Rig.Root, offset);
            }

            // Mirrored effects keep their rotation.
            if (!effect.Mirrored)
            {
                effect.transform.localRotation = Quaternion.identity;
            }
        }

        effect.Play();
    }

    void StartEffectOnPoint(CombatEffect effect, Vector3 p, DungeonCharacter character)
    {
        if (!effect) return;

        // Only the height drops to the origin; x and z stay at the strike point.
        if (GroundStrike) p.y = character.Origin.position.y;

        effect.transform.position = p;
        effect.Play();
    }

    void StopEffects()
    {
        // Only the most recently created strike effect is tracked, so earlier ones from multi-hit
        // strikes are left to finish on their own.
        StopEffect(strikeEffect);
        StopEffect(strikeEffect);

        strikeEffect = null;
        strikeEffect = null;
    }

    void StopEffect(CombatEffect effect)
    {
        // Inactive objects are not stopped.
        if (effect != null && effect.gameObject.activeInHierarchy) effect.Stop();
    }
}
