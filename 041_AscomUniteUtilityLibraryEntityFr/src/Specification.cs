/*
 * Holds a boolean predicate over T in two forms: an expression tree that LINQ providers can
 * translate, and a compiled delegate for in-memory checks. The & and | operators combine two
 * specifications into a new one. Its expression is merged through Utility.And or Utility.Or, and
 * its delegate calls both parts.
 */
using System;
using System.Linq.Expressions;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{
    public class Specification<T>
    {
        private Func<T, bool> evalFunc;

        private Expression<Func<T, bool>> evalPredicate;

        public Specification(Expression<Func<T, bool>> predicate)
        {
            this.evalPredicate = predicate;
            this.evalFunc = this.evalPredicate.Compile();
        }

        /// <summary>
        /// Used only by the nested combining classes, which set both fields themselves.
        /// </summary>
        private Specification()
        {
        }

        public virtual Expression<Func<T, bool>> EvalPredicate => this.evalPredicate;

        public virtual Func<T, bool> EvalFunc => this.evalFunc;

        public static Specification<T> operator &(
            Specification<T> left,
            Specification<T> right)
        {
            return new AndSpecification(left, right);
        }

        public static Specification<T> operator |(
            Specification<T> left,
            Specification<T> right)
        {
            return new OrSpecification(left, right);
        }

        /// <summary>
        /// Compiles the stored expression on each call and runs it on the entity.
        /// </summary>
        public virtual bool Matches(T entity)
        {
            return evalPredicate.Compile().Invoke(entity);
        }

        private class AndSpecification : Specification<T>
        {
            public AndSpecification(
                Specification<T> left,
                Specification<T> right)
            {
                var leftFunc = left.EvalPredicate.Compile();
                var rightFunc = right.EvalPredicate.Compile();
                // Both sides are always evaluated, because & on bools does not short-circuit. The
                // merged expression, built with Expression.And, behaves the same way.
                this.evalFunc = entity => leftFunc(entity) & rightFunc(entity);
                this.evalPredicate = Utility.And<T>(left.EvalPredicate, right.EvalPredicate);
            }

            public override bool Matches(T entity)
            {
                return this.EvalPredicate.Compile().Invoke(entity);
            }
        }

        private class OrSpecification : Specification<T>
        {
            public OrSpecification(Specification<T> left, Specification<T> right)
            {
                var leftFunc = left.EvalPredicate.Compile();
                var rightFunc = right.EvalPredicate.Compile();
                // | also runs both sides, so an entity that matches left still has right
                // evaluated.
                this.evalFunc = entity => leftFunc(entity) | rightFunc(entity);
                this.evalPredicate = Utility.Or<T>(left.EvalPredicate, right.EvalPredicate);
            }

            public override bool Matches(T entity)
            {
                return this.EvalPredicate.Compile().Invoke(entity);
            }
        }
    }
}
