/*
 * Copies the four IP address fields of a module relation into the service relation contract
 * unchanged, with no null check on the source; IpDectConverter calls it only for a present
 * relation.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Services.DataContracts;

    public static class RelationConverter
    {
        public static RelationDataContract Convert(this Modules.Services.DataContracts.RelationDataContract source)
        {
            return new RelationDataContract()
                {
                    DeviceManagementIpAddressFp = source.DeviceManagementIpAddressFp,
                    DeviceManagementIpAddressPp = source.DeviceManagementIpAddressPp,
                    RemoteIpAddress = source.RemoteIpAddress,
                    SmsIpAddress = source.SmsIpAddress
                };
        }
    }
}
