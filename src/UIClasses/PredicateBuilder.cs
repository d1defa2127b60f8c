using System;
using System.Linq.Expressions;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// Builds the filter predicates of the list context menus step by step: start with <see cref="True{T}"/>,
    /// narrow it with And and widen it with Or.
    /// </summary>
    public static class PredicateBuilder
    {
        /// <summary>
        /// A predicate that every item passes.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return item => true;
        }

        /// <summary>
        /// A predicate that an item passes when it passes either of the two.
        /// </summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Combine(left, right, Expression.OrElse);
        }

        /// <summary>
        /// A predicate that an item passes when it passes both.
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Combine(left, right, Expression.AndAlso);
        }

        /// <summary>
        /// Joins the two bodies over the left predicate's parameter, so the result is one lambda of one parameter.
        /// </summary>
        private static Expression<Func<T, bool>> Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right,
            Func<Expression, Expression, BinaryExpression> join)
        {
            ParameterExpression parameter = left.Parameters[0];
            Expression rightBody = new ParameterReplacer(right.Parameters[0], parameter).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(join(left.Body, rightBody), parameter);
        }

        /// <summary>
        /// Puts one parameter in place of another in an expression.
        /// </summary>
        private sealed class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
