/*
 * Carries one device address as a bindable model mappable from DeviceAddressSmallContract: its id,
 * address kind, several number strings, the device type with category it belongs to, and a
 * main-address flag. Every setter goes through SetProperty on NotificationModel. The class holds
 * no validation or logic of its own, so each property simply mirrors its mapped value.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class DeviceAddressSmallNewModel : NotificationModel, IMapFrom<DeviceAddressSmallContract>
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }
        private DeviceAddressKindModel kind;

        public DeviceAddressKindModel Kind
        {
            get => kind;
            set => SetProperty(ref kind, value);
        }

        /// <summary>
        /// InputNumber, CallId, DeviceId, LocalNumber, PublicNumber, CellularNumber and
        /// NumberAddress are plain strings. No format, length or uniqueness checks are applied in
        /// this class.
        /// </summary>
        private string inputNumber;
        public string InputNumber
        {
            get { return inputNumber; }
            set { SetProperty(ref inputNumber, value); }
        }

        private string callId;
        public string CallId
        {
            get { return callId; }
            set { SetProperty(ref callId, value); }
        }

        private string deviceId;
        public string DeviceId
        {
            get { return deviceId; }
            set { SetProperty(ref deviceId, value); }
        }
        private string localNumber;
        public string LocalNumber
        {
            get { return localNumber; }
            set { SetProperty(ref localNumber, value); }
        }

        private string publicNumber;
        public string PublicNumber
        {
            get { return publicNumber; }
            set { SetProperty(ref publicNumber, value);}
        }

        private string cellularNumber;
        public string CellularNumber
        {
            get { return cellularNumber; }
            set { SetProperty(ref cellularNumber, value); }
        }
        private string numberAddress;
        public string NumberAddress
        {
            get { return numberAddress; }
            set { SetProperty(ref numberAddress, value); }
        }

        /// <summary>
        /// This nested model lets one address carry its device type and category, down to the
        /// category's service name, in a single object graph. Assigning it swaps the whole
        /// reference.
        /// </summary>
        private DeviceTypeWithCategorySmallNewModel deviceTypeWithCategory;
        public DeviceTypeWithCategorySmallNewModel DeviceTypeWithCategory
        {
            get
            {
                return deviceTypeWithCategory;
            }
            set
            {
                SetProperty(ref deviceTypeWithCategory, value);
            }
        }

        private bool isUserMainDeviceAddress;

        /// <summary>
        /// Nothing in this class keeps this flag exclusive among a user's several addresses.
        /// </summary>
        public bool IsUserMainDeviceAddress
        {
            get { return isUserMainDeviceAddress; }
            set { SetProperty(ref isUserMainDeviceAddress, value); }
        }
    }
}
