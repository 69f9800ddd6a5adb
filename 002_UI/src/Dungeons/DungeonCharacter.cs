using System.Collections;
using System.Collections.Generic;
using Avatars;
using Proto;
using Service;
using Skills;
using UnityEngine;
using SkillAction = Skills.SkillAction;
using SkillPhase = Skills.SkillPhase;
using Color = UnityEngine.Color;
using Content = Service.Content;

namespace Dungeons
{
	/// <summary>
	/// Display side of one combatant. The simulator decides outcomes and raises events, and this
	/// class answers them with behaviors, sounds, effects and pop-ups. Instances come from the
	/// object pool and are reused.
	/// </summary>
	public class DungeonCharacter : MonoBehaviour
	{
		public delegate void DungeonCharacterEventHandler(DungeonCharacter character);

		public DungeonCharacterModel Model { get; private set; }
		public DungeonCharacterSimulator Simulator { get; protected set; }
		public Avatars.Avatar Avatar { get; private set; }
		public DungeonPlayer Player { get; private set; }
		public Transform Origin { get; private set; }
		public Collider[] Colliders { get; private set; }

		public ColorAnimation AddColor { get; private set; }
		public ColorAnimation MultiplyColor { get; private set; }

		public string Name { get { return Model.Data.Name; } }
		/// <summary>
		/// Right-side characters count as enemies, which selects mirrored effects in GetEffect.
		/// </summary>
		public bool IsEnemy { get { return Player.IsRightPlayer; } }
		public bool IsFinalBoss { get { return Name.Equals(PersistentSingleton<ContentManager>.Instance.Content.GetStringConstant("FINAL_BOSS_CHARACTER_NAME")); } }
		public DungeonCharacter Opponent { get { return Player.Opponent.ActiveCharacter; } }
		/// <summary>
		/// This stays false until CreateSimulation has built Skills. A character without an Avatar
		/// counts as loaded on that side.
		/// </summary>
		public bool Loaded { get { return Skills != null && Skills.Loaded && (Avatar == null || Avatar.Loaded); } }

		public EquippedSkills Skills { get; private set; }

		public event DungeonCharacterEventHandler DeadEvent;
		public event DungeonCharacterEventHandler RevivedEvent;

		public GameObject ShadowTemplate;

		public float ShadowSize;

		//
		// Variables to handle the act of removing characters from the screen when they die
		//
		private const float RemoveTime = 4f;
		/// <summary>
		/// The avatar sinks 2 units down over RemoveTime (4 s) before the object is disabled.
		/// </summary>
		private const float RemoveDepth = -2f;
		/// <summary>
		/// Characters start 5 units behind the origin along its local z axis, before the simulator
		/// moves them.
		/// </summary>
		private const float TagDistance = -5f;

		//
		// Variables for behavior of and statistics of the character
		//
		private DeferredSkillActions deferredSkillActions = new DeferredSkillActions();

		//
		// Variables for character rendering and playing of animations
		//
		private DungeonCharacterArchetype archetype;
		private DungeonCharacterBehavior behavior;
		private DungeonCharacterShadow shadow;
		private DungeonCharacterEffects effects;

		private RandomSoundList sounds;
		private AudioSource audioSource;

		private AvatarAnimationController animationController;
		private Renderer[] renderers;

		private Dictionary<string, List<CombatEffect>> activeEffects = new Dictionary<string, List<CombatEffect>>();

		protected virtual void Awake()
		{
			// Utility for controlling sound effects, particles, etc.
			audioSource = GetComponent<AudioSource>();
			Singleton<AudioManager>.Instance.RegisterAudioSource(audioSource);

			AddColor = gameObject.AddComponent<ColorAnimation>();
			// MultiplyColor's base is white so multiplying leaves the material color unchanged by
			// default. AddColor keeps the default base.
			MultiplyColor = gameObject.AddComponent<ColorAnimation>();
			MultiplyColor.BaseColor = Color.white;
		}

		protected virtual void Update()
		{
			// Update our color.
			UpdateColor();
		}

