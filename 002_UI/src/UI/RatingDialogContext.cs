/*
 * Bindable context for the rating dialog with no data of its own. Play, Equip and Shop pass on to
 * the wrapped RatingDialogModel.
 */
namespace UI
{
    public class RatingDialogContext : AlertDialogContext
    {
        public RatingDialogModel RatingModel
        {
            get { return Model as RatingDialogModel; }
        }

        public RatingDialogContext(RatingDialogModel model) : base(model)
        {
        }

        public void Play()
        {
            RatingModel.Play();
        }

        public void Equip()
        {
            RatingModel.Equip();
        }

        public void Shop()
        {
            RatingModel.Shop();
        }
    }
}
