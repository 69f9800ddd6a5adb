/*
 * Drives the level-up screen from game events. When a dungeon finishes, it stores the new level
 * and waits for the next player change. It then compares the old and new player to count the
 * upgrade and unlock points earned, and picks a localized message for them. Each time the UI state
 * changes and the screen is visible, it fills the character slots and, after a short delay, adds a
 * notification for every attribute that rose or is at its maximum. Continue and a successful
 * Facebook share both go to the spells state when the player has unspent points, and otherwise to
 * SkillsScreenModel.Continue.
 */
using UnityEngine;
using System.Collections.Generic;
using Service;
using Dungeons;
using Proto;
using Player = Service.Player;
using Character = Service.Character;
using Attribute = Proto.Attribute;
using CharacterAttribute = Service.CharacterAttribute;

namespace UI
{
	public class LevelUpModel : UIModel
	{
		/// <summary>
		/// Seconds to wait after the slots are filled before attribute notifications are added.
		/// </summary>
		private const float AttributeStartDelay = 0.5f;
		
		/// <summary>
		/// One notification list per character slot, matched to character indexes 0, 1 and 2 in
		/// PopulateAttributeNotifications.
		/// </summary>
		public NotificationController Attributes1;
		public NotificationController Attributes2;
		public NotificationController Attributes3;

		/// <summary>
		/// Template component requested from the ObjectPool for each attribute line.
		/// </summary>
		public Notification AttributeNotification;

		/// <summary>
		/// Snapshots taken in OnPlayerChange; attribute notifications compare characters between
		/// them.
		/// </summary>
		private Player oldPlayer;
		private Player newPlayer;

		/// <summary>
		/// Points gained in the last level-up, handed to the skills screen on continue; they stay
		/// zero until a player change has been seen.
		/// </summary>
		private int upgradesEarned;
		private int unlocksEarned;
		
		public LevelUpModel() : base()
		{
		}
		
		public bool Visible
		{
			get { return Context.Visible; }
			set { Context.Visible = value; }
		}

		public LevelUpViewModel ViewModel { get; set; }

		/// <summary>
		/// Reached through ViewModel, which LevelUpViewModel assigns in Awake; Unity runs Awake
		/// before Start, so Start can already use it.
		/// </summary>
		protected LevelUpContext Context { get { return ViewModel.Context; } }

		#region Unity Hooks

		protected override void Start()
		{
			base.Start();

			Singleton<DungeonManager>.Instance.DungeonCompleteEvent +=
				new DungeonManager.DungeonManagerResultEventHandler(OnDungeonComplete);
			
			Singleton<UIController>.Instance.StateChangedEvent
				+= new UIController.UIControllerEventHandler(OnUIStateChanged);

			// Sets the initial visibility before any state change arrives.
			ViewModel.UpdateVisibility();
		}

		#endregion

		public void Continue()
		{
			ContinueToNextScreen();
		}

		/// <summary>
		/// Does nothing unless the Facebook manager is initialized; the post's text comes from
		/// localization keys, with the level filled into the description.
		/// </summary>
		public void Share()
		{
			if (!PersistentSingleton<FacebookManager>.Instance.Initialized)
			{
				return;
			}

			string url = Localization.Get("LevelUpShareFacebookLinkUrl");
			string name = Localization.Get("LevelUpShareFacebookLinkName");
			string caption = Localization.Get("LevelUpShareFacebookLinkCaption");
			string description = Localization.Format("LevelUpShareFacebookLinkDescriptionFormat", Context.Level);
			string picture = Localization.Get("LevelUpShareFacebookPictureUrl");

			// The continuation runs when the post task ends. A fault logs out and shows an alert
			// with the dialogs brought forward. A true result moves on just as Continue does. A
			// false result leaves the screen as it is.
			PersistentSingleton<FacebookManager>.Instance.Post(url, name, caption, description, picture, string.Empty)
			.ContinueWith(
				t =>
				{
					if (t.IsFaulted)
					{
						PersistentSingleton<FacebookManager>.Instance.Logout();
						
						// The alert handlers are attached before the alert is shown so its answer
						// is caught; either a button or a cancel ends in OnShareAlertComplete.
						Singleton<DialogManager>.Instance.BringForward();
						Singleton<DialogManager>.Instance.ButtonClickedEvent +=
							OnShareAlertClicked;
						Singleton<DialogManager>.Instance.CancelledEvent +=
							OnShareAlertComplete;
						
						DialogManager.ShowLocalizedAlert(
							"LevelUpShareFacebookFailedTitle",
							"LevelUpShareFacebookFailedMessage",
							"LevelUpShareFacebookFailedOK");
					}
					else if (t.Result)
					{
						ContinueToNextScreen();
					}
				});
		}