		/// <summary>
		/// Must run before CreateSimulation and InitializeCombat, which rely on Player, Model, the
		/// avatar and the archetype copies set here.
		/// </summary>
		public void Initialize(Proto.Character data, DungeonPlayer player, bool pvp)
		{
			Player = player;

			Content content = PersistentSingleton<ContentManager>.Instance.Content;
			Model = new DungeonCharacterModel(new Service.Character(data, content), content, pvp);

			// We set the Avatar's position only once.
			// All positioning afterwards is done by this script and it's various states.	
			InitializeAvatar(data);

			// Initialize then get a reference to our non-avatar character archetype.
			// This encapsulates how we deal with different gender characters.
			InitializeArchetype(data);
		}

		/// <summary>
		/// The avatar has CleanupOnDisable turned off, so being disabled by the pool does not clean
		/// it up. It has to be cleaned explicitly here.
		/// </summary>
		public void ReturnToPool()
		{
			if (Avatar) Avatar.Cleanup();

			Singleton<ObjectPool>.Instance.ReturnObject(gameObject, false);
		}

		/// <summary>
		/// Needs CreateSimulation first, because Simulator is used here. The shadow is created
		/// before InitializeTransform and InitializeLayer, which both adjust it.
		/// </summary>
		public void InitializeCombat(Transform origin)
		{
			// Initialize aspects of this character that need to be set before we stage for a match.
			IntializeShadow();
			InitializeTransform(origin);
			InitializeLayer();
			InitializeBehavior();

			// Prepare the character for simulation.
			Simulator.Initialize();

			// Stop any effects that are playing in case they were interupted.
			// Interuption does not guarantee that effect completion events will be fired.
			StopEffects();
		}

		/// <summary>
		/// Every simulator event is subscribed before Simulator.Initialize, so events raised during
		/// initialization already reach this character.
		/// </summary>
		public void CreateSimulation(DungeonPlayerSimulator playerSimulator, Content content, CharacterPartyMember data)
		{
			Simulator = new DungeonCharacterSimulator(playerSimulator.GetRandomSeed(), Model, data);
			Skills = new EquippedSkills();
			Skills.Load(Simulator.SpellContainers, Model);

			// Register for skill simulation events.
			Simulator.SkillBeginEvent += OnSkillBegin;
			Simulator.SkillCompleteEvent += OnSkillComplete;
			Simulator.AttackedEvent += OnAttacked;
			Simulator.DamageEvent += OnDamage;
			Simulator.DeferredSkillActionAddedEvent += OnDeferredSkillActionAdded;
			Simulator.DeferredSkillActionRemovedEvent += OnDeferredSkillActionRemoved;
			Simulator.SkillActionBeginEvent += OnSkillActionBegin;
			Simulator.HealEvent += OnHeal;
			Simulator.RevivedEvent += OnRevived;
			Simulator.TagBeginEvent += OnTagBegin;

			playerSimulator.RegisterCharacter(Simulator);

			// Initialize the simulator after registering all events & before registering to the player.
			Simulator.Initialize();
			Skills.RegisterCharacter(this);
		}

		public void EnterCombat()
		{
			behavior.Enter();
		}

		public void Challenge()
		{
			behavior.Challenge();
			PlaySound("Challenge");
		}

		public void Follow(Transform origin)
		{
			Origin = origin;
			behavior.Follow();
		}

		public void BeginBehavior(Behavior behavior, bool endOthers = true)
		{
			this.behavior.BeginBehavior(behavior, endOthers);
		}

		/// <summary>
		/// Requires Simulator to be set. Requests made while a skill is running are dropped, not
		/// queued.
		/// </summary>
		public void Animate(string trigger, float speed = 1, float delay = 0, float normalizedCompleteTime = 1, 
			bool affectAnimationSpeed = true, bool ignoreSpeedScale = false)
		{
			// Prevent an animation from playing if we are using a skill.
			// Skills take priority.
			if (Simulator.IsUsingSkill) return;

			behavior.Animate(trigger, speed, delay, normalizedCompleteTime, affectAnimationSpeed, ignoreSpeedScale);
		}

		public void AddIdleBehavior(Behavior idleBehavior)
		{
			behavior.AddIdleBehavior(idleBehavior);
		}

		public void RemoveIdleBehavior(Behavior idleBehavior)
		{
			behavior.RemoveIdleBehavior(idleBehavior);
		}

