namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates discovered service relation model.
    /// </summary>
    public class RelationModel : NotificationModel
    {
        #region Main properties
        /// <summary>
        /// Holds field value for <see cref="SmsIpAddress"/> property.
        /// </summary>
        private string smsIpAddress;

        /// <summary>
        /// Holds field value for <see cref="DeviceManagementIpAddressFp"/> property.
        /// </summary>
        private string deviceManagementIpAddressFp;

        /// <summary>
        /// Holds field value for <see cref="DeviceManagementIpAddressPp"/> property.
        /// </summary>
        private string deviceManagementIpAddressPp;

        /// <summary>
        /// Holds field value for <see cref="RemoteIpAddress"/> property.
        /// </summary>
        private string remoteIpAddress;

        /// <summary>
        /// Gets or sets the smsIpAddress.
        /// </summary>
        public string SmsIpAddress
        {
            get => this.smsIpAddress;
            set
            {
                // These setters have no equality check, so every assignment raises
                // PropertyChanged, even when the same address is set again.
                this.smsIpAddress = value;
                this.OnPropertyChanged(() => this.SmsIpAddress);
            }
        }

        /// <summary>
        /// Gets or sets the deviceManagementIpAddressFp.
        /// </summary>
        public string DeviceManagementIpAddressFp
        {
            get => this.deviceManagementIpAddressFp;
            set
            {
                this.deviceManagementIpAddressFp = value;
                this.OnPropertyChanged(() => this.DeviceManagementIpAddressFp);
            }
        }

        /// <summary>
        /// Gets or sets the deviceManagementIpAddressPp.
        /// </summary>
        public string DeviceManagementIpAddressPp
        {
            get => this.deviceManagementIpAddressPp;
            set
            {
                this.deviceManagementIpAddressPp = value;
                this.OnPropertyChanged(() => this.DeviceManagementIpAddressPp);
            }
        }

        /// <summary>
        /// Gets or sets the remoteIpAddress.
        /// </summary>
        public string RemoteIpAddress
        {
            get => this.remoteIpAddress;
            set
            {
                // Assigning the same address again still raises a notification, as with the other
                // addresses here.
                this.remoteIpAddress = value;
                this.OnPropertyChanged(() => this.RemoteIpAddress);
            }
        }
        #endregion
    }
}
