/*
 * Base for models that report validation errors to bound views through INotifyDataErrorInfo.
 * Errors are kept per property name in ValidationErrors, with each name taken from a lambda such
 * as () => Name. Subclasses normally call ValidateCondition, which adds or removes one message
 * depending on a test. Every actual change to a property's list raises ErrorsChanged for that
 * property and a HasErrors change notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models
{
    public abstract class ValidationObject : TimestampModel, INotifyDataErrorInfo
    {
        /// <summary>
        /// Keys are property names. A key may hold an empty collection, which HasErrors treats as
        /// having no errors.
        /// </summary>
        protected readonly Dictionary<string, ObservableCollection<string>> ValidationErrors;

        protected ValidationObject()
        {
            ValidationErrors = new Dictionary<string, ObservableCollection<string>>();
        }

        #region Implementation of INotifyDataErrorInfo

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        public bool HasErrors => ValidationErrors.Keys.Any(key => ValidationErrors[key].Count > 0);

        /// <summary>
        /// Returns null for a null or empty name, or for a property that never got an entry.
        /// Otherwise it returns the live collection, so later additions show up in it.
        /// </summary>
        public IEnumerable GetErrors(string? propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || !ValidationErrors.ContainsKey(propertyName))
            {
                return null;
            }

            return ValidationErrors[propertyName];
        }

        #endregion

        /// <summary>
        /// A body that is not a member access, such as a method call, yields no name, and the call
        /// then does nothing. An error already listed is not added again and raises no events.
        /// </summary>
        protected void AddError<T>(Expression<Func<T>> expression, string error)
        {
            var property = EvaluateExpression(expression);
            if (property == null)
            {
                return;
            }

            if (!ValidationErrors.ContainsKey(property))
            {
                ValidationErrors.Add(property, new ObservableCollection<string>());
            }

            if (!ValidationErrors[property].Contains(error))
            {
                ValidationErrors[property].Add(error);
                RaiseErrorsChanged(property);
                OnPropertyChanged(() => HasErrors);
            }
        }

        protected void RemoveError<T>(Expression<Func<T>> expression, string error)
        {
            var property = EvaluateExpression(expression);
            if (property == null)
            {
                return;
            }

            // Creates an empty entry even when there is nothing to remove, so the key exists
            // afterwards but holds no errors.
            if (!ValidationErrors.ContainsKey(property))
            {
                ValidationErrors.Add(property, new ObservableCollection<string>());
            }

            if (ValidationErrors.ContainsKey(property) && ValidationErrors[property].Contains(error))
            {
                ValidationErrors[property].Remove(error);
                RaiseErrorsChanged(property);
                OnPropertyChanged(() => HasErrors);
            }
        }

        /// <summary>
        /// A true condition means the error applies: the message is added and true is returned.
        /// Otherwise the same message is removed and false is returned. Other messages on the
        /// property are left untouched.
        /// </summary>
        protected bool ValidateCondition<T>(Func<bool> condition, Expression<Func<T>> property, string error)
        {
            if (condition.Invoke())
            {
                AddError(property, error);
                return true;
            }

            RemoveError(property, error);
            return false;
        }

        /// <summary>
        /// Empties the list but keeps the key, and raises both notifications even if the list was
        /// already empty.
        /// </summary>
        protected void ClearErrors<T>(Expression<Func<T>> expression)
        {
            string? property = EvaluateExpression(expression);
            if (property == null || !ValidationErrors.ContainsKey(property))
            {
                return;
            }

            ValidationErrors[property].Clear();
            RaiseErrorsChanged(property);
            OnPropertyChanged(() => HasErrors);
        }

        protected void RaiseErrorsChanged(string? propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only the member's own name is used, so () =&gt; a.b.Name and () =&gt; Name both map to
        /// Name.
        /// </summary>
        private static string? EvaluateExpression<T>(Expression<Func<T>> expression)
        {
            if (expression.Body is not MemberExpression memberExpression)
            {
                return null;
            }
            return memberExpression.Member.Name;
        }
    }
}