		public void Pause()
		{
			behavior.Pause();
			PauseEffects();
		}

		public void Resume()
		{
			behavior.Resume();
			ResumeEffects();
		}

		public void SetTimeScale(float timeScale)
		{
			behavior.SetTimeScale(timeScale);
		}

		public void Win()
		{
			behavior.Win();
			PlaySound("Victory");
		}

		public void Deactivate()
		{
			// Disable the shadow to avoid rendering it in the screen for the next combat.
			if (shadow != null) shadow.gameObject.SetActive(false);

			// Set the layer back to default so we can render Avatar's normally in the matchmaker.
			Avatar.gameObject.layer = LayerMask.NameToLayer("Character");

			// Disable the Avatar to stop rendering.
			Avatar.gameObject.SetActive(false);
		}

		public GameObject GetSlot(string name)
		{
			return Avatar.Rig.GetSlot(name);
		}
		
		/// Returns a CombatEffect with the specified type.
		public CombatEffect GetEffect(string type)
		{			
			return effects.Get(type, IsEnemy);	
		}

		/// <summary>
		/// Creates one effect per rig slot with the given name and returns an empty list when the
		/// rig has no such slot. With referenceExisting, a running effect of the template's name
		/// that is not stopping is returned instead of a new one.
		/// </summary>
		public List<CombatEffect> AddEffect(CombatEffect template, string effectSlot, Vector3 offset, bool referenceExisting = false, bool attachToOrigin = false)
		{
			List<GameObject> slots = Avatar.Rig.GetSlots(effectSlot);
			List<CombatEffect> created = new List<CombatEffect>();
			if (slots == null) return created;

			foreach (GameObject slot in slots)
			{
				// Potentially duplicate the effect if one already exists.
				if (referenceExisting == true)
				{
					CombatEffect effect = GetActiveEffect(template.name);
					if (effect != null)
					{
						created.Add(effect);
						continue;
					}
				}
				
				// Create the effect.
				CombatEffect obj = Singleton<ObjectPool>.Instance.GetObjectWithComponent<CombatEffect>(template, true, false, null);
				obj.SetCharacter(this);

				// Position the effect.
				if(attachToOrigin)
				{
					// Attach to the origin. Used for full screen effects like critical hits.
					obj.transform.parent = Origin;
					obj.transform.localPosition = offset;
				}
				else
				{
					// Attach to the desired slot.
					switch (obj.AttachmentType)
					{
						case CombatEffect.SlotAttachmentType.Parent:
							// Attach to the slot's parent and play it.
							obj.transform.parent = slot.transform;
							obj.transform.localPosition = offset;
							break;
						case CombatEffect.SlotAttachmentType.Follow:
							// Let the effect tell us the intended position and attachment and follow the slot.
							obj.Follow(slot.transform, offset);			// Follow the scene object.
							// The effect is parented to the character so it moves and mirrors with
							// it, while Follow keeps it tracking the slot's position.
							obj.transform.parent = transform;			// Stay with the character.
							obj.transform.position = slot.transform.position + offset;	// Snap to scene object.
							break;
					}
				}

				// Scale rotation & position must be reset each time we create it.
				obj.transform.localRotation = Quaternion.identity;
				// Pooled effects keep their previous transform, so rotation and scale are reset
				// under the new parent. Mirroring then comes only from the parent's scale.
				obj.transform.localScale = Vector3.one;

				// Play the effect.
				obj.Play();

				// Register the effect with the character.
				AddActiveEffect(obj);

				// Return the effect in the created list.
				created.Add(obj);
			}

			return created;
		}

		/// Removes the specified effect from the DungeonCharacter, where name is the name of a CombatEffect that were created with AddEffect.
		public void RemoveEffect(string name)
		{
			CombatEffect effect = GetActiveEffect(name);
			RemoveEffect(effect);
		}

		public void RemoveEffect(CombatEffect effect)
		{
			if (effect == null) return;

			RemoveActiveEffect(effect);
			// The effect is returned to the pool only when a pool instance exists. Otherwise it is
			// just unregistered.
			if (Singleton<ObjectPool>.HasInstance)
			{
				Singleton<ObjectPool>.Instance.ReturnObject(effect.gameObject, true);
			}
		}

