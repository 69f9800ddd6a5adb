/*
 * Shows a player's messages one after another in a single dialog. The static Show methods close
 * any open dialog, fetch the prefab's MessageDialogModel and call Configure with a queue.
 * Configure dequeues one message, fills MessageDialogContext, marks the message seen and
 * subscribes to the dialog manager's Closed event. When the dialog closes, OnClosed unsubscribes
 * and cleans up the image link. While the queue still holds messages, it schedules
 * ShowNextMessage, which configures and shows the next one.
 */
using Assets;
using Service;
using System.Collections.Generic;
using System.Linq;
using Proto;
using UnityEngine;
using EZData;
using Player = Service.Player;

namespace UI
{
	public class MessageDialogModel : AlertDialogModel
	{
		private const int MaxStartupMessagesDefault = 3;
		private const string MaxStartupMessagesKey = "MAX_STARTUP_MESSAGES";

		public UIScrollView ScrollView;
		/// <summary>
		/// Messages still to show; Configure, OnClosed and ShowNextMessage all share this queue.
		/// </summary>
		private Queue<PlayerMessage> _messages;

		public MessageDialogModel()
		{

		}

		public static bool ShouldShowAtStartup
		{
			get { return StartupMessages().Any(); }
		}

		/// <summary>
		/// Returns an empty queue when there is no local player. Otherwise it returns the unseen
		/// messages flagged showOnStartup, capped by the MAX_STARTUP_MESSAGES content constant,
		/// with 3 passed as its default.
		/// </summary>
		public static Queue<PlayerMessage> StartupMessages()
		{
			if (PlayerManager.HasLocalPlayer == false)
				return new Queue<PlayerMessage>();

			int max = ContentManager.GetIntConstant(MaxStartupMessagesKey, MessageDialogModel.MaxStartupMessagesDefault);
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			IEnumerable<PlayerMessage> startup = player.UnseenMessages.Where(m => m.showOnStartup).Take(max);
			return new Queue<PlayerMessage>(startup);
		}

		public static bool ShowAtStartup(GameObject prefab)
		{
			return MessageDialogModel.Show(prefab, MessageDialogModel.StartupMessages());
		}

		public static bool Show(GameObject prefab, PlayerMessage message)
		{
			Queue<PlayerMessage> messages = new Queue<PlayerMessage>(new PlayerMessage[] { message });
			return MessageDialogModel.Show(prefab, messages);
		}

		/// <summary>
		/// Returns false when the prefab does not yield a MessageDialogModel; any dialog that was
		/// open stays closed.
		/// </summary>
		public static bool Show(GameObject prefab, Queue<PlayerMessage> messages)
		{
			if (DialogModel.Manager.Showing)
				DialogModel.Manager.Close();

			MessageDialogModel model = DialogModel.Manager.Get(prefab) as MessageDialogModel;

			if (model == null)
				return false;

			model.Configure(messages);
			return DialogModel.Manager.Show(model);
		}

		public new MessageDialogContext Context
		{
			get { return ViewModel.context as MessageDialogContext; }
		}

		/// <summary>
		/// The queue must hold at least one message, because Queue.Dequeue throws on an empty
		/// queue. Each call adds one Closed handler, and OnClosed removes it.
		/// </summary>
		public void Configure(Queue<PlayerMessage> messages)
		{
			_messages = messages;
			PlayerMessage message = _messages.Dequeue();
			MessageContext selected = new MessageContext(message);
			Context.Selected = selected;

			Context.HasImageLink = message.imageLink != null;

			if (Context.HasImageLink)
			{
				Context.ImageLink = new ImageLinkContext(message.imageLink);
				Context.ImageLink.Load();
			}

			Context.LeagueTypeIndex = (int)message.leagueMessageType;
			Context.HasLeague = message.league != null;

			if (Context.HasLeague)
			{
				Context.League = new LeagueContext(message.league, false);
				Context.PreviousLeague = Context.League;
			}
				
			if (Context.HasImageLink) 
			{
				Context.TypeIndex = (int)MessageDialogContext.MessageTypeEnum.ImageLink;
			}
			else if (Context.HasLeague == true)
			{
				Context.TypeIndex = (int)MessageDialogContext.MessageTypeEnum.LeagueNotification;
			}
			else
			{
				Context.TypeIndex = (int)MessageDialogContext.MessageTypeEnum.Normal;
			}

			// The count is taken after the dequeue. So with three queued messages, the first two
			// dialogs say Next and the last says OK.
			bool more = _messages.Count > 0;
			string okay = Localization.Get(more ? "MessageDialogNext" : "MessageDialogOK");
			string title =  Localization.Get(selected.Title);
			string description = Localization.Get(selected.Description);

			Configure(title, description, okay, true);
			Context.Selected.Seen();
			Singleton<DialogManager>.Instance.Closed += OnClosed;

			ScrollToTop(ScrollView);
		}

		public void ImageLinkClicked()
		{
			ImageLinkContext link = Context.ImageLink;

			if (link == null)
				return;

			Singleton<DialogManager>.Instance.Close();
			Singleton<UIController>.Instance.SetState(link.Address);
		}

		private void OnClosed(DialogModel model)
		{
			Singleton<DialogManager>.Instance.Closed -= OnClosed;
			ImageLinkContext link = Context.ImageLink;

			if (link != null) 
				link.Cleanup();

			// Invoke calls ShowNextMessage by name with a zero delay instead of calling Configure
			// inside the Closed handler.
			if (_messages.Count > 0)
				this.Invoke("ShowNextMessage", 0.0f);
		}

		private void ShowNextMessage()
		{
			if (_messages.Count == 0)
				return;

			Configure(_messages);
			this.Show();
		}

		// scrolls the art pane to the top
		protected void ScrollToTop(UIScrollView scrollView)
		{
			SpringPanel.Begin(scrollView.gameObject, new Vector2(0.0f, Random.value), 8.0f);
		}
	}
}
