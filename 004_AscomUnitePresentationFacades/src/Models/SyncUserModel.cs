/*
 * Holds a sync user and that user's devices for binding. Scalar setters store their value and
 * notify, while the devices sit in one ObservableCollection that assignment refills. The Device*
 * properties read a single chosen device, which GetSyncDevice picks and caches in a field on first
 * use, and RaiseDevicePropertiesChanged tells views to re-read two of them. AdditionalDevicesCount
 * counts the devices beyond the first.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using UtilityLibrary.Extensions;

    public class SyncUserModel : TimestampModel {

        #region Fields

        /// <summary>
        /// Cache for the device chosen by GetSyncDevice. Once set it is returned as it is, and
        /// nothing in this class clears it.
        /// </summary>
        private SyncDeviceModel syncDevice;

        private readonly ObservableCollection<SyncDeviceModel> syncDevices = new ObservableCollection<SyncDeviceModel>();

        private int id;
        private int moduleUserId;
        private string firstName;
        private string lastName;
        private string callId;
        private string userName;
        private string numericalUserId;
        private string mainDeviceCallId;
        /// <summary>
        /// Stored by reference as given; it is null until assigned.
        /// </summary>
        private IEnumerable<string> sharedServices;
        private int moduleId;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public int ModuleUserId {
            get => this.moduleUserId;

            set {
                this.moduleUserId = value;
                this.OnPropertyChanged(() => this.ModuleUserId);
            }
        }

        public string FirstName {
            get => this.firstName;

            set {
                this.firstName = value;
                this.OnPropertyChanged(() => this.FirstName);
            }
        }

        public string LastName {
            get => this.lastName;

            set {
                this.lastName = value;
                this.OnPropertyChanged(() => this.LastName);
            }
        }

        public string CallId {
            get => this.callId;

            set {
                this.callId = value;
                this.OnPropertyChanged(() => this.CallId);
            }
        }

        public string UserName {
            get => this.userName;

            set {
                this.userName = value;
                this.OnPropertyChanged(() => this.UserName);
            }
        }

        public string NumericalUserId {
            get => this.numericalUserId;

            set {
                this.numericalUserId = value;
                this.OnPropertyChanged(() => this.NumericalUserId);
            }
        }

        public int ModuleId {
            get => this.moduleId;

            set {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        public string MainDeviceCallId {
            get => this.mainDeviceCallId;

            set {
                this.mainDeviceCallId = value;
                this.OnPropertyChanged(() => this.MainDeviceCallId);
            }
        }

        public IEnumerable<string> SharedServices {
            get => this.sharedServices;

            set {
                this.sharedServices = value;
                this.OnPropertyChanged(() => this.SharedServices);
            }
        }

        /// <summary>
        /// Each Device* property goes through GetSyncDevice, so an empty device list never makes it
        /// throw. With no devices it returns the defaults of a new SyncDeviceModel: null strings
        /// and 0.
        /// </summary>
        public string DeviceSubAddress => this.GetSyncDevice().SubAddress;

        public string DeviceCategoryName => this.GetSyncDevice().CategoryName;

        public int DeviceModuleCategoryId => this.GetSyncDevice().ModuleCategoryId;

        /// <summary>
        /// When there are at least two devices this is the count minus one, as invariant-culture
        /// text. For example, three devices give "2", while one device or none give an empty
        /// string.
        /// </summary>
        public string AdditionalDevicesCount => this.syncDevices.Count > 1 ? (this.syncDevices.Count - 1).ToString(CultureInfo.InvariantCulture) : string.Empty;

        public ICollection<SyncDeviceModel> SyncDevices {
            get => this.syncDevices;

            set {
                // Assigning the collection's own instance returns early, because clearing it would
                // otherwise leave nothing to copy. The Clear and the Adds raise CollectionChanged
                // but no Device* notifications.
                if (Equals(value, this.syncDevices)) {
                    return;
                }

                this.syncDevices.Clear();
                value.ForEach(model => this.syncDevices.Add(model));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Makes views re-read DeviceSubAddress and DeviceCategoryName. Both values still come from
        /// the device cached in syncDevice.
        /// </summary>
        public void RaiseDevicePropertiesChanged() {
            this.OnPropertyChanged(() => this.DeviceSubAddress);
            this.OnPropertyChanged(() => this.DeviceCategoryName);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Picks the device whose CallId equals MainDeviceCallId, else the first device, else a new
        /// empty SyncDeviceModel, and stores that choice. With devices X and Y and MainDeviceCallId
        /// matching Y it returns Y; with no match it returns X.
        /// </summary>
        private SyncDeviceModel GetSyncDevice() {
            if (this.syncDevice == null) {
                this.syncDevice = this.syncDevices.FirstOrDefault(item => item.CallId == this.MainDeviceCallId);
                if (this.syncDevice == null) {
                    this.syncDevice = this.syncDevices.FirstOrDefault();
                }
                if (this.syncDevice == null) {
                    this.syncDevice = new SyncDeviceModel();
                }
            }
            return this.syncDevice;
        }
        #endregion
    }
}