		public void PlaySound(string name)
		{
			// Null or empty names, unknown names, and a missing sound list (no matching archetype)
			// are silently ignored.
			if (name == null || name.Length <= 0 || sounds == null || !sounds.ContainsKey(name)) return;
			PlaySound(sounds.Get(name));
		}

		public void PlaySound(RandomSound sound)
		{
			if (sound == null) return;
			sound.Play(audioSource);
		}

		/// <summary>
		/// Only tag-in is handled. It reactivates the game object that Remove disables after a
		/// death.
		/// </summary>
		private void OnTagBegin(DungeonCharacterSimulator character, DungeonCharacterSimulator.TagType tagType)
		{
			// Don't show tag-in or tag-out animations for dead characters.
			if (character.IsDead) return;

			if(tagType == DungeonCharacterSimulator.TagType.In)
			{
				gameObject.SetActive(true);
				return;
			}
		}

		private void OnSkillBegin(SkillSimulator skill)
		{
			RegisterWithSkill(skill);
		}

		private void OnSkillComplete(SkillSimulator skill)
		{
			UnregisterWithSkill(skill);
		}

		/// <summary>
		/// Subscribed per skill only between that skill's begin and complete events.
		/// </summary>
		private void OnSkillPhaseInitialize(SkillPhaseSimulator phaseSimulator)
		{
			BeginSkillPhaseBehaviour(phaseSimulator);
		}

		private void OnDeferredSkillActionAdded(SkillActionDeferred deferredAction)
		{
			// Deferred behaviors start without ending others, so they run alongside the current
			// skill behavior. A null result starts nothing.
			Behavior behavior = deferredSkillActions.Add(deferredAction);
			if (!behavior) return;

			BeginBehavior(behavior, false);
		}

		private void OnDeferredSkillActionRemoved(SkillActionDeferred deferredAction)
		{
			Behavior behavior = deferredSkillActions.Remove(deferredAction);
			if (!behavior) return;

			behavior.End();
		}

		/// <summary>
		/// Actions that are already complete are skipped unless they are instant.
		/// </summary>
		private void OnSkillActionBegin(SkillActionSimulator actionSimulator)
		{
			// Don't announce these actions.
			if (actionSimulator.IsComplete && !actionSimulator.Model.IsInstant) return;

			BeginSkillActionBehavior(actionSimulator);

			// Announce the action message.
			ShowSkillActionNotification(actionSimulator);

			// A QTE waits for the local player's answer.
			BeginQTE(actionSimulator as SkillActionQTESimulator);
		}

		/// <summary>
		/// Only the local (left) player is asked; the skill's QTE answers through a QTECommand.
		/// </summary>
		private void BeginQTE(SkillActionQTESimulator qteSimulator)
		{
			if (qteSimulator == null || qteSimulator.IsComplete || !Player.IsLeftPlayer) return;

			SkillAction action = AutoSingleton<SkillManager>.Instance.GetAction(qteSimulator.Model);
			if (action == null) return;

			action.BeginQTE(qteSimulator, Player.Id);
		}

		/// <summary>
		/// Direct attacks play the pain sound. Damage from OnDamage (damage over time) does not.
		/// </summary>
		private void OnAttacked(AttackResult attackResult, Fixed damage, Element element, Proto.Skill.Type skillType)
		{
			ShowAttackNotification(attackResult, damage, element, skillType);
			DamageReceived(damage);
		}

		private void OnDamage(DamageResult damageResult)
		{
			ShowDamageNotification(damageResult);
			DamageReceived(damageResult.Damage, false);
		}

		private void OnHeal(DungeonCharacterSimulator character, float amount)
		{
			Singleton<NotificationManager>.Instance.ShowAttackNotification(this, amount + "", CombatantNotificationType.Heal, Element.ELEMENT_NONE);
		}

