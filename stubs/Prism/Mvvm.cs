// Stand-in for Prism 6 (Prism.Mvvm): BindableBase and PropertySupport as this code base calls them.
namespace Prism.Mvvm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class for models and view models that raise <see cref="PropertyChanged"/>.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the old one.
        /// </summary>
        /// <returns>True when the value changed.</returns>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> propertyExpression)
            => this.SetProperty(ref storage, value, PropertySupport.ExtractPropertyName(propertyExpression));

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
            => this.OnPropertyChanged(PropertySupport.ExtractPropertyName(propertyExpression));
    }

    /// <summary>
    /// Reads property names from lambda expressions such as <c>() => this.Name</c>.
    /// </summary>
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }

            var property = (propertyExpression.Body as MemberExpression)?.Member as PropertyInfo;
            if (property == null)
            {
                throw new ArgumentException("The expression does not access a property.", nameof(propertyExpression));
            }

            return property.Name;
        }

        /// <summary>
        /// Tells whether a property name (e.g. from PropertyChangedEventArgs) names the property of the expression.
        /// </summary>
        public static bool PropertyNamesAreEqual<T>(string propertyName, Expression<Func<T>> propertyExpression)
            => propertyName == ExtractPropertyName(propertyExpression);
    }
}
