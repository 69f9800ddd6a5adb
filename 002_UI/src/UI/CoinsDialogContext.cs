/*
 * Bindable context for the coins dialog. It holds a video sub-context for the view and passes each
 * button action on to the CoinsDialogModel given to the constructor.
 */
namespace UI
{
    public class CoinsDialogContext : AlertDialogContext
    {
        /// <summary>
        /// Starts out null. Video reads and writes through this variable context, so views bound to
        /// it see each new value.
        /// </summary>
        public readonly EZData.VariableContext<VideoContext> VideoEzVariableContext = new EZData.VariableContext<VideoContext>(null);
        public VideoContext Video
        {
            get { return VideoEzVariableContext.Value; }
            set { VideoEzVariableContext.Value = value; }
        }

        public CoinsDialogModel CoinsModel
        {
            get { return Model as CoinsDialogModel; }
        }

        public CoinsDialogContext(CoinsDialogModel model)
            : base(model)
        {
        }

        public void Play()
        {
            CoinsModel.Play();
        }

        public void Allies()
        {
            CoinsModel.Allies();
        }

        public void Shop()
        {
            CoinsModel.Shop();
        }

        public void Watch()
        {
            CoinsModel.Watch();
        }
    }
}
