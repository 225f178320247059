/*
 * Flattens a tree into a lazy pre-order sequence, yielding each node before its descendants and
 * recursing through the child lists that the accessor returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnetro.WorkTracker.Common.Helpers
{
    public static class CollectionHelper
    {
        /// <summary>
        /// For root A with children B and C, where B has child D, the result is A, B, D, C. A null
        /// root yields nothing, and a null child list or a null child ends that branch.
        /// </summary>
        public static IEnumerable<THierarchy> FlattenHierarchy<THierarchy>(THierarchy hierarchy, Func<THierarchy, IEnumerable<THierarchy>> accessor)
        {
            if (hierarchy == null)
                yield break;
            yield return hierarchy;

            IEnumerable<THierarchy> childHierarchy = accessor(hierarchy);
            if (childHierarchy != null)
            {
                foreach (
                    THierarchy nestHierarchy in
                        childHierarchy.SelectMany(a => (FlattenHierarchy<THierarchy>(a, accessor))))
                {
                    yield return nestHierarchy;
                }
            }

        }
    }
}
