/*
 * Defines the data context bound to the video dialog, adding a nested VideoContext and an effects
 * flag to the alert dialog's context. The view model creates this context, which lets
 * VideoDialogModel.Context cast to it.
 */
namespace UI
{
    public class VideoDialogContext : AlertDialogContext
    {
        public VideoDialogContext(VideoDialogModel model) : base(model) {}

        public VideoDialogModel CurrencyModel { get { return Model as VideoDialogModel; } }

        /// <summary>
        /// Holding the VideoContext in a variable context lets bindings follow it when Configure
        /// replaces it.
        /// </summary>
        public readonly EZData.VariableContext<VideoContext> VideoEzVariableContext =
            new EZData.VariableContext<VideoContext>(null);
        public VideoContext Video {
            get { return VideoEzVariableContext.Value; }
            set { VideoEzVariableContext.Value = value; }
        }

        private readonly EZData.Property<bool> _privateShowEffectsProperty = new EZData.Property<bool>();
        public EZData.Property<bool> ShowEffectsProperty { get { return _privateShowEffectsProperty; } }
        public bool ShowEffects {
            get { return ShowEffectsProperty.GetValue(); }
            set { ShowEffectsProperty.SetValue(value); }
        }
    }

    public class VideoDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new VideoDialogContext(Model as VideoDialogModel);
        }
    }
}
