/*
 * Holds the bindable state of the message dialog: the selected message, which of three layouts to
 * show (TypeIndex), and optional image-link and league data, each with a flag saying whether it is
 * present. MessageDialogModel.Configure fills every field from a PlayerMessage and picks
 * TypeIndex. This context only stores those values and passes the image-link click back to that
 * model.
 */
using EZData;

namespace UI 
{
	public class MessageDialogContext : AlertDialogContext 
	{
		/// <summary>
		/// TypeIndex stores these values as ints: Normal 0, ImageLink 1, LeagueNotification 2. When
		/// a message has both an image link and a league, Configure picks ImageLink.
		/// </summary>
		public enum MessageTypeEnum 
		{
			Normal = 0,
			ImageLink,
			LeagueNotification
		};

		/// <summary>
		/// Ez context.
		/// </summary>
		public readonly VariableContext<MessageContext> MessageEzVariableContext = new VariableContext<MessageContext>(null);
		public MessageContext Selected
		{
			get { return this.MessageEzVariableContext.Value; }
			set { this.MessageEzVariableContext.Value = value; }
		}

		public Property<int> TypeIndexProperty
		{
			get { return this._privateTypeIndex; }

		}private readonly Property<int> _privateTypeIndex = new Property<int>();
		public int TypeIndex
		{
			get { return this.TypeIndexProperty.GetValue(); }
			set { this.TypeIndexProperty.SetValue(value); }
		}

		public Property<int> LeagueTypeIndexProperty
		{
			get { return this._privateLeagueTypeIndex; }

		}private readonly Property<int> _privateLeagueTypeIndex = new Property<int>();
		public int LeagueTypeIndex
		{
			get { return this.LeagueTypeIndexProperty.GetValue(); }
			set { this.LeagueTypeIndexProperty.SetValue(value); }
		}
		public readonly VariableContext<ImageLinkContext> ImageLinkEzVariableContext = new VariableContext<ImageLinkContext>(null);


		public ImageLinkContext ImageLink
		{
			get { return this.ImageLinkEzVariableContext.Value; }
			set { this.ImageLinkEzVariableContext.Value = value; }
		}

		public Property<bool> HasImageLinkProperty
		{
			get { return this._privateHasImageLinkProperty; }

		}private readonly Property<bool> _privateHasImageLinkProperty = new Property<bool>();
		public bool HasImageLink
		{
			get { return this.HasImageLinkProperty.GetValue(); }
			set { this.HasImageLinkProperty.SetValue(value); }
		}

		/// <summary>
		/// Configure sets League and PreviousLeague to the same LeagueContext instance.
		/// </summary>
		public readonly VariableContext<LeagueContext> LeagueEzVariableContext = new VariableContext<LeagueContext>(null);
		public readonly VariableContext<LeagueContext> PreviousLeagueEzVariableContext = new VariableContext<LeagueContext>(null);

		public LeagueContext League
		{
			get { return this.LeagueEzVariableContext.Value; }
			set { this.LeagueEzVariableContext.Value = value; }
		}

		public LeagueContext PreviousLeague
		{
			get { return this.PreviousLeagueEzVariableContext.Value; }
			set { this.PreviousLeagueEzVariableContext.Value = value; }
		}

		public Property<bool> HasLeagueProperty
		{
			get { return this._privateHasLeagueProperty; }

		}private readonly Property<bool> _privateHasLeagueProperty = new Property<bool>();
		public bool HasLeague
		{
			get { return this.HasLeagueProperty.GetValue(); }
			set { this.HasLeagueProperty.SetValue(value); }
		}

		/// <summary>
		/// Null when the dialog's Model is not a MessageDialogModel, because of the 'as' cast.
		/// </summary>
		public MessageDialogModel MessageModel
		{
			get { return this.Model as MessageDialogModel; }
		}

		public MessageDialogContext(MessageDialogModel model)
			: base(model)
		{

		}

		/// <summary>
		/// Forwards to the model, which closes the dialog and switches the UI to the link's
		/// address. It does nothing when no image link is set.
		/// </summary>
		public void ImageLinkClicked()
		{
			this.MessageModel.ImageLinkClicked();
		}
	}
}