		private void OnRevived(DungeonCharacterSimulator character)
		{
			// Clean up any death-related coroutines.
			StopAllCoroutines();
			// StopAllCoroutines cancels a pending Die or Remove, and stopping iTween cancels the
			// sinking move started in Remove.
			iTween.Stop(Avatar.gameObject);

			// Reset the character's avatar and position.
			Avatar.gameObject.transform.localPosition = Vector3.zero;
			Simulator.InitializePosition();
			// DistanceFromOrigin is divided by 1000 into scene units. For example, 2500 places the
			// character 2.5 units along the origin's z axis.
			transform.position = Origin.TransformPoint(0, 0, Simulator.DistanceFromOrigin / 1000f);
			InitializeLayer();

			// Turn the shadow back on.
			if (shadow != null) shadow.gameObject.SetActive(true);

			// Play the revival animation.
			behavior.Revive();

			// Notify all listeners of the revival.
			if (RevivedEvent != null) RevivedEvent(this);
		}

		private void InitializeAvatar(Proto.Character data)
		{
			if (Avatar == null) Avatar = GetComponentInChildren<Avatars.Avatar>();	// This will throw a warning if there isn't one.
			if (Avatar == null) return;	// Prevent an exception from ocurring.

			// Make the Avatar accessible for updating.
			Avatar.gameObject.SetActive(true);
			// The pool enables and disables this object repeatedly, so automatic build and cleanup
			// on enable and disable are turned off. Cleanup happens in ReturnToPool.
			Avatar.BuildOnEnable = false;
			Avatar.CleanupOnDisable = false;
			Avatar.Load(data);

			// Initialize Avatar specific effects.
			iTween.Init(Avatar.gameObject);

			// Reset any changes to avatar position & rotation.
			Avatar.ResetPosition();
		}

		/// <summary>
		/// The first archetype whose Gender matches is used. If none matches, behavior, sounds and
		/// effects stay unset.
		/// </summary>
		private void InitializeArchetype(Proto.Character data)
		{
			// Get a list of all non-avatar character archetypes under this character.
			DungeonCharacterArchetype[] archetypes = GetComponentsInChildren<DungeonCharacterArchetype>();

			// Get the right archetype for our gender.
			foreach (DungeonCharacterArchetype a in archetypes)
			{
				if (a.Gender != data.gender) continue;
				archetype = a; break;
			}

			// If the character does not contain a valid archetype, don't go any further.
			if (archetype == null)
			{
				Debug.LogWarning("No character archetype found for character " + name + " with gender " + data.gender);
				return;
			}
			
			// Generate references for all of the independent non-avatar components.
			// We need to make deep copies of these so that different DungeonCharacters don't stomp on each other when changing states.
			if (behavior != null) Destroy(behavior.gameObject);
			if (sounds != null) Destroy(sounds.gameObject);
			if (effects != null) Destroy(effects.gameObject);
			behavior = ((GameObject) Object.Instantiate(archetype.Behavior.gameObject)).GetComponent<DungeonCharacterBehavior>();
			sounds = ((GameObject) Object.Instantiate(archetype.Sounds.gameObject)).GetComponent<RandomSoundList>();
			effects =  ((GameObject) Object.Instantiate(archetype.Effects.gameObject)).GetComponent<DungeonCharacterEffects>();

			// Name and move these behaviors under the Character game object to make reorientation easier.
			behavior.name = "Behavior";
			sounds.name = "Sounds";
			effects.name = "Effects";

			// Reparent the items we instantiated.
			behavior.transform.parent = transform;
			sounds.transform.parent = transform;
			effects.transform.parent = transform;
		}

