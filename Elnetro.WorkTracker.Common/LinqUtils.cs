/*
 * Orders queryables by a property path given as text, for sort keys chosen at run time. Each
 * public method names a Queryable ordering method. ApplyOrder builds a typed key lambda from the
 * dotted path and calls that generic method through reflection, so a provider sees an ordinary
 * OrderBy or ThenBy call.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Elnetro.WorkTracker.Common
{
    public static class LinqUtils
    {
        public static IOrderedQueryable<T> OrderByDynamic<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder(source, property, "OrderBy");
        }

        public static IOrderedQueryable<T> OrderByDescendingDynamic<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder(source, property, "OrderByDescending");
        }

        /// <summary>
        /// The source must already be an IOrderedQueryable, because that is the type
        /// Queryable.ThenBy takes; otherwise the reflected Invoke fails on the argument.
        /// </summary>
        public static IOrderedQueryable<T> ThenByDynamic<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder(source, property, "ThenBy");
        }

        public static IOrderedQueryable<T> ThenByDescendingDynamic<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder(source, property, "ThenByDescending");
        }

        static IOrderedQueryable<T> ApplyOrder<T>(IQueryable<T> source, string property, string methodName)
        {
            // A path such as "Customer.Name" becomes x => x.Customer.Name, and the key type is
            // taken from the last property. A misspelled name gives a null PropertyInfo, and
            // Expression.Property then throws.
            var props = property.Split('.');
            var type = typeof(T);
            var arg = Expression.Parameter(type, "x");
            Expression expr = arg;
            foreach (var prop in props)
            {
                // use reflection (not ComponentModel) to mirror LINQ
                var pi = type.GetProperty(prop);
                expr = Expression.Property(expr, pi);
                type = pi.PropertyType;
            }
            var delegateType = typeof(Func<,>).MakeGenericType(typeof(T), type);
            var lambda = Expression.Lambda(delegateType, expr, arg);

            // Picks the overload without a comparer, the one with two parameters, from Queryable's
            // generic method definitions with that name.
            var result = typeof(Queryable).GetMethods().Single(
                    method => method.Name == methodName
                            && method.IsGenericMethodDefinition
                            && method.GetGenericArguments().Length == 2
                            && method.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), type)
                    .Invoke(null, new object[] { source, lambda });
            return (IOrderedQueryable<T>)result;
        }
    }
}
