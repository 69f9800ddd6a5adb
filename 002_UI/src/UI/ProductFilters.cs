/*
 * Product filters, each with a localization-key name and a Show test on a player product. Category
 * filters match one product category. The selectable filter delegates to one member chosen by an
 * index. The group filter requires every member to pass. ProductSelectCategoryFilter fixes the
 * selectable order as gacha, currency, items, packages, and the dialog's tab indices depend on
 * that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PlayerProduct = Service.PlayerProduct;

namespace UI
{
    public abstract class ProductBaseFilter
    {
        private readonly string _name;

        protected ProductBaseFilter(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    public class ProductAllFilter : IProductFilter
    {
        public string Name
        {
            get { return "ProductFilterAll"; }
        }

        public bool Show(PlayerProduct product)
        {
            return true;
        }
    }

    public class ProductSelectableFilter : IProductFilter
    {
        private readonly List<IProductFilter> _filters;

        private int _index;

        public ProductSelectableFilter(IEnumerable<IProductFilter> filters, int initialIndex = 0)
        {
            _filters = new List<IProductFilter>(filters);
            // A starting index out of range is clamped, for example 7 with four filters becomes 3.
            _index = Mathf.Clamp(initialIndex, 0, _filters.Count - 1);
        }

        public string Name
        {
            get { return _filters[_index].Name; }
        }

        public bool Show(PlayerProduct product)
        {
            return _filters[_index].Show(product);
        }

        public void Next()
        {
            // Wraps around after the last filter: 3 goes to 0 with four filters.
            _index = (_index + 1) % _filters.Count;
        }

        public int Index
        {
            get { return _index; }
            // Out-of-range values are clamped rather than wrapped, unlike Next: 5 becomes 3 and -2
            // becomes 0.
            set { _index = Mathf.Clamp(value, 0, _filters.Count - 1); }
        }
    }

    public class ProductGroupFilter : IProductFilter
    {
        private readonly List<IProductFilter> _filters;

        public ProductGroupFilter(IEnumerable<IProductFilter> filters)
        {
            _filters = new List<IProductFilter>(filters);
        }

        public string Name
        {
            get { return "ProductFilterGroup"; }
        }

        public bool Show(PlayerProduct product)
        {
            // An empty group passes every product, since All is true for an empty list.
            return _filters.All(filter => filter.Show(product));
        }
    }

    public class ProductCategoryFilter : ProductBaseFilter, IProductFilter
    {
        private readonly Proto.Product.Category _category;

        public ProductCategoryFilter(string name, Proto.Product.Category category) : base(name)
        {
            _category = category;
        }

        public bool Show(PlayerProduct item)
        {
            return item.Category == _category;
        }

        /// <summary>
        /// The explicit interface member exposes the base class name through IProductFilter.
        /// </summary>
        string IProductFilter.Name
        {
            get { return Name; }
        }
    }

    public class ProductGachaFilter : ProductCategoryFilter
    {
        public ProductGachaFilter() : base("ProductFilterGacha", Proto.Product.Category.GACHA)
        {
        }
    }

    public class ProductCurrencyFilter : ProductCategoryFilter
    {
        public ProductCurrencyFilter() : base("ProductFilterCurrency", Proto.Product.Category.CURRENCY)
        {
        }
    }

    public class ProductItemsFilter : ProductCategoryFilter
    {
        public ProductItemsFilter() : base("ProductFilterItems", Proto.Product.Category.ITEMS)
        {
        }
    }

    public class ProductPackagesFilter : ProductCategoryFilter
    {
        public ProductPackagesFilter() : base("ProductFilterPackages", Proto.Product.Category.PACKAGE)
        {
        }
    }

    public class ProductSelectCategoryFilter : ProductSelectableFilter
    {
        /// <summary>
        /// This order defines the indices 0 to 3 that ProductDialogModel uses for its tabs.
        /// </summary>
        public ProductSelectCategoryFilter(int initialIndex = 0)
            : base(new IProductFilter[] { new ProductGachaFilter(), new ProductCurrencyFilter(), new ProductItemsFilter(), new ProductPackagesFilter() }, initialIndex)
        {
        }
    }
}
