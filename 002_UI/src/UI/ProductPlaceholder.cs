/*
 * Empty bindable context; the model adds one instance for each blank cell in the product grid.
 */
using EZData;

namespace UI
{
    public class ProductPlaceholder : Context
    {
    }

}
