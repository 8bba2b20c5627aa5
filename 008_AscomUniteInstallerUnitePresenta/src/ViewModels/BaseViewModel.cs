/*
 * Implements INotifyPropertyChanged for view models and lets subclasses raise a change either by
 * name or by a lambda such as () => Header, whose property name is read from the expression tree.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public abstract class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			var propertyName = ExtractPropertyName(propertyExpression);
			RaisePropertyChanged(propertyName);
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Accepts only a lambda whose body directly accesses an instance property. A field, a
		/// method call or a static property throws ArgumentException, and a null expression throws
		/// ArgumentNullException.
		/// </summary>
		private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
		{
			if (propertyExpression == null)
			{
				throw new ArgumentNullException(nameof(propertyExpression));
			}

			var memberExpression = propertyExpression.Body as MemberExpression;
			if (memberExpression == null)
			{
				throw new ArgumentException(nameof(propertyExpression));
			}

			var property = memberExpression.Member as System.Reflection.PropertyInfo;
			if (property == null)
			{
				throw new ArgumentException(nameof(propertyExpression));
			}

			var getMethod = property.GetGetMethod(true);
			if (getMethod.IsStatic)
			{
				throw new ArgumentException(nameof(propertyExpression));
			}

			return memberExpression.Member.Name;
		}
	}
}
