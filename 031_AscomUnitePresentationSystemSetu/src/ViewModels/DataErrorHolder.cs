/*
 * Keeps validation messages per property name and calls the owner's callback with that name
 * whenever the messages change. A list is created only just before its first message is inserted,
 * and removal drops the whole key, so every stored key holds at least one message and HasErrors
 * means at least one message exists.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DataErrorHolder : IDataErrorHolder
    {
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        public DataErrorHolder(Action<string> raiseEventAction)
        {
            this.ErrorsChangedEvent = raiseEventAction;
        }

        private Action<string> ErrorsChangedEvent { get; set; }

        private Dictionary<string, List<string>> Errors => this.errors;

        public bool HasErrors => this.Errors.Any();

        public void AddError(string propertyName, string message)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (!this.Errors.ContainsKey(propertyName))
            {
                this.Errors[propertyName] = new List<string>();
            }

            if (!this.Errors[propertyName].Contains(message))
            {
                // The newest message goes first. A repeated message is ignored and raises no
                // notification.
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
                this.Errors.Remove(propertyName);
                this.RaiseErrorsChanged(propertyName);
            }
        }

        private void RaiseErrorsChanged(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            this.ErrorsChangedEvent.Invoke(propertyName);
        }

        public IReadOnlyCollection<string> GetErrors(string propertyName)
        {
            if (!this.Errors.ContainsKey(propertyName))
            {
                // Unknown properties get a new empty list. Known ones return the stored list
                // itself, which reflects later changes.
                return Array.Empty<string>().ToList();
            }

            return this.Errors[propertyName];
        }
    }
}
