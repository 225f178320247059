using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnetro.WorkTracker.Common.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// A null sequence counts as empty.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// False for a null sequence; a string is a sequence of characters.
        /// </summary>
        public static bool IsNotEmpty<T>(this IEnumerable<T> source)
        {
            return !source.IsNullOrEmpty();
        }

        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        public static List<TResult> ToList<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return source.Select(selector).ToList();
        }

        public static bool IsNotNull<T>(this T value) where T : class
        {
            return value != null;
        }
    }
}
