/*
 * Reasons a location is reported in use, with None as the zero default.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LocationInUseReason
    {
        [EnumMember]
        None,

        [EnumMember]
        LocationConditions,

        [EnumMember]
        EnabledLocationConditions,
    }
}
