/*
 * Location operations a LocationInUseServiceFault can name, serialized by member name; None is
 * zero, so an unset Operation reads as None.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LocationOperation
    {
        [EnumMember]
        None,

        [EnumMember]
        Delete,

        [EnumMember]
        Move,

        [EnumMember]
        AddToOrganization,

        [EnumMember]
        RemoveFromOrganization,

        [EnumMember]
        ClearFromOrganizations,

        [EnumMember]
        ClearAndAddToOrganizations,
    }
}
