/*
 * Reasons a device address is reported in use, serialized by member name; None is the zero value,
 * so it is what an unset Reason holds.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum DeviceAddressInUseReason
    {
        [EnumMember]
        None,

        [EnumMember]
        PartOfMessagingGroup,

        [EnumMember]
        PartOfWorkShiftAssignment,

        [EnumMember]
        PartOfOrganization,

        [EnumMember]
        CallIdNotUnique,

        [EnumMember]
        UserMainDevice,
    }
}
