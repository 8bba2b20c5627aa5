/*
 * One extra device for a directory group: an id, the call id attribute container for it and its
 * device type with category, as listed in ActiveDirectoryGroupDataContract.ExtraDevices.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveDirectoryGroupExtraDeviceDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public CallIdAttributeContainerDataContract CallIdAttributeContainer { get; set; }

        [DataMember]
        public DeviceTypeWithCategoryDataContract DeviceTypeWithCategory { get; set; }
    }
}
