/*
 * Named predicate over Service.PlayerProduct, with the same Name and Show shape as IItemFilter.
 */
namespace UI {
    public interface IProductFilter {
        string Name {
            get;
        }

        bool Show(Service.PlayerProduct product);
    }
}
