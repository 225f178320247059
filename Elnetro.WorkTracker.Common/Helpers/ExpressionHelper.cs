/*
 * Builds substring filters as expression trees that ignore accents, case and punctuation, so one
 * predicate can run in memory or be translated by a query provider. SearchCompare lowercases the
 * chosen string property and the search text, applies the same character replacements to both, and
 * tests Contains. A null or empty search matches every row. An optional existing predicate is
 * joined with AND or OR and shares its parameter. The extension methods wrap this for IQueryable
 * and IEnumerable sources.
 */
using Elnetro.WorkTracker.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Elnetro.WorkTracker.Common.Helpers
{
    public static class ExpressionHelper
    {
        public static Expression<Func<T, bool>> SearchCompare<T>(Expression<Func<T, string>> property, string search, Expression<Func<T, bool>> where = null, bool and = true) where T : class
        {
            // Reuses the existing predicate's parameter so that its body, spliced in further down,
            // stays bound to the same x; with no predicate, a new parameter is created.
            var x = where != null ? where.Parameters.FirstOrDefault() : Expression.Parameter(typeof(T), "tParam");
            // property must be a direct member access such as p => p.Name, because any other
            // lambda body fails this cast. Only the member's name is kept, and it is read again
            // from x.
            var propInfo = ((MemberExpression)property.Body).Member as PropertyInfo;
            Func<Expression, Expression, Expression> containsMethodExp = (e1, e2) => Expression.Call(e1, typeof(string).GetMethod("Contains", new[] { typeof(string) }), e2);
            Func<Expression, Expression, Expression, Expression> replaceMethodExp = (e1, e2, e3) => Expression.Call(e1, typeof(string).GetMethod("Replace", new[] { typeof(string), typeof(string) }), e2, e3);
            Func<Expression, Expression> toLowerMethodExp = (e1) => Expression.Call(e1, typeof(string).GetMethod("ToLower", new Type[0]));

            Expression searchToLower_e2 = Expression.Constant((search ?? "").ToLower());
            // A null member is searched as an empty string.
            Expression member_e1 = Expression.Coalesce(Expression.PropertyOrField(x, propInfo.Name), Expression.Constant(""));

            // Each character of from is replaced by the character at the same index in to. from is
            // longer than to, so 'h', the punctuation and the space are removed. For example,
            // "José Mañana" becomes "gosenanana" (j→g, é→e, m→n, ñ→n, space removed).
            string from = "áäàâéëèêíïìîóöòôúüùûjvzcçmñh_-!¿?¡()[]{}| ";
            string to = "aaaaeeeeiiiioooouuuugbsssnn";
            member_e1 = toLowerMethodExp(member_e1);

            // Each step nests one more Replace call around both sides in the same order, so the
            // member and the search text are normalized in exactly the same way.
            for (var i = 0; i < from.Length; i++)
            {
                var simbol = Expression.Constant(from[i].ToString());
                var change = Expression.Constant(to.Length > i ? to[i].ToString() : "");
                searchToLower_e2 = replaceMethodExp(searchToLower_e2, simbol, change);
                member_e1 = replaceMethodExp(member_e1, simbol, change);
            }

            // Applied after the loop, so a doubled l becomes y; "calle" and "caye" both end up as
            // "caye" and match each other.
            member_e1 = replaceMethodExp(member_e1, Expression.Constant("ll"), Expression.Constant("y"));
            searchToLower_e2 = replaceMethodExp(searchToLower_e2, Expression.Constant("ll"), Expression.Constant("y"));

            Expression result = containsMethodExp(member_e1, searchToLower_e2);

            // The empty-search test compares two constants, so a blank search is true for every
            // row whatever the member holds. Expression.Or on bool operands is a logical OR that
            // evaluates both sides.
            result = Expression.Or(Expression.Equal(Expression.Constant(search ?? ""), Expression.Constant("")), result);

            if (where != null)
            {
                if (and)
                {
                    // The existing predicate's body already uses parameter x, so it can be
                    // combined as it is without rewriting.
                    result = Expression.And(result, where.Body);
                }
                else
                {
                    result = Expression.Or(result, where.Body);
                }
            }

            return Expression.Lambda<Func<T, bool>>(result, x);
        }

        public static IQueryable<T> SearchCompare<T>(this IQueryable<T> source, Expression<Func<T, string>> property, string search) where T : class
        {
            return source.Where(SearchCompare(property, search: search));
        }

        public static IEnumerable<T> SearchCompare<T>(this IEnumerable<T> source, Expression<Func<T, string>> property, string search) where T : class
        {
            // AsQueryable runs the same tree through LINQ to Objects, so in-memory filtering
            // matches by the same rules as a provider query.
            return source.AsQueryable().Where(SearchCompare(property, search: search));
        }

        public static IQueryable<T> SearchCompareOr<T>(this IQueryable<T> source, Expression<Func<T, string>> property, string compare, Expression<Func<T, bool>> where) where T : class
        {
            return source.Where(SearchCompare(property, search: compare, where: where, and: false));
        }

        public static IQueryable<T> SearchCompareAnd<T>(this IQueryable<T> source, Expression<Func<T, string>> property, string compare, Expression<Func<T, bool>> where) where T : class
        {
            return source.Where(SearchCompare(property, search: compare, where: where, and: true));
        }

        public static IEnumerable<T> SearchCompareOr<T>(this IEnumerable<T> source, Expression<Func<T, string>> property, string compare, Expression<Func<T, bool>> where) where T : class
        {
            return source.AsQueryable().SearchCompareOr(property, compare, where);
        }

        public static IEnumerable<T> SearchCompareAnd<T>(this IEnumerable<T> source, Expression<Func<T, string>> property, string compare, Expression<Func<T, bool>> where) where T : class
        {
            return source.AsQueryable().SearchCompareAnd(property, compare, where);
        }
    }
}
