/*
 * Keeps validation error messages for each property and reports every change through a callback
 * supplied by the owner. Messages are grouped under the property name, with the newest first.
 * Adding a message that is already listed does nothing and raises no callback. Removing a property
 * that has no errors also does nothing and raises no callback.
 */
namespace Ascom.Unite.EventView.Presentation.Module.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.Presentation;

    public class DataErrorHolder : IDataErrorHolder
    {
        #region Private fields

        /// <summary>
        /// Each key is a property name. A key is only created by AddError, which always inserts a
        /// message into it, so every list held here has at least one entry.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        #endregion

        #region Constructors

        public DataErrorHolder(Action<string> raiseEventAction)
        {
            this.ErrorsChangedEvent = raiseEventAction;
        }

        private Action<string> ErrorsChangedEvent { get; set; }

        private Dictionary<string, List<string>> Errors => this.errors;
        #endregion

        #region Public properties

        /// <summary>
        /// True while any property key exists, which means at least one message is stored.
        /// </summary>
        public bool HasErrors => this.Errors.Any();

        #endregion

        #region Public methods

        public void AddError(string propertyName, string message)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                // Whitespace-only names are rejected here too, with the same exception type as
                // null.
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (this.Errors.ContainsKey(propertyName) == false)
            {
                this.Errors[propertyName] = new List<string>();
            }

            if (!this.Errors[propertyName].Contains(message))
            {
                // Inserting at index 0 puts the newest message first: adding "A" and then "B"
                // gives ["B", "A"].
                this.Errors[propertyName].Insert(0, message);
                this.RaiseErrorsChanged(propertyName);
            }
        }

        public void RemoveError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (this.Errors.ContainsKey(propertyName))
            {
                // Drops every message for the property at once; single messages cannot be removed.
                this.Errors.Remove(propertyName);
                this.RaiseErrorsChanged(propertyName);
            }
        }

        public IReadOnlyCollection<string> GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || this.Errors.ContainsKey(propertyName) == false)
            {
                // Null or empty names and unknown properties get a new empty list instead of null.
                // A whitespace name is not rejected here; it simply finds no entry.
                return Array.Empty<string>().ToList();
            }
            else
            {
                // Returns the stored list itself, so messages added later through AddError show up
                // in what the caller holds.
                return this.Errors[propertyName];
            }
        }

        #endregion

        #region Private methods

        private void RaiseErrorsChanged(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // The callback runs synchronously, before AddError or RemoveError returns.
            this.ErrorsChangedEvent.Invoke(propertyName);
        }


        #endregion
    }
}
