/*
 * Bindable wrapper for a device address whose Id, CallId and IsAssigned notify on set. CurrentUser
 * and CurrentUserFullName are read through DeviceAddressModel and raise nothing themselves, so
 * ResfreshCurrentObjects must be called after that model's current user changes.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class DeviceAddressGuiModel : BindableBase
    {
        private int id;
        private string callId;
        private bool isAssigned;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public string CallId
        {
            get => callId;
            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
            }
        }

        public bool IsAssigned
        {
            get => isAssigned;
            set
            {
                isAssigned = value;
                OnPropertyChanged(() => IsAssigned);
            }
        }

        public DeviceAddressModel DeviceAddressModel { get; set; }

        /// <summary>
        /// Missing names become empty strings, so with no current user this gives a single space.
        /// </summary>
        public string CurrentUserFullName => (CurrentUser?.FirstName ?? string.Empty) + " " + (CurrentUser?.LastName ?? string.Empty);

        public UserModel CurrentUser => DeviceAddressModel.CurrentUser;

        public void ResfreshCurrentObjects()
        {
            OnPropertyChanged("CurrentUserFullName");
            OnPropertyChanged("CurrentUser");
        }
    }
}
