/*
 * Presents one PlayerMessage as a bindable context: localized title and description, a shortened
 * preview, the time elapsed since sending, and gift and unseen flags. The constructor fills all of
 * these once, reading the preview length from a content constant and the unseen state from the
 * local player. View and ClaimGift call their optional callbacks and then mark the message seen
 * through PlayerManager, which also clears IsUnseen.
 */
using Proto;
using Service;
using System;
using System.Collections.Generic;
using System.Linq;
using Player = Service.Player;

namespace UI
{
	public class MessageContext : EZData.Context
	{
		public delegate void MessageContextEvent(MessageContext context);

		private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateDescriptionShortProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateReceivedProperty = new EZData.Property<string>();

		private readonly EZData.Property<bool> _privateIsUnseenProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateIsGiftProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateClaimedProperty = new EZData.Property<bool>();

		/// <summary>
		/// Optional callbacks set by the owner; each is invoked with this context before Seen runs.
		/// </summary>
		public MessageContext.MessageContextEvent OnView;

		public MessageContext.MessageContextEvent OnClaimGift;

		public MessageContext(PlayerMessage message)
		{
			this.Message = message;
			this.Title = Localization.Get(this.Message.title);
			this.Description = Localization.Get(this.Message.description);
			// A message counts as a gift when it has a nonzero reward pack id or any custom
			// reward.
			this.IsGift = (message.rewardPackId != 0 || message.customReward != null);
			// Preview length comes from MESSAGE_SHORT_LENGTH with 30 passed as the fallback; at
			// 30, a 45-character description becomes its first 30 characters plus "...", 33 in
			// all, and 30 or fewer are kept whole.
			int intConstant = ContentManager.GetIntConstant("MESSAGE_SHORT_LENGTH", 30);
			if (this.Description.Length > intConstant)
			{
				this.DescriptionShort = this.Description.Substring(0, intConstant) + "...";
			}
			else
			{
				this.DescriptionShort = this.Description;
			}
			// UpdateTimes is called only here, so Received shows the elapsed time as of
			// construction.
			this.UpdateTimes();
			this.UpdateUnseen();
		}

		public EZData.Property<string> TitleProperty
		{
			get
			{
				return this._privateTitleProperty;
			}
		}

		public string Title
		{
			get
			{
				return this.TitleProperty.GetValue();
			}
			set
			{
				this.TitleProperty.SetValue(value);
			}
		}

		public EZData.Property<string> DescriptionProperty
		{
			get
			{
				return this._privateDescriptionProperty;
			}
		}

		public string Description
		{
			get
			{
				return this.DescriptionProperty.GetValue();
			}
			set
			{
				this.DescriptionProperty.SetValue(value);
			}
		}

		public EZData.Property<string> DescriptionShortProperty
		{
			get
			{
				return this._privateDescriptionShortProperty;
			}
		}

		public string DescriptionShort
		{
			get
			{
				return this.DescriptionShortProperty.GetValue();
			}
			set
			{
				this.DescriptionShortProperty.SetValue(value);
			}
		}

		public EZData.Property<string> ReceivedProperty
		{
			get
			{
				return this._privateReceivedProperty;
			}
		}

		public string Received
		{
			get
			{
				return this.ReceivedProperty.GetValue();
			}
			set
			{
				this.ReceivedProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsUnseenProperty
		{
			get
			{
				return this._privateIsUnseenProperty;
			}
		}

		public bool IsUnseen
		{
			get
			{
				return this.IsUnseenProperty.GetValue();
			}
			set
			{
				this.IsUnseenProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsGiftProperty
		{
			get
			{
				return this._privateIsGiftProperty;
			}
		}

		public bool IsGift
		{
			get
			{
				return this.IsGiftProperty.GetValue();
			}
			set
			{
				this.IsGiftProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> ClaimedProperty
		{
			get
			{
				return this._privateClaimedProperty;
			}
		}

		public bool Claimed
		{
			get
			{
				return this.ClaimedProperty.GetValue();
			}
			set
			{
				this.ClaimedProperty.SetValue(value);
			}
		}

		public PlayerMessage Message { get; private set; }

		public DateTime Sent
		{
			get
			{
				return Timestamp.GetDateTime(this.Message.timestamp);
			}
		}

		public void OnShow()
		{
		}

		public void View()
		{
			if (this.OnView != null)
			{
				this.OnView(this);
			}
			this.Seen();
		}

		public void ClaimGift()
		{
			if (this.OnClaimGift != null)
			{
				this.OnClaimGift(this);
			}
			this.Seen();
		}

		public void Seen()
		{
			Player localPlayer = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			// Messages missing from the player's unseen map are left alone, so repeated Seen calls
			// send nothing.
			if (!localPlayer.UnseenMessagesById.ContainsKey(this.Message.id))
			{
				return;
			}
			// Only unseen entries of type Message whose targetId equals this message id go to
			// PlayerManager.Seen; IsUnseen is then cleared locally.
			IEnumerable<PlayerUnseen> toSeen = localPlayer.Unseen.Where((PlayerUnseen u) => u.type == PlayerUnseen.Type.Message).Where((PlayerUnseen u) => object.Equals(u.targetId, this.Message.id));
			PersistentSingleton<PlayerManager>.Instance.Seen(toSeen);
			this.IsUnseen = false;
		}

		public void UpdateUnseen()
		{
			Player localPlayer = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			// Can be called again to refresh the flag after the player's unseen map changes.
			this.IsUnseen = localPlayer.UnseenMessagesById.ContainsKey(this.Message.id);
		}

		private void UpdateTimes()
		{
			DateTime serverTime = PersistentSingleton<UserManager>.Instance.GetServerTime();
			DateTime sent = Timestamp.GetDateTime(this.Message.timestamp);
			// Age is server time minus send time, formatted by Localize.TimeSpan.
			this.Received = Localize.TimeSpan(serverTime - sent);
		}
	}
}
