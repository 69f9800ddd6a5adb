/*
 * Tracks the deferred skill actions that are currently in effect. Each one is mapped to a pooled
 * pending behavior, which is looked up through SkillManager when the action is added. Add and
 * Remove hand that pending behavior back to the caller. Add returns null for a duplicate or for an
 * action with no pending behavior, and such actions are not stored. After an attack resolves,
 * GetAttackBehaviors builds fresh attack behaviors for each stored action whose trigger matches
 * the attacking skill's type.
 */
using Dungeons;
using Foundation;
using Proto;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{
	public class DeferredSkillActions
	{
		/// <summary>
		/// The key's equality decides what counts as a duplicate. The value is the same behavior
		/// instance that Add returned, and Remove hands it back.
		/// </summary>
		private Dictionary<SkillActionDeferred, Behavior> deferredActions = new Dictionary<SkillActionDeferred, Behavior>();
		
		public Behavior Add(SkillActionDeferred deferredAction)
		{			
			// A second Add of the same key returns null and creates no second behavior.
			if (deferredActions.ContainsKey(deferredAction))
			{
				// Already applied
				return null;
			}
			
			SkillAction action = AutoSingleton<SkillManager>.Instance.GetDeferredAction(deferredAction.Model);
			if (action == null)
			{
				return null;
			}
			
			// An action without a pending behavior is never stored, so GetAttackBehaviors never
			// sees it, even if it has an attack behavior.
			if (!action.HasDeferredPendingBehavior)
			{
				return null;
			}
			
			Behavior behavior = action.GetDeferredPendingBehavior();
			deferredActions.Add(deferredAction, behavior);
			return behavior;
		}
		
		public Behavior Remove(SkillActionDeferred deferredAction)
		{
			if (!deferredActions.ContainsKey(deferredAction))
			{
				return null;
			}
			
			Behavior behavior = deferredActions[deferredAction];
			deferredActions.Remove(deferredAction);	
			return behavior;
		}
		
		public List<Behavior> GetAttackBehaviors(SkillPhaseSimulator phase)
		{
			// A missing or failed attack result gives null, the same as when no action matches, so
			// callers must handle null rather than an empty list.
			if (phase.AttackResult == null || !phase.AttackResult.Success)
			{
				return null;
			}
			
			List<Behavior> behaviors = null;
			foreach (SkillActionDeferred deferredAction in deferredActions.Keys)
			{
				// Battle-triggered actions fire only for battle skills and casting-triggered
				// actions only for casting skills. Any other trigger value passes both checks.
				if (deferredAction.Trigger == Proto.SkillAction.Activation.ACTIVATION_BATTLE
				    && phase.SkillType != Proto.Skill.Type.TYPE_BATTLE)
				{
					continue;
				}
				if (deferredAction.Trigger == Proto.SkillAction.Activation.ACTIVATION_CASTING
				    && phase.SkillType != Proto.Skill.Type.TYPE_CASTING)
				{
					continue;
				}
				
				SkillAction action = AutoSingleton<SkillManager>.Instance.GetDeferredAction(deferredAction.Model);
				if (action == null || !action.HasDeferredAttackBehavior)
				{
					continue;
				}
				
				// The list is created lazily, so when nothing matches the method returns null.
				if (behaviors == null)
				{
					behaviors = new List<Behavior>();
				}
				
				Behavior behavior = action.GetDeferredAttackBehavior();
				// The behavior is bound to the phase stored with the deferred action, not to the
				// phase that made this attack.
				behavior.SetSkillPhaseSimulator(deferredAction.Phase);				
				behaviors.Add(behavior);
			}
			return behaviors;
		}
	}
}
