/*
 * Base for character-bound effect behaviors. Initialize binds a character, its animation
 * controller and a time scale, and Begin marks the behavior active. End, or a subclass's own call,
 * reaches Complete, which clears the flag and raises CompleteEvent. Subclasses override these
 * steps and call the base versions first.
 */
using Dungeons;
using UnityEngine;

public class Behavior : MonoBehaviour
{
    public delegate void BehaviorEventHandler(Behavior behavior);

    public event BehaviorEventHandler CompleteEvent;

    protected DungeonCharacter self;
    protected DungeonCharacter opponent { get { return self.Opponent; } }
    protected AvatarAnimationController animationController;
    protected bool paused;
    protected float timeScale = 1;
    /// <summary>
    /// Combines the simulator's speed with the local time scale, e.g. a speed of 2 and a time scale
    /// of 0.5 give 1.
    /// </summary>
    protected float speedScale { get { return self.Simulator.Speed.FloatValue * timeScale; } }

    public bool IsActive { get; private set; }
    public bool ActiveInGroup = true;

    protected virtual void Update()
    {
    }

    public virtual void Initialize(DungeonCharacter self, AvatarAnimationController animationController, float timeScale = 1)
    {
        this.self = self;
        this.animationController = animationController;
        this.timeScale = timeScale;
        this.paused = false;
    }
    
    public virtual void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
    }

    public virtual void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
    {
    }

    public virtual void Begin()
    {
        IsActive = true;
    }

    public virtual void Pause()
    {
        paused = true;
    }

    public virtual void Resume()
    {
        paused = false;
    }

    public virtual void SetTimeScale(float timeScale)
    {
        this.timeScale = timeScale;
    }

    public virtual void End()
    {
        // Ignored when inactive, so Complete and CompleteEvent are not repeated.
        if (!IsActive)
        {
            return;
        }

        Complete();
    }

    protected virtual void Complete()
    {
        IsActive = false;

        if (CompleteEvent != null)
        {
            CompleteEvent(this);
        }
    }
}