		#region Helpers

		private void OnDungeonComplete(Proto.PlayerDungeonResult result)
		{
			Context.Level = result.newLevel;
			
			// Save off the old player, and wait until the player has changed
			// to find out which stuff they got.
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent +=
				new PlayerManager.PlayerChangeHandler(OnPlayerChange);
		}

		/// <summary>
		/// Runs once per dungeon result because it unsubscribes first. Removing a freshly made
		/// delegate works because C# delegates compare equal by target and method. If either player
		/// is null it stops, leaving the earlier snapshots and the message unchanged.
		/// </summary>
		private void OnPlayerChange(Player old, Player player)
		{
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -=
				new PlayerManager.PlayerChangeHandler(OnPlayerChange);
			
			if (old == null || player == null)
			{
				return;
			}
			
			oldPlayer = old;
			newPlayer = player;
			
			// Example: 3 upgrade points before and 5 after give 2 earned.
			upgradesEarned = CurrencyEarned(old, player, Proto.Currency.UpgradePoints);
			unlocksEarned = CurrencyEarned(old, player, Proto.Currency.UnlockPoints);
			
			UpdateMessageContext(upgradesEarned, unlocksEarned);
		}

		// Repopulate the character attributes whenever we show this screen.
		private void OnUIStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();
			
			// Slots are refilled on every state change that leaves the screen visible.
			if (Visible)
			{
				PopulateCharacters();
			}
		}

		private void OnShareAlertClicked(string button)
		{
			OnShareAlertComplete();
		}

		private void OnShareAlertComplete()
		{
			// Both handlers are removed, so one answer to the alert sends the dialogs back once.
			Singleton<DialogManager>.Instance.ButtonClickedEvent -= OnShareAlertClicked;
			Singleton<DialogManager>.Instance.CancelledEvent -= OnShareAlertComplete;
			Singleton<DialogManager>.Instance.SendBack();
		}

		private void ContinueToNextScreen()
		{
			Service.Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

			// Tests the player's whole balances, not just this level's earnings, but passes only
			// the earnings to the skills screen.
			if (player.UnlockPoints > 0 || player.UpgradePoints > 0)
			{
				SkillsScreenModel.Instance.SetNewPoints(upgradesEarned, unlocksEarned);
				Singleton<UIController>.Instance.SetState(UIState.Spells, null);
			}
			else
			{
				SkillsScreenModel.Instance.Continue();
			}
		}

		private void PopulateCharacters()
		{
			Singleton<DungeonManager>.Instance.LeftPlayer.Destroy();
			Singleton<DungeonManager>.Instance.RightPlayer.Destroy();

			List<Service.PlayerCharacter> characters = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Characters;

			// Each slot is filled only when the list has that many characters; nothing here clears
			// a slot or its flag when the list is shorter.
			if (characters.Count > 0)
			{
				Context.Character1 = new CharacterContext(characters[0]);
				Context.HasCharacter1 = true;
			}

			if (characters.Count > 1)
			{
				Context.Character2 = new CharacterContext(characters[1]);
				Context.HasCharacter2 = true;
			}

			if (characters.Count > 2)
			{
				Context.Character3 = new CharacterContext(characters[2]);
				Context.HasCharacter3 = true;
			}
			
			StartCoroutine(PopulateAttributeNotifications());
		}

		private System.Collections.IEnumerator PopulateAttributeNotifications()
		{
			yield return new WaitForSeconds(AttributeStartDelay);
			
			AddCharacterAttributeNotifications(0, Attributes1);
			AddCharacterAttributeNotifications(1, Attributes2);
			AddCharacterAttributeNotifications(2, Attributes3);
		}

