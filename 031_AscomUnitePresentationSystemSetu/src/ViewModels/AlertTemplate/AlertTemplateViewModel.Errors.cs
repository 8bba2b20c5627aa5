/*
 * Reports validation errors through ErrorsChanged, HasErrors and GetErrors, all handed to a
 * DataErrorHolder created on first access. The holder's change callback raises ErrorsChanged for
 * the property that changed, then a change notification for HasErrors.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    public partial class AlertTemplateViewModel
    {
        private IDataErrorHolder dataErrors;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The validation messages per property; a change raises <see cref="ErrorsChanged"/>.
        /// </summary>
        public IDataErrorHolder DataErrors => dataErrors ??= new DataErrorHolder(propertyName =>
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            // HasErrors has no backing field, so this notification is its only way to refresh.
            OnPropertyChanged(nameof(HasErrors));
        });

        public bool HasErrors => DataErrors.HasErrors;

        public IEnumerable GetErrors(string propertyName) => DataErrors.GetErrors(propertyName);
    }
}
