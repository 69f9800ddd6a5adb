/*
 * Item filters that decide whether a list shows a given item and that each expose a name string.
 * ItemAllFilter passes every item. ItemSelectableFilter hands each check to one of its filters,
 * chosen by an index that Next cycles. ItemGroupFilter passes an item only when all of its inner
 * filters do.
 */
using System.Collections.Generic;
using System.Linq;

namespace UI
{

public abstract class ItemBaseFilter
{
    private readonly string _name;

    protected ItemBaseFilter(string name)
    {
        _name = name;
    }

    public string Name
    {
        get
        {
            return _name;
        }
    }
}

public class ItemAllFilter : IItemFilter
{
    public ItemAllFilter()
    {
    }

    public string Name
    {
        get
        {
            return "ItemFilterAll";
        }
    }

    public bool Show(Service.Item item)
    {
        return true;
    }
}

public class ItemSelectableFilter : IItemFilter
{
    private readonly List<IItemFilter> _filters;
    private int _index;

    public ItemSelectableFilter(IEnumerable<IItemFilter> filters, int initialIndex = 0)
    {
        _filters = new List<IItemFilter>(filters);
        // Out-of-range starting indexes are pulled into the list's bounds; for example, 5 with
        // three filters gives index 2.
        _index = UnityEngine.Mathf.Clamp(initialIndex, 0, _filters.Count - 1);
    }

    public string Name
    {
        get
        {
            return _filters[_index].Name;
        }
    }

    public bool Show(Service.Item item)
    {
        return _filters[_index].Show(item);
    }

    public void Next()
    {
        // Wraps back to the first filter; for example, index 2 of three filters becomes 0.
        _index = (_index + 1) % _filters.Count;
    }
}

public class ItemGroupFilter : IItemFilter
{
    private readonly List<IItemFilter> _filters;

    public ItemGroupFilter(IEnumerable<IItemFilter> filters)
    {
        _filters = new List<IItemFilter>(filters);
    }

    public ItemGroupFilter(params IItemFilter[] filters) : this((IEnumerable<IItemFilter>)filters)
    {
    }

    public string Name
    {
        get
        {
            return "ItemFilterGroup";
        }
    }

    public bool Show(Service.Item item) {
        // Stops at the first filter that rejects the item. An empty group passes every item.
        return _filters.All(filter => filter.Show(item));
    }
}

}
