namespace Ascom.Unite.Assign.Models
{
    using Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// Model for an assigned device
    /// </summary>
    public class UserOwnedDevice : BindableBase
    {
        /// <summary>
        /// Backing field for User; UserName reads it directly.
        /// </summary>
        private UserModel _user;
        /// <summary>
        /// Initializes a new instance of the <see cref="UserOwnedDevice" /> class.
        /// </summary>
        /// <param name="device">The device model.</param>
        /// <param name="user">The user model.</param>
        public UserOwnedDevice(DeviceAddressModel device, UserModel user = null)
        {
            this.Device = device;
            // The owner is optional; null means the device has no owner, and then UserName is
            // empty and ToString shows "-".
            this._user = user;
        }

        /// <summary>
        /// Gets the device associated to the user.
        /// </summary>
        public DeviceAddressModel Device { get; }

        /// <summary>
        /// Gets or sets the user who owns the device.
        /// </summary>
        public UserModel User
        {
            get { return this._user; }
            set
            {
                // UserName is derived from User, so bindings on it are told to refresh whenever
                // User is set.
                this.SetProperty(ref _user, value);
                this.OnPropertyChanged(nameof(this.UserName));
            }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        public string UserName
        {
            get
            {
                if (this._user == null)
                {
                    // An empty string rather than null, so a bound text shows blank for a device
                    // with no owner.
                    return "";
                }
                // First and last name joined by one space, for example "Ann" and "Lee" give "Ann
                // Lee"; a null part becomes empty.
                return this._user.FirstName + " " + this._user.LastName;
            }
        }

        /// <inheritdoc/>
        public override string ToString() => this.Device.CallId + " " + (this.User != null ? this.User.FirstName + " " + this.User.LastName : "-");
    }
}
