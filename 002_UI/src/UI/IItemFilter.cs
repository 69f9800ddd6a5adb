/*
 * Named predicate: Show returns whether a Service.Item passes this filter.
 */
namespace UI {
    public interface IItemFilter {
        string Name {
            get;
        }

        bool Show(Service.Item item);
    }
}
