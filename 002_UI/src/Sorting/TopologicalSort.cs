using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sorting
{
    /// <summary>
    /// Depth-first topological ordering: every item comes after the items it depends on.
    /// </summary>
    public static class TopologicalSort
    {
        /// <summary>
        /// Dependency keys are resolved against source. ToDictionary throws on duplicate keys, and
        /// a key missing from source throws when the returned sequence is enumerated. A null
        /// dependency list passes through as no dependencies.
        /// </summary>
        private static Func<T, IEnumerable<T>> RemapDependencies<T, TKey>(IEnumerable<T> source,
                                                                         Func<T, IEnumerable<TKey>> getDependencies,
                                                                         Func<T, TKey> getKey)
        {
            var map = source.ToDictionary(getKey);

            return item => {
                var dependencies = getDependencies(item);
                if (dependencies == null) return null;
                return dependencies.Select(key => map[key]);
            };
        }

        /// <summary>
        /// Topological sort using the given key and dependencies selectors.
        /// </summary>
        /// <typeparam name="T">The type containing the dependencies.</typeparam>
        /// <typeparam name="TKey">The key type used to identify dependencies.</typeparam>
        /// <param name="source">The source elements to sort.</param>
        /// <param name="getDependencies">A function that returns keys for dependencies of a given element.</param>
        /// <param name="getKey">A function that extracts the key from an element.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        /// <returns>A list of elements sorted topologically.</returns>
        public static IList<T> Sort<T, TKey>(IEnumerable<T> source,
                                            Func<T, IEnumerable<TKey>> getDependencies,
                                            Func<T, TKey> getKey,
                                            bool ignoreCycles = false)
        {
            // Copy the source elements in case it's not topologized.
            var src = source as ICollection<T> ?? source.ToArray();

            // Turn the keys into dependencies so that the rest of the code uses the mechanism by reference.
            var deps = RemapDependencies(src, getDependencies, getKey);

            // No comparer is needed because the remapped dependencies return the same elements
            // held in src, so default equality matches them.
            return Sort<T>(src, deps, null, ignoreCycles);
        }

        /// <summary>
        /// Topological sort using the given dependencies selector and key selector.
        /// </summary>
        /// <typeparam name="T">The type to sort topologically.</typeparam>
        /// <typeparam name="TKey">The key type used to compare dependencies.</typeparam>
        /// <param name="source">The source elements to sort.</param>
        /// <param name="getDependencies">A function that returns dependencies of a given element.</param>
        /// <param name="getKey">A function that extracts the key used to compare dependencies.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        /// <returns>A list of elements sorted topologically.</returns>
        public static IList<T> Sort<T, TKey>(IEnumerable<T> source,
                                            Func<T, IEnumerable<T>> getDependencies,
                                            Func<T, TKey> getKey,
                                            bool ignoreCycles = false)
        {
            // Items with equal keys count as one node; only the first one visited is added to the
            // result.
            return Sort(source, getDependencies, new GenericEqualityComparer<T, TKey>(getKey), ignoreCycles);
        }

        /// <summary>
        /// Topological sort using the given dependencies selector and optional comparer.
        /// </summary>
        /// <typeparam name="T">The type to sort topologically.</typeparam>
        /// <param name="source">The source elements to sort.</param>
        /// <param name="getDependencies">A function that returns dependencies of a given element.</param>
        /// <param name="comparer">An optional comparer to use to compare dependencies.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        /// <returns>A list of elements sorted topologically.</returns>
        public static IList<T> Sort<T>(IEnumerable<T> source,
                                     Func<T, IEnumerable<T>> getDependencies,
                                     IEqualityComparer<T> comparer = null,
                                     bool ignoreCycles = false)
        {
            var sorted = new List<T>();
            var visited = new Dictionary<T, bool>(comparer);

            // Dependencies reached through getDependencies are added even if they are not in
            // source.
            foreach (var item in source)
                Visit(item, getDependencies, sorted, visited, ignoreCycles);

            return sorted;
        }

        /// <summary>
        /// Visit the given item for sorting.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="item">The item to visit.</param>
        /// <param name="getDependencies">The selector used to find items with which the given item has a dependency.</param>
        /// <param name="sorted">The current sorted list of dependencies.</param>
        /// <param name="visited">The current list of visited items.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        public static void Visit<T>(T item, Func<T, IEnumerable<T>> getDependencies, List<T> sorted, Dictionary<T, bool> visited, bool ignoreCycles)
        {
            bool inProcess;
            // A value of true means the item is on the current path, false means it is finished.
            // Meeting a finished item again does nothing; meeting one still on the path is a
            // cycle.
            var alreadyVisited = visited.TryGetValue(item, out inProcess);

            if (alreadyVisited)
            {
                // With ignoreCycles the back edge is skipped, so cycle members end up in visiting
                // order.
                if (inProcess && !ignoreCycles)
                    throw new ArgumentException("Cyclic dependency found.");
            }
            else
            {
                visited[item] = true;

                var dependencies = getDependencies(item);
                if (dependencies != null)
                {
                    foreach (var dependency in dependencies)
                    {
                        Visit(dependency, getDependencies, sorted, visited, ignoreCycles);
                    }
                }

                visited[item] = false;
                sorted.Add(item);
            }
        }

        /// <summary>
        /// Cycle checking is off by default here, unlike Sort.
        /// </summary>
        public static IList<ICollection<T>> Group<T, TKey>(IEnumerable<T> source,
                                                          Func<T, IEnumerable<TKey>> getDependencies,
                                                          Func<T, TKey> getKey,
                                                          bool ignoreCycles = true)
        {
            // Copy the source elements in case it's not topologized.
            var src = source as ICollection<T> ?? source.ToArray();

            // Turn the keys into dependencies so that the rest of the code uses the mechanism by reference.
            var deps = RemapDependencies(src, getDependencies, getKey);

            return Group<T>(src, deps, null, ignoreCycles);
        }

        /// <summary>
        /// Group by topological order using the given key and dependencies selectors.
        /// </summary>
        /// <typeparam name="T">The type containing the dependencies.</typeparam>
        /// <typeparam name="TKey">The key type used to compare dependencies.</typeparam>
        /// <param name="source">The source elements to sort.</param>
        /// <param name="getDependencies">A function that returns dependencies of a given element.</param>
        /// <param name="getKey">A function that extracts the key from an element.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        /// <returns>A sequence of sequences grouped by topological index.</returns>
        public static IList<ICollection<T>> Group<T, TKey>(IEnumerable<T> source,
                                                          Func<T, IEnumerable<T>> getDependencies,
                                                          Func<T, TKey> getKey,
                                                          bool ignoreCycles = true)
        {
            return Group(source, getDependencies, new GenericEqualityComparer<T, TKey>(getKey), ignoreCycles);
        }

        /// <summary>
        /// Group by topological order using the given dependencies selector and optional comparer.
        /// </summary>
        /// <typeparam name="T">The type containing the dependencies.</typeparam>
        /// <param name="source">The source elements to sort.</param>
        /// <param name="getDependencies">A function that returns dependencies of a given element.</param>
        /// <param name="comparer">An optional comparer to use to compare dependencies.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        /// <returns>A sequence of sequences grouped by topological index.</returns>
        public static IList<ICollection<T>> Group<T>(IEnumerable<T> source,
                                                    Func<T, IEnumerable<T>> getDependencies,
                                                    IEqualityComparer<T> comparer = null,
                                                    bool ignoreCycles = true)
        {
            var sorted = new List<ICollection<T>>();
            var visited = new Dictionary<T, int>(comparer);

            foreach (var item in source)
            {
                Visit(item, getDependencies, sorted, visited, ignoreCycles);
            }

            return sorted;
        }

        /// <summary>
        /// Visit the given item for sorting.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="item">The item to visit.</param>
        /// <param name="getDependencies">A function that returns those items with which the given item has a dependency.</param>
        /// <param name="sorted">The current sorted list of dependencies.</param>
        /// <param name="visited">The current visited nodes.</param>
        /// <param name="ignoreCycles">Disable cycle checking.</param>
        public static int Visit<T>(T item, Func<T, IEnumerable<T>> getDependencies, List<ICollection<T>> sorted, Dictionary<T, int> visited, bool ignoreCycles)
        {
            int index;
            // Index -1 marks an item still being visited; a finished item holds its group number.
            var alreadyVisited = visited.TryGetValue(item, out index);

            if (alreadyVisited)
            {
                if (index == -1 && !ignoreCycles)
                {
                    throw new ArgumentException("Cyclic dependency found.");
                }
            }
            else
            {
                //Begin Visit
                visited[item] = index = -1;

                var dependencies = getDependencies(item);
                if (dependencies != null)
                {
                    foreach (var dependency in dependencies)
                    {
                        // Under ignoreCycles a back edge returns -1 and so never raises the group.
                        var dependencyIndex = Visit(dependency, getDependencies, sorted, visited, ignoreCycles);
                        index = Math.Max(index, dependencyIndex);
                    }
                }

                //End visit
                visited[item] = ++index;

                // Groups can be reached out of order, so the list is padded with empty collections
                // up to the index.
                while (sorted.Count <= index)
                {
                    sorted.Add(new Collection<T>());
                }

                sorted[index].Add(item);
            }

            return index;
        }
    }
}
