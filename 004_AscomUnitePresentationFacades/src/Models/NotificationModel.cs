using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Base view model for WPF.
    /// </summary>
    public abstract class NotificationModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Checks for subscribers first so that raising the event with none attached does not
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notifies clients that several property values has changed.
        /// </summary>
        /// <param name="propertyNames">Name of the properties.</param>
        protected void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one event per name, in the order given; an empty array raises nothing.
            foreach (var propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        /// <param name="propertyExpression">Expression used to select the property to notify about.</param>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var propertyName = ExtractPropertyName(propertyExpression);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="storage">The storage.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>True if the value has changed, false if not</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Null is handled apart so that storage.Equals is never called on a null reference.
            var storageIsNull = storage == null;
            var valueIsNull = value == null;

            // Changes only when both values are non-null and unequal, or when exactly one of them
            // is null; null to null or equal values leave storage as it is and return false.
            if ((storage != null && value != null && !storage.Equals(value)) || (storageIsNull != valueIsNull))
            {
                storage = value;
                OnPropertyChanged(propertyName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Extracts the name of the property.
        /// </summary>
        /// <param name="propertyExpresssion">The property expresssion.</param>
        private string ExtractPropertyName<T>(Expression<Func<T>> propertyExpresssion)
        {
            if (propertyExpresssion == null)
            {
                throw new ArgumentNullException("propertyExpresssion");
            }

            // Accepts only a property read such as () => Name; a call, a constant or a converted
            // expression is rejected.
            var memberExpression = propertyExpresssion.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("The expression is not a member access expression.", "propertyExpresssion");
            }

            var propertyInfo = memberExpression.Member as System.Reflection.PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException("The member access expression does not access a property.", "propertyExpresssion");
            }

            // Rejects a property taken from another type, so that no event names a property this
            // object does not have.
            if (!propertyInfo.DeclaringType.IsInstanceOfType(this))
            {
                throw new ArgumentException("The referenced property belongs to a different type.", "propertyExpresssion");
            }

            return memberExpression.Member.Name;
        }
    }
}