		/// <summary>
		/// The shadow is built once per character and only reactivated in later combats.
		/// </summary>
		private void IntializeShadow()
		{
			if (ShadowTemplate == null) return;

			// If we already have a shadow, re-use it.
			if (shadow != null)
			{
				shadow.gameObject.SetActive(true);
				return;
			}

			// Otherwise, create a new one.
			GameObject shadowGo = Instantiate(ShadowTemplate) as GameObject;
			shadowGo.name = "Shadow";
			shadow = shadowGo.GetComponent<DungeonCharacterShadow>();

			// Save the local position of the shadow before we reparent it.
			Vector3 lp = shadow.transform.localPosition;

			// Rearrange the hierarchy so that the shadow is relative to the character's pivot point, not the game object at the root of this prefab.
			shadow.transform.parent = transform;

			// Restore the local position so we don't compound it with the difference in coordinate space between previous and current parents.
			shadow.transform.localPosition = lp;

			// Set the shadow size.
			float size = ShadowSize;
			// With bounds extents (0.4, 0.9, 0.3), size is 0.9, the plane scale is (1.8, 1.8, 1)
			// and the shadow camera's orthographic size is 0.9.
			if (size <= 0)
			{
				// If a shadow size has not been set, we compute it as the largest dimension of the bounding box for our avatar.
				SkinnedMeshRenderer smr = Avatar.GetComponent<SkinnedMeshRenderer>();
				Vector3 extents = smr.bounds.extents;
				size = Mathf.Max(extents.x, extents.y, extents.z);
			}

			// Set the scale just before we render to a texture.
			// The orthagraphic size of the camera renders out 1/2 in the positive and 1/2 in the negative.
			// Thus we need to increase the size here to have our sizes match as expected during computation.
			Vector3 scale = Vector3.one * size * 2;
			scale.z = 1;
			shadow.transform.localScale = scale;

			// We need to make the orthagraphic size of the camera half the size as the scale that we apply to our plane to compensate for this.
			CameraRenderShadow ars = shadow.GetComponentInChildren<CameraRenderShadow>();
			Camera cam = ars.GetComponent<Camera>();

			// Orthographic size is half the visible height, so half the plane scale makes the
			// camera frame exactly match the plane.
			cam.orthographicSize = size;
		}

		private void InitializeTransform(Transform origin)
		{
			// Initialize the character's position and rotation relative to the combat origin.
			Origin = origin;
			transform.position = origin.TransformPoint(0, 0, TagDistance);
			transform.rotation = origin.rotation;
			// Right-side characters are mirrored on x so both sides face each other.
			transform.localScale = Player.IsLeftPlayer ? Vector3.one : new Vector3(-1, 1, 1);

			// Initialize the position and rotation of the shadow relative to the character and set the scale.
			if (shadow != null)
			{
				Vector3 scale = shadow.transform.localScale;
				float x = Mathf.Abs(scale.x);
				
				// The sign is derived from the absolute value, so repeated combats never toggle
				// the shadow's flip.
				scale.x = Player.IsLeftPlayer ? x : x * -1;
				shadow.transform.localScale = scale;
			}
		}

		private void InitializeLayer()
		{
			// Initialize the layer that the characters are visible in.
			// This avoids residual rendering of the characters from other rooms in the dungeon.
			int layer = Player.IsLeftPlayer ? LayerMask.NameToLayer("LeftCharacter") : LayerMask.NameToLayer("RightCharacter");
			// Left and right characters get separate layers, and the shadow camera then renders
			// only that layer.
			Avatar.gameObject.layer = layer;

			// Enable the shadow to be rendered in the scene.
			if (shadow != null) shadow.SetLayer(layer);
		}

		private void InitializeBehavior()
		{
			// Reset Colliders
			if (Colliders == null) Colliders = GetComponentsInChildren<Collider>();

			// Reset the animation controller.
			animationController = GetComponentInChildren<AvatarAnimationController>();

			// Initialize and begin the behavior of the character.
			behavior.Initialize(this, animationController, 1f);
			behavior.Begin();
		}

		private void RegisterWithSkill(SkillSimulator skill)
		{
			skill.PhaseInitializeEvent += OnSkillPhaseInitialize;
		}

		private void UnregisterWithSkill(SkillSimulator skill)
		{
			skill.PhaseInitializeEvent -= OnSkillPhaseInitialize;
		}

		private void BeginSkillPhaseBehaviour(SkillPhaseSimulator phaseSimulator)
		{
			// Don't cue any behavior if the player is dead.
			if (Simulator.IsDead) return;

			global::Skills.Skill skill = AutoSingleton<SkillManager>.Instance.GetSkill(phaseSimulator.Model.SkillModel);
			AvatarAttack attack = skill.GetAttack(Avatar.Attacks);
			SkillPhase phase = skill.GetPhase(phaseSimulator.Model.Name);

			// The attacker behavior ends this character's other behaviors (endOthers defaults to
			// true).
			if (phase.HasAttackerBehavior)
			{
				SkillPhaseBehavior behavior = phase.GetAttackerBehavior(phaseSimulator);
				behavior.SetAttack(attack);
				behavior.SetDeferredActions(deferredSkillActions);
				BeginBehavior(behavior);
			}

			// The defender reaction is skipped while the opponent is running its own skill,
			// consistent with skills taking priority in Animate.
			if (phase.HasDefenderBehavior && Opponent.Simulator.IsUsingSkill == false)
			{
				SkillPhaseBehavior behavior = phase.GetDefenderBehavior(phaseSimulator);
				behavior.SetAttack(attack);
				Opponent.BeginBehavior(behavior);
			}
		}

