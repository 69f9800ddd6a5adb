/*
 * Compares items by a key taken from each with the given selector, using the key type's default
 * equality, so dictionaries and sets treat items with equal keys as the same item.
 */
using System;
using System.Collections.Generic;

namespace Sorting
{
    public class GenericEqualityComparer<TItem, TKey> : EqualityComparer<TItem>
    {
        private readonly Func<TItem, TKey> getKey;
        private readonly EqualityComparer<TKey> keyComparer;

        public GenericEqualityComparer(Func<TItem, TKey> getKey)
        {
            this.getKey = getKey;
            keyComparer = EqualityComparer<TKey>.Default;
        }

        public override bool Equals(TItem x, TItem y)
        {
            // Nulls are settled here so the key selector only ever runs on non-null items.
            if (x == null && y == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return keyComparer.Equals(getKey(x), getKey(y));
        }

        public override int GetHashCode(TItem obj)
        {
            // Null hashes to 0 without calling the key selector, matching how Equals treats null.
            if (obj == null)
            {
                return 0;
            }
            return keyComparer.GetHashCode(getKey(obj));
        }
    }
}