		/// <summary>
		/// Requires oldPlayer and newPlayer from OnPlayerChange. A slot past the end of the new
		/// list gets no notifications, and neither does a character whose id is not in the old
		/// player. Otherwise the nine listed attributes are checked in this order.
		/// </summary>
		private void AddCharacterAttributeNotifications(int index, NotificationController notifications)
		{
			List<PlayerCharacter> newCharacters = newPlayer.Characters;
			
			if (newCharacters.Count <= index)
			{
				return;
			}

			PlayerCharacter character = newCharacters[index];
			if (!oldPlayer.CharactersById.ContainsKey(character.Data.id))
			{
				return;
			}

			PlayerCharacter oldCharacter = oldPlayer.CharactersById[character.Data.id];
			
			AddCharacterAttributeNotification(Attribute.PowerBonus, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.Power, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.Fire, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.Cold, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.Shadow, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.FireResist, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.ColdResist, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.ShadowResist, oldCharacter, character, notifications);
			AddCharacterAttributeNotification(Attribute.Vigor, oldCharacter, character, notifications);
		}

		/// <summary>
		/// Shows a line when the value rose, or when the attribute was at its maximum both before
		/// and after, even with no rise. Example: 10 to 12 gives an increase of 2, which is
		/// formatted and wrapped by the increment format. A maxed attribute shows the localized max
		/// text instead of a number.
		/// </summary>
		private void AddCharacterAttributeNotification(
			Attribute attribute, Character oldCharacter,
			Character newCharacter, NotificationController notifications)
		{
			CharacterAttribute attributeOld = oldCharacter.Attributes[attribute];
			CharacterAttribute attributeNew = newCharacter.Attributes[attribute];
			double oldValue = attributeOld.Value;
			double newValue = attributeNew.Value;
			double increase = newValue - oldValue;
			bool isMax = attributeOld.IsMax && attributeNew.IsMax;
			
			if (increase <= 0.0 && !isMax)
			{
				return;
			}
			
			string formattedName = Localize.AttributeFormatName(attributeNew, attributeNew.Name, 0);
			string formattedValue = Localize.AttributeFormatValue(attributeNew, increase, 0);
			
			formattedValue = isMax
				? Localization.Get("AttributeMax")
				: Localization.Format("AttributeFormatIncrement", formattedValue);
			
			// The pooled object gets its text and is handed to the slot's notification controller.
			Notification notification =
				Singleton<ObjectPool>.Instance.GetObjectWithComponent<Notification>(
					AttributeNotification, false, false);
			
			notification.Text = formattedName + " " + formattedValue;
			notifications.AddNotification(notification);
		}

		/// <summary>
		/// Picks a format key by whether each count is zero, one or more, checked from the
		/// both-plural case down to the single-kind cases. Example: 2 upgrades and 1 unlock fall to
		/// LevelUpMessageFormatUpgradePlural, while 0 and 0, or negative counts, keep the none
		/// format. Both counts are always passed, upgrades as {0} and unlocks as {1}.
		/// </summary>
		private void UpdateMessageContext(int upgradePoints = 0, int unlockPoints = 0)
		{
			string formatKey = "LevelUpMessageNoneFormat";
			
			if (unlockPoints > 1 && upgradePoints > 1)
			{
				formatKey = "LevelUpMessageFormatBothPlural";
			}
			else if (unlockPoints > 0 && upgradePoints > 1)
			{
				formatKey = "LevelUpMessageFormatUpgradePlural";
			}
			else if (unlockPoints > 1 && upgradePoints > 0)
			{
				formatKey = "LevelUpMessageFormatUnlockPlural";
			}
			else if (unlockPoints > 0 && upgradePoints > 0)
			{
				formatKey = "LevelUpMessageFormat";
			}
			else if (upgradePoints > 1)
			{
				formatKey = "LevelUpMessageUpgradeOnlyFormatPlural";
			}
			else if (upgradePoints > 0)
			{
				formatKey = "LevelUpMessageUpgradeOnlyFormat";
			}
			else if (unlockPoints > 1)
			{
				formatKey = "LevelUpMessageUnlockOnlyFormatPlural";
			}
			else if (unlockPoints > 0)
			{
				formatKey = "LevelUpMessageUnlockOnlyFormat";
			}
			
			string format = Localization.Get(formatKey);
			
			Context.Message = string.Format(format, upgradePoints, unlockPoints);
		}

		/// <summary>
		/// Can be negative if the balance dropped between the two snapshots.
		/// </summary>
		private int CurrencyEarned(Service.Player old, Service.Player player, Currency currency)
		{
			return player.Balance(currency) - old.Balance(currency);
		}

		#endregion
		
	}
}
