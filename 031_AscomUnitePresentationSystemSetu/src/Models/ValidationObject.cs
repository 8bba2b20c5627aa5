using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Base class for all models that need validation.<br/>
    /// Based on <see href="http://www.codeproject.com/Articles/497711/Validation-Using-Data-Annotations-in-Silverlight"/>.
    /// </summary>
    public abstract class ValidationObject : TimestampModel, INotifyDataErrorInfo
    {
        /// <summary>
        /// Dictionary containing the validation errors. The dictionary key is the name of the property with invalid content.
        /// </summary>
        protected readonly Dictionary<string, ObservableCollection<string>> ValidationErrors;

        /// <summary>
        /// Holds a mapped copy of this object so edits can be undone.
        /// </summary>
        private object backup;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationObject"/> class.
        /// </summary>
        protected ValidationObject()
        {
            // Create the dictionary that stores the validation errors
            this.ValidationErrors = new Dictionary<string, ObservableCollection<string>>();
        }

        #region INotifyDataErrorInfo

        /// <inheritdoc cref="INotifyDataErrorInfo.ErrorsChanged"/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <inheritdoc cref="INotifyDataErrorInfo.HasErrors"/>
        public bool HasErrors => this.ValidationErrors.Keys.Any(key => this.ValidationErrors[key].Count > 0); // Return TRUE if at least one validation error exists

        #endregion

        /// <summary>
        /// Gets or sets the backup of the object.
        /// </summary>
        /// <value>Backup of the object.</value>
        /// <remarks>
        /// The AutoMapper attribute <see cref="IgnoreMapAttribute"/> must be added to all instances of <c>ValidationObject</c>. Otherwise the complete
        /// backup hierarchy would be added to this backup.
        /// </remarks>
        [IgnoreMap]
        public object Backup
        {
            get => this.backup;

            set
            {
                this.backup = value;
                this.OnPropertyChanged(() => this.Backup);
            }
        }

        /// <summary>
        /// Creates a new backup of the object in property <see cref="Backup"/>.
        /// AutoMapper is used to create a deep copy of the object.
        /// </summary>
        /// <remarks>
        /// AutoMapper mapping profiles must have been initialized before this method is called:<br/>
        /// <c>Mapper.Initialize(x => x.AddProfile&lt;ApplicationProfile&gt;());</c>
        /// </remarks>
        public void CreateBackup()
        {
            // Needs a public parameterless constructor on the runtime type.
            var backupCopy = Activator.CreateInstance(this.GetType());
            // The field is cleared before mapping so the previous backup is not carried into the
            // new copy. It is assigned afterwards through the property so a change event is
            // raised.
            this.backup = null;

            Mapper.Map(this, backupCopy); // Create a deep copy of the object

            this.Backup = backupCopy;
        }

        /// <summary>
        /// Restores the backup of the object from property <see cref="Backup"/>.
        /// AutoMapper is used to create a deep copy of the object.
        /// </summary>
        public void RestoreBackup()
        {
            // Maps the stored values back onto this instance, so existing references to this
            // object remain valid.
            Mapper.Map(this.backup, this); // Create a deep copy of the backup object
        }

        /// <inheritdoc cref="INotifyDataErrorInfo.GetErrors"/>
        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null both for an empty property name (errors for the whole object) and for
            // properties that have never had an error.
            if (string.IsNullOrEmpty(propertyName) || !this.ValidationErrors.ContainsKey(propertyName))
            {
                return null;
            }

            return this.ValidationErrors[propertyName];
        }

        /// <summary>
        /// Adds an error message for a specific property.<br/>
        /// This method has no effect when the same error message is already stored for this property or if the <paramref name="expression"/> is not a
        /// valid property lambda expression.
        /// </summary>
        /// <typeparam name="T">Class containing the property that is validated.</typeparam>
        /// <param name="expression">Lambda expression of the property that is validated.</param>
        /// <param name="errorMessage">Error message that is stored for the property.</param>
        protected void AddError<T>(Expression<Func<T>> expression, string errorMessage)
        {
            string propertyName = EvaluateExpression(expression);
            if (propertyName == null)
            {
                // Expression did not point to a property
                return;
            }

            // Create an empty list of error messages when none exist already
            if (!this.ValidationErrors.ContainsKey(propertyName))
            {
                this.ValidationErrors.Add(propertyName, new ObservableCollection<string>());
            }

            // Add the error message when it doesn't exist yet
            if (!this.ValidationErrors[propertyName].Contains(errorMessage))
            {
                this.ValidationErrors[propertyName].Add(errorMessage);
                // ErrorsChanged is raised first so bound controls update, then HasErrors so
                // bindings on the flag update.
                this.RaiseErrorsChanged(propertyName);
                this.OnPropertyChanged(() => this.HasErrors);
            }
        }

        /// <summary>
        /// Removes an error message for a specific property.<br/>
        /// This method has no effect when the error message doesn't exist for this property.
        /// </summary>
        /// <typeparam name="T">Class containing the property for which the error message is removed.</typeparam>
        /// <param name="expression">Lambda expression of the property for which the error message is removed.</param>
        /// <param name="errorMessage">Error message that is removed.</param>
        protected void RemoveError<T>(Expression<Func<T>> expression, string errorMessage)
        {
            string propertyName = EvaluateExpression(expression);
            if (propertyName == null)
            {
                // Expression did not point to a property
                return;
            }

            // Create an empty list of error messages when none exist already
            if (!this.ValidationErrors.ContainsKey(propertyName))
            {
                this.ValidationErrors.Add(propertyName, new ObservableCollection<string>());
            }

            // Remove the error message when it exists
            if (this.ValidationErrors.ContainsKey(propertyName) && this.ValidationErrors[propertyName].Contains(errorMessage))
            {
                this.ValidationErrors[propertyName].Remove(errorMessage);
                this.RaiseErrorsChanged(propertyName);
                this.OnPropertyChanged(() => this.HasErrors);
            }
        }

        /// <summary>
        /// Adds or removes an error message for a specific property.
        /// </summary>
        /// <typeparam name="T">Class containing the property that is validated.</typeparam>
        /// <param name="condition">Condition that gets checked.</param>
        /// <param name="property">Lambda expression of the property that is containing the <paramref name="errorMessage"/>.</param>
        /// <param name="errorMessage">Error message that is stored for the property when the <paramref name="condition"/> is TRUE.</param>
        /// <returns>TRUE when the <paramref name="condition"/> is TRUE.</returns>
        protected bool ValidateCondition<T>(Func<bool> condition, Expression<Func<T>> property, string errorMessage)
        {
            // The condition describes the error case: true means the value is invalid.
            if (condition())
            {
                this.AddError(property, errorMessage);
                return true;
            }

            this.RemoveError(property, errorMessage);
            return false;
        }

        /// <summary>
        /// Adds or removes an error message for a specific property when the property is <c>NULL</c> or empty.
        /// </summary>
        /// <typeparam name="T">Class containing the property that is validated.</typeparam>
        /// <param name="newValue">New value assigned to the property.</param>
        /// <param name="property">Lambda expression of the property that is containing the <paramref name="errorMessage"/>.</param>
        /// <param name="errorMessage">Error message that is stored for the property when the <paramref name="newValue"/> is <c>NULL</c> or empty.</param>
        /// <returns>TRUE when the <paramref name="newValue"/> is <c>NULL</c> or empty.</returns>
        protected bool ValidateNotNullOrSpace<T>(string newValue, Expression<Func<T>> property, string errorMessage)
        {
            // Only null and "" fail; a string of spaces passes.
            return this.ValidateCondition(() => string.IsNullOrEmpty(newValue), property, errorMessage);
        }

        /// <summary>
        /// Adds or removes an error message for a specific property when the property has a valid value and exceeds a specified length.
        /// </summary>
        /// <typeparam name="T">Class containing the property that is validated.</typeparam>
        /// <param name="newValue">New value assigned to the property.</param>
        /// <param name="maxLength">Maximum length that is allowed for the property.</param>
        /// <param name="property">Lambda expression of the property that is containing the <paramref name="errorMessage"/>.</param>
        /// <param name="errorMessage">Error message that is stored for the property when the <paramref name="newValue"/> is longer than
        /// <paramref name="maxLength"/>.</param>
        /// <returns>TRUE when the <paramref name="newValue"/> is longer than <paramref name="maxLength"/>.</returns>
        protected bool ValidateMaxLength<T>(string newValue, int maxLength, Expression<Func<T>> property, string errorMessage)
        {
            // Null or empty values pass, so an empty required field is reported only by
            // ValidateNotNullOrSpace.
            return this.ValidateCondition(() => !string.IsNullOrEmpty(newValue) && newValue.Length > maxLength, property, errorMessage);
        }

        /// <summary>
        /// Removes all error messages for a specific property.<br/>
        /// This method has no effect when no error exists for this property.
        /// </summary>
        /// <typeparam name="T">Class containing the property for which the errors are removed.</typeparam>
        /// <param name="expression">Lambda expression of the property for which the errors are removed.</param>
        protected void ClearErrors<T>(Expression<Func<T>> expression)
        {
            string propertyName = EvaluateExpression(expression);
            if (propertyName == null)
            {
                // Expression did not point to a property
                return;
            }

            // Remove all errors if at least one exists
            if (this.ValidationErrors.ContainsKey(propertyName))
            {
                // Events are raised even when the list was already empty.
                this.ValidationErrors[propertyName].Clear();
                this.RaiseErrorsChanged(propertyName);
                this.OnPropertyChanged(() => this.HasErrors);
            }
        }

        /// <summary>
        /// Raises the <see cref="ErrorsChanged"/> event for a specified property causing the UI to update and to show changed errors.<br/>
        /// This is normally not called directly and is called internally by <see cref="AddError{T}"/> and <see cref="RemoveError{T}"/>.
        /// </summary>
        /// <param name="propertyName">Name of the property for which errors are changed.</param>
        protected void RaiseErrorsChanged(string propertyName)
        {
            // Since property is known, only this property has to be updated in the UI
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Retrieves the name of a property from a lambda expression.
        /// </summary>
        /// <typeparam name="T">Class containing the property that is validated.</typeparam>
        /// <param name="expression">Lambda expression of the property that gets validated.</param>
        /// <returns>Name of the property or <c>null</c> when given expression is no valid property.</returns>
        private static string EvaluateExpression<T>(Expression<Func<T>> expression)
        {
            // Only a member access body gives a name, e.g. () => this.Address.City gives "City". A
            // body that boxes a value type is a conversion, not a member access, so it returns
            // null and the caller does nothing.
            if (!(expression.Body is MemberExpression body))
            {
                return null;
            }

            return body.Member.Name;
        }
    }
}
