/*
 * Bindable context for the emeralds dialog. It holds a video sub-context and passes Shop, Connect
 * and Watch on to the EmeraldsDialogModel it wraps.
 */
namespace UI
{
    public class EmeraldsDialogContext : AlertDialogContext
    {
        public readonly EZData.VariableContext<VideoContext> VideoEzVariableContext = new EZData.VariableContext<VideoContext>(null);
        public VideoContext Video
		{
			get { return VideoEzVariableContext.Value; }
			set { VideoEzVariableContext.Value = value; }
		}

        /// <summary>
        /// Cast with as, so it is null when the model is another type, and every action method
        /// would then throw.
        /// </summary>
        public EmeraldsDialogModel EmeraldsModel
        {
			get { return Model as EmeraldsDialogModel; }
        }

        public EmeraldsDialogContext(EmeraldsDialogModel model) : base(model)
        {
        }

        public void Shop()
		{
			EmeraldsModel.Shop();
        }

        public void Connect()
		{
			EmeraldsModel.Connect();
        }

		public void Watch()
		{
			EmeraldsModel.Watch();
		}
    }
}
