/*
 * Holds up to three behavior templates and an optional QTE for one action of a skill phase, and
 * hands out pooled copies of them from ObjectPool. Initialize builds the name prefix for pooled
 * objects, so it must run before any Get method or BeginQTE. Awake fills a missing ActionBehavior
 * from the first child Behavior and finds any child QTE.
 */
using UnityEngine;
using Dungeons;

namespace Skills
{
	public class SkillAction : MonoBehaviour
	{
		public Behavior ActionBehavior;
		public Behavior DeferredPendingBehavior;
		public Behavior DeferredAttackBehavior;

		private string actionName;
		
		public QTE QTE { get; private set; }
		
		public bool HasBehavior
		{
			get
			{
				return ActionBehavior != null;
			}
		}
		
		public bool HasDeferredPendingBehavior
		{
			get
			{
				return DeferredPendingBehavior != null;
			}
		}
		
		public bool HasDeferredAttackBehavior
		{
			get
			{
				return DeferredAttackBehavior != null;
			}
		}
		
		public bool HasQTE
		{
			get
			{
				return QTE != null;
			}
		}
		
		private void Awake()
		{
			if (ActionBehavior == null)
			{
				// Only ActionBehavior falls back to a child component; the deferred templates stay
				// null unless they are assigned.
				ActionBehavior = GetComponentInChildren<Behavior>();
			}
			
			QTE = GetComponentInChildren<QTE>();
		}
		
		public void Initialize(string phaseName)
		{
			// For example, phase "Cast" with this object named "Hit" gives "Cast_Hit", and a
			// pooled behavior from template "Fx" is then named "Cast_Hit_Fx_Behavior".
			actionName = phaseName + "_" + name;
		}
		
		public Behavior GetBehavior(SkillActionSimulator action = null)
		{
			if (!HasBehavior)
			{
				return null;
			}
			
			Behavior behavior = InstantiateBehavior(ActionBehavior);
			// Without a simulator, the pooled behavior is returned unbound.
			if (action != null)
			{
				behavior.SetSkillActionSimulator(action);
			}
			return behavior;
		}

		public Behavior GetDeferredPendingBehavior()
		{
			return InstantiateBehavior(DeferredPendingBehavior);
		}
			
		public Behavior GetDeferredAttackBehavior()
		{
			return InstantiateBehavior(DeferredAttackBehavior);
		}

		public Skills.QTE BeginQTE(SkillActionQTESimulator action, string playerId)
		{
			if (!HasQTE)
			{
				return null;
			}
			
			Skills.QTE qteSkill = Singleton<ObjectPool>.Instance.GetObjectWithComponent<Skills.QTE>(QTE, true, false, 
			                                                               actionName + "_QTE");
			qteSkill.Initialize(action, playerId);
			
			return qteSkill;
		}
		
		private Behavior InstantiateBehavior(Behavior template)
		{
			// A missing template gives null, so GetDeferredPendingBehavior and
			// GetDeferredAttackBehavior return null when their template is unset.
			if (template == null)
			{
				return null;
			}
			return Singleton<ObjectPool>.Instance.GetObjectWithComponent<Behavior>(template, true, false,
			                                                                       actionName + "_" + template.name + "_Behavior");
		}
	}
}
