/*
 * Wraps a device-with-user record for editing, holding the user and the currently chosen device
 * and badge. The chosen values are compared with the wrapped record to report changes. A selection
 * carrying an id of -1 is stored and announced first, then cleared through a queued call.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.Assign.Models
{
    public class UserDeviceBadgeModel : BindableBase
    {
        private UserOwnedDevice selectedDevice;
        private UserOwnedBadge selectedBadge;
        private UserModel user;

        public UserDeviceBadgeModel(DeviceWithUserModel model)
        {
            this.OriginalModel = model;
            this.User = model.User;
        }

        public UserOwnedDevice SelectedDevice
        {
            get => this.selectedDevice;
            set
            {
                this.SetProperty(ref this.selectedDevice, value);
                // A device with id -1 is stored and notified first, then a reset to null is passed
                // to Dispatcher.BeginInvoke instead of being assigned inside this setter.
                if (value?.Device?.Id == -1)
                {
                    Dispatcher.BeginInvoke(() => this.SelectedDevice = null);
                }
            }
        }

        public UserOwnedBadge SelectedBadge
        {
            get => this.selectedBadge;
            set
            {
                this.SetProperty(ref this.selectedBadge, value);
                if (value?.Badge?.Id == -1)
                {
                    Dispatcher.BeginInvoke(() => this.SelectedBadge = null);
                }
            }
        }
        
        public UserModel User
        {
            get => this.user;
            set => this.SetProperty(ref this.user, value);
        }

        public DeviceWithUserModel OriginalModel { get; }

        /// <summary>
        /// True only when both the user's main device address and a selection exist and their ids
        /// are equal.
        /// </summary>
        public bool IsPersonalDevice => this.User.MainDeviceAddress != null &&
                                        this.SelectedDevice != null &&
                                        this.User.MainDeviceAddress.Id == this.SelectedDevice.Device.Id;

        public bool IsPersonalBadge => this.SelectedBadge != null && this.SelectedBadge.Badge.Organization == null;

        /// <summary>
        /// Uses reference comparison, so a different instance with equal data counts as changed,
        /// while no selection against a null original counts as unchanged.
        /// </summary>
        public bool IsDeviceChanged => !ReferenceEquals(this.SelectedDevice?.Device, this.OriginalModel.Device);

        public bool IsBadgeChanged => !ReferenceEquals(this.SelectedBadge?.Badge, this.OriginalModel.Badge);

        /// <summary>
        /// A missing call id or badge id prints as "--".
        /// </summary>
        public override string ToString() =>
            $"{this.User.FirstName} {this.User.LastName} {this.SelectedDevice?.User?.CallId ?? "--"} {this.SelectedBadge?.Badge?.BadgeId ?? "--"}";
    }
}