		/// <summary>
		/// Failed attacks start no action behavior. Phases with no attack result proceed.
		/// </summary>
		private void BeginSkillActionBehavior(SkillActionSimulator actionSimulator)
		{
			// Skip non-successful attacks.
			if (actionSimulator.Phase.AttackResult != null && !actionSimulator.Phase.AttackResult.Success) return;

			SkillAction action = AutoSingleton<SkillManager>.Instance.GetAction(actionSimulator.Model);
			if (action == null || !action.HasBehavior) return;

			// Get the appropriate behavior.
			Behavior behavior = action.GetBehavior(actionSimulator);
			BeginBehavior(behavior, false);
		}

		/// <summary>
		/// Stun shows for any stun action. Dodge and miss show only on the phase's first attack
		/// action, so multi-hit phases give a single pop-up.
		/// </summary>
		private void ShowSkillActionNotification(SkillActionSimulator actionSimulator)
		{
			// Display informational messages.
			if (actionSimulator.Model.IsStun)
			{
				Singleton<NotificationManager>.Instance.ShowStunNotification(this);
			}

			// Displaying stuff about the attack should only happen for the first attack action in the phase.
			if (!actionSimulator.Model.IsFirstAttack) return;

			// We want to show miss & dodge notifications here.
			AttackResult ar = actionSimulator.Phase.AttackResult;
			if (ar == null) return;

			// A result flagged as both dodge and miss shows only the dodge.
			if(ar.IsDodge)
			{
				Singleton<NotificationManager>.Instance.ShowDodgeNotification(this);
			}
			else if(ar.IsMiss)
			{
				Singleton<NotificationManager>.Instance.ShowMissNotification(this);
			}
		}

		/// <summary>
		/// Unsuccessful or non-positive hits show nothing. The critical pop-up appears only for
		/// Normal-type skills.
		/// </summary>
		private void ShowAttackNotification(AttackResult attackResult, Fixed damage, Element element, Proto.Skill.Type skillType)
		{
			// We should not show notifications when combatants cannot be damaged.
			if (!attackResult.Success || damage <= 0) return;

			if(attackResult.IsCritical && skillType == Proto.Skill.Type.Normal)
			{
				Singleton<NotificationManager>.Instance.ShowCriticalNotification(this);
			}

			// Damaging attacks drive other forms of notification such as Critical Hit notifications, etc...
			Singleton<NotificationManager>.Instance.ShowAttackNotification(this, attackResult.GetMessage(damage), AttackNotification.GetType(attackResult), element);
		}

		private void ShowDamageNotification(DamageResult damageResult)
		{
			// We should not show notifications when combatants cannot be damaged.
			if (damageResult.Damage <= 0) return;

			// Display the damage inflicted by this hit.
			Singleton<NotificationManager>.Instance.ShowAttackNotification(this, damageResult.Message, CombatantNotificationType.DoT, damageResult.Element);
		}

		/// <summary>
		/// Returns the first effect of that name that is not stopping, or null.
		/// </summary>
		private CombatEffect GetActiveEffect(string name)
		{
			List<CombatEffect> list = GetActiveEffectList(name);
			if (list == null) return null;

			for(int i = 0; i < list.Count; ++i)
			{
				CombatEffect effect = list[i];
				if (effect.Stopping) continue;
				return effect;
			}

			return null;
		}

		private void AddActiveEffect(CombatEffect effect)
		{
			List<CombatEffect> list = GetActiveEffectList(effect.name, true);
			list.Add(effect);
		}

		private void RemoveActiveEffect(CombatEffect effect)
		{
			List<CombatEffect> list = GetActiveEffectList(effect.name);
			if (list != null)
			{
				list.Remove(effect);
			}
		}

