/// <summary>
/// Turns footstep events from the animation controller into effect behaviors while active: a "Left"
/// trigger begins Left and any other trigger begins Right. The listener is added in Begin and
/// removed in Complete.
/// </summary>
public class FootstepsBehavior : GroupBehavior
{
	public EffectBehavior Left = null;
	public EffectBehavior Right = null;
	
	public override void Begin()
	{
		base.Begin();
		this.AddAnimationListeners();	
	}
	
	protected override void Complete()
	{
		base.Complete();
		this.RemoveAnimationListeners();	
	}
	
	protected virtual void OnAnimationFootstep(string trigger)
	{
		if (!this.IsActive)
		{
			return;	
		}
		
		if (trigger == "Left")
		{
			this.Left.Begin();
		}
		else
		{
			this.Right.Begin();	
		}
	}
	
	private void AddAnimationListeners()
	{
		this.animationController.AnimationFootstepEvent += OnAnimationFootstep;
	}
	
	private void RemoveAnimationListeners()
	{
		this.animationController.AnimationFootstepEvent -= OnAnimationFootstep;
	}
}
