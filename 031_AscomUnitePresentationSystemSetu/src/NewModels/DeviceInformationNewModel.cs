/*
 * Describes one device by id, identifier, kind and address, as a model mappable from
 * DeviceInformationContract. It derives from ValidationObject but defines no validation rules, and
 * every setter just goes through SetProperty.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class DeviceInformationNewModel : ValidationObject, IMapFrom<DeviceInformationContract>
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string identifier;

        public string Identifier
        {
            get { return identifier; }
            set { SetProperty(ref identifier, value); }
        }

        private DeviceKindContract deviceKind;

        public DeviceKindContract DeviceKind
        {
            get { return deviceKind; }
            set { SetProperty(ref deviceKind, value); }
        }

        private DeviceAddressSmallNewModel deviceAddress;

        /// <summary>
        /// The address is a nested DeviceAddressSmallNewModel, so the device's numbers, device type
        /// and category are reached through it.
        /// </summary>
        public DeviceAddressSmallNewModel DeviceAddress
        {
            get
            {
                return deviceAddress;
            }
            set
            {
                SetProperty(ref deviceAddress, value);
            }
        }
    }
}
