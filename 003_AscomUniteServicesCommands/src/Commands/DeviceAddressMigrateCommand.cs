/*
 * Requests moving a device address, together with a user ID, to another device type with category.
 * Validate requires both the address ID and the target ID to be non-zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeviceAddressMigrateCommand : Command
    {
        public DeviceAddressMigrateCommand(int deviceAddressId, int userId, int toDeviceTypeWithCategoryId)
        {
            DeviceAddressId = deviceAddressId;
            UserId = userId;
            ToDeviceTypeWithCategoryId = toDeviceTypeWithCategoryId;
        }

        [DataMember]
        public int DeviceAddressId { get; set; }

        /// <summary>
        /// UserId is not validated, so 0 passes.
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int ToDeviceTypeWithCategoryId { get; set; }

        /// <summary>
        /// With the values 5, 3 and 9 this yields "DeviceAddressId:5. UserId:3.
        /// ToDeviceTypeWithCategoryId:9."
        /// </summary>
        public override string ToString()
	        => $"{nameof(DeviceAddressId)}:{DeviceAddressId}. {nameof(UserId)}:{UserId}. {nameof(ToDeviceTypeWithCategoryId)}:{ToDeviceTypeWithCategoryId}.";

        public override bool Validate()
        {
            // Keeps an existing Errors dictionary instead of starting empty, so entries already in
            // it stay and count toward the result below.
            Errors = Errors ?? new Dictionary<string, string>();
            if (DeviceAddressId == 0)
            {
                Errors.Add(nameof(DeviceAddressId), $"Not a valid {nameof(DeviceAddressId)}");
            }

            if (ToDeviceTypeWithCategoryId == 0)
            {
                Errors.Add(nameof(ToDeviceTypeWithCategoryId), $"Not a valid {nameof(ToDeviceTypeWithCategoryId)}");
            }

            return Errors.Any() == false;
        }
    }
}
