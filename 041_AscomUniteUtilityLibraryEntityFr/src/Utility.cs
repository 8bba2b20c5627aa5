/*
 * Expression-tree helpers that merge two lambdas into one that uses the first lambda's parameters.
 * ParameterRebinder rewrites the second body, swapping each of its parameters for the matching
 * parameter of the first. Compose then joins the two bodies with a given binary operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{
    public class ParameterRebinder : ExpressionVisitor
    {
        private readonly Dictionary<ParameterExpression, ParameterExpression> map;

        public ParameterRebinder(
            Dictionary<ParameterExpression, ParameterExpression> map)
        {
            this.map = map ?? new Dictionary<ParameterExpression, ParameterExpression>();
        }

        public static Expression ReplaceParameters(
            Dictionary<ParameterExpression, ParameterExpression> map,
            Expression exp)
        {
            return new ParameterRebinder(map).Visit(exp);
        }

        /// <summary>
        /// Parameters not found in the map are left unchanged.
        /// </summary>
        protected override Expression VisitParameter(ParameterExpression p)
        {
            if (map.TryGetValue(p, out var newP))
            {
                p = newP;
            }

            return base.VisitParameter(p);
        }
    }

    public static class Utility
    {
        /// <summary>
        /// Parameters are paired by position, so second must have at least as many as first, or the
        /// index lookup throws. For example, x =&gt; x.Age &gt; 18 and y =&gt; y.Active joined by
        /// Expression.And give x =&gt; (x.Age &gt; 18) And x.Active, with y replaced by x.
        /// </summary>
        public static Expression<T> Compose<T>(
            this Expression<T> first,
            Expression<T> second,
            Func<Expression, Expression, Expression> merge)
        {
            var map = first.Parameters
                .Select((f, i) => new { f, s = second.Parameters[i] })
                .ToDictionary(p => p.s, p => p.f);

            var secondBody = ParameterRebinder.ReplaceParameters(map, second.Body);

            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(
            Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            // Expression.And and Expression.Or on bool operands are logical AND and OR that do not
            // short-circuit.
            return first.Compose(second, Expression.And);
        }

        public static Expression<Func<T, bool>> Or<T>(
            Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            return first.Compose(second, Expression.Or);
        }

        /// <summary>
        /// Constant predicates that leave the other operand's result unchanged when used as a seed:
        /// True for And, False for Or.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return f => true;
        }

        public static Expression<Func<T, bool>> False<T>()
        {
            return f => false;
        }
    }
}