		/// <summary>
		/// Returns null for unknown names unless create is set, which adds an empty list.
		/// </summary>
		private List<CombatEffect> GetActiveEffectList(string name, bool create = false)
		{
			if (!activeEffects.ContainsKey(name))
			{
				if (create)
				{
					activeEffects[name] = new List<CombatEffect>();
				}
				else
				{
					return null;
				}
			}

			return activeEffects[name];
		}

		private List<CombatEffect> GetAllActiveEffects()
		{
			List<CombatEffect> combined = new List<CombatEffect>();
			foreach (List<CombatEffect> effects in activeEffects.Values)
			{
				combined.AddRange(effects);
			}

			return combined;
		}

		private void StopEffects()
		{
			// Stops a combined copy, so changes to the per-name lists during Stop cannot break the
			// loop.
			var all = GetAllActiveEffects();

			foreach (CombatEffect e in all)
			{
				e.Stop();
			}
		}

		private void PauseEffects()
		{
			foreach (var effects in activeEffects.Values)
			{
				foreach (CombatEffect effect in effects)
				{
					effect.Pause();
				}
			}
		}

		private void ResumeEffects()
		{
			foreach (var effects in activeEffects.Values)
			{
				foreach (CombatEffect effect in effects)
				{
					effect.Resume();
				}
			}
		}

		private void DamageReceived(Fixed damage, bool playSound = true)
		{
			// Fire related events when the amount of damage recieved is positive.
			if (damage <= 0) return;

			// Show the death animation if the character is dead.
			if (Simulator.IsDead)
			{
				// Any positive hit while dead starts the death sequence.
				StartCoroutine(Die());
			}

			if (playSound)
			{
				// Play the pain sound.
				PlaySound("Pain");
			}
		}

		/// <summary>
		/// Death plays 0.5 s after the fatal hit, and DeadEvent fires right after the death
		/// animation starts.
		/// </summary>
		private IEnumerator Die()
		{
			// Wait a bit for the damage effect to play out.
			yield return new WaitForSeconds(0.5f);

			// Play the death animation.
			behavior.Die();
			PlaySound("Die");

			// Begin the tag-out and removal process.
			if (!Player.IsDead)
			{
				// When the whole player is defeated, removal is not started and the character
				// stays on screen.
				StartCoroutine(Remove());
			}
			
			// Notify all listeners of the death.
			if (DeadEvent != null) DeadEvent(this);
		}

		private IEnumerator Remove()
		{
			// Wait a bit for tag-in and tag-out animations to play.
			yield return new WaitForSeconds(2f);

			Hashtable parameters = iTween.Hash(
				"amount", new Vector3(0, RemoveDepth, 0),
				"time", RemoveTime,
				"easetype", iTween.EaseType.linear
				);
			// Removal begins 2 s after death. The avatar sinks linearly over 4 s and the object is
			// disabled at 6 s.
			iTween.MoveBy(Avatar.gameObject, parameters);

			// Disable the shadow.
			shadow.gameObject.SetActive(false);

			// Change the character's avatar to the default layer so the targeting bricks don't occlude the character on deletion.
			// We do it here after the tag in animation to make sure the targeting effects don't show up.
			Avatar.gameObject.layer = LayerMask.NameToLayer("Character");

			yield return new WaitForSeconds(RemoveTime);

			// Disable the game object.
			gameObject.SetActive(false);
		}

		private void UpdateColor()
		{
			// Renderers are gathered on the first update only. Reading material gives each
			// renderer its own material instance, so colors do not spread to other characters.
			if (renderers == null) renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (Renderer r in renderers)
			{
				r.material.SetColor("_AddColor", AddColor.Color);
				r.material.SetColor("_MultiplyColor", MultiplyColor.Color);
			}
		}

		public static DungeonCharacter Create(DungeonCharacter template, Proto.Character data, DungeonPlayer player, bool pvp)
		{
			// We create DungeonCharacters by cloning a template.
			DungeonCharacter character = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonCharacter>(template, true, false, null);

			// We need to pass along post-creation properties.
			character.Initialize(data, player, pvp);
			return character;
		}
	}
}
