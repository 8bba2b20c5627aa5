/*
 * Gives derived models per-property validation errors for INotifyDataErrorInfo and a way to
 * snapshot and restore their state. Validators call ValidateCondition or its helpers, which add or
 * remove one message in the list keyed by property name; each change raises ErrorsChanged for that
 * property and a HasErrors notification. CreateBackup copies the object with AutoMapper into a
 * fresh instance of its runtime type, and RestoreBackup maps that copy back, so CreateBackup must
 * run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Models
{
	public abstract class ValidationObject : TimestampModel, INotifyDataErrorInfo
	{
		#region fields

		protected readonly Dictionary<string, ObservableCollection<string>> ValidationErrors;
		object backup;

		#endregion

		#region constructors

		protected ValidationObject()
		{
			ValidationErrors = new Dictionary<string, ObservableCollection<string>>();
		}

		#endregion

		#region INotifyDataErrorInfo members

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		#endregion

		#region INotifyDataErrorInfo implementation

		public bool HasErrors
		{
			// Registered properties with empty lists do not count; only a non-empty list makes
			// this true.
			get { return ValidationErrors.Keys.Any(key => ValidationErrors[key].Count > 0); }
		}

		#endregion

		/// <summary>
		/// IgnoreMap keeps AutoMapper from copying the backup itself, so a snapshot never holds an
		/// earlier snapshot.
		/// </summary>
		[IgnoreMap]
		public object Backup
		{
			get { return backup; }
			set
			{
				backup = value;
				OnPropertyChanged(() => Backup);
			}
		}

		public void CreateBackup()
		{
			// Needs a public parameterless constructor on the runtime type; Activator throws
			// otherwise.
			object createdBackup = Activator.CreateInstance(GetType());
			// Ensure that there is no initial recursion
			backup = null;
			Mapper.Map(this, createdBackup);
			Backup = createdBackup;
		}

		public void RestoreBackup()
		{
			// This method does not touch the error lists itself; it only raises a HasErrors
			// notification after the values are copied back.
			Mapper.Map(backup, this);
			OnPropertyChanged("HasErrors");
		}

		#region methods

		public IEnumerable GetErrors(string propertyName)
		{
			// An empty name or a property never registered yields null; a registered one yields
			// its live list, which may be empty.
			if (string.IsNullOrEmpty(propertyName) || !ValidationErrors.ContainsKey(propertyName))
				return null;
			return ValidationErrors[propertyName];
		}

		protected void AddError<T>(Expression<Func<T>> expression, string errorMessage)
		{
			AddError(EvaluateExpression(expression), errorMessage);
		}

		protected void AddError(string propertyName, string errorMessage)
		{
			if (propertyName == null)
				return;
			if (!ValidationErrors.ContainsKey(propertyName))
				ValidationErrors.Add(propertyName, new ObservableCollection<string>());
			// A message already present is skipped, so repeating a failed check raises no further
			// events.
			if (!ValidationErrors[propertyName].Contains(errorMessage))
			{
				ValidationErrors[propertyName].Add(errorMessage);
				RaiseErrorsChanged(propertyName);
				OnPropertyChanged(() => HasErrors);
			}
		}

		protected void RemoveError<T>(Expression<Func<T>> expression, string errorMessage)
		{
			RemoveError(EvaluateExpression(expression), errorMessage);
		}

		protected void RemoveError(string propertyName, string errorMessage)
		{
			if (propertyName == null)
				return;
			// Registers an empty list even when nothing is removed, so GetErrors then returns an
			// empty list rather than null; events fire only when a message is actually removed.
			if (!ValidationErrors.ContainsKey(propertyName))
				ValidationErrors.Add(propertyName, new ObservableCollection<string>());
			if (ValidationErrors.ContainsKey(propertyName) && ValidationErrors[propertyName].Contains(errorMessage))
			{
				ValidationErrors[propertyName].Remove(errorMessage);
				RaiseErrorsChanged(propertyName);
				OnPropertyChanged(() => HasErrors);
			}
		}

		protected bool ValidateCondition<T>(Func<bool> condition, Expression<Func<T>> property, string errorMessage)
		{
			// A true condition means the check failed: the message is added and true is returned;
			// false removes the message and returns false.
			if (condition.Invoke())
			{
				AddError(property, errorMessage);
				return true;
			}
			else
			{
				RemoveError(property, errorMessage);
				return false;
			}
		}

		protected bool ValidateNotNullOrSpace<T>(string newValue, Expression<Func<T>> property, string errorMessage)
		{
			// Only null or empty fails; a string of spaces passes.
			return ValidateCondition(() => string.IsNullOrEmpty(newValue), property, errorMessage);
		}

		protected bool ValidateMaxLength<T>(string newValue, int maxLength, Expression<Func<T>> property,
			string errorMessage)
		{
			// With maxLength 5, "abcdef" (length 6) adds the error and "abcde" removes it; null or
			// empty never fails this check.
			return ValidateCondition(() => !string.IsNullOrEmpty(newValue) && newValue.Length > maxLength, property,
				errorMessage);
		}

		protected void ClearErrors<T>(Expression<Func<T>> expression)
		{
			ClearErrors(EvaluateExpression(expression));
		}

		protected void ClearErrors(string propertyName)
		{
			if (propertyName == null)
				return;
			if (ValidationErrors.ContainsKey(propertyName))
			{
				ValidationErrors[propertyName].Clear();
				RaiseErrorsChanged(propertyName);
				OnPropertyChanged(() => HasErrors);
			}
		}

		/// <summary>
		/// Registers the property with an empty error list, so GetErrors returns a list for it.
		/// </summary>
		protected void AddValidationEntry<T>(Expression<Func<T>> expression)
		{
			var propertyName = EvaluateExpression(expression);
			if (propertyName != null && !ValidationErrors.ContainsKey(propertyName))
				ValidationErrors.Add(propertyName, new ObservableCollection<string>());
		}

		protected void RaiseErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}

		static string EvaluateExpression<T>(Expression<Func<T>> expression)
		{
			// Returns only the last member name, so () => User.Name gives "Name"; a body that is
			// not a member access gives null, which the string overloads ignore.
			return (expression.Body as MemberExpression)?.Member.Name;
		}

		#endregion
	}
}
