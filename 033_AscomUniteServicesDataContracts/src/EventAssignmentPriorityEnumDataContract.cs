/*
 * Wire enum of assignment priority with explicit values rising from NotSet 0 to Alarm 4, so a
 * larger number means a higher level.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum EventAssignmentPriorityEnumDataContract
    {
        [EnumMember]
        NotSet = 0,

        [EnumMember]
        Low = 1,

        [EnumMember]
        Normal = 2,

        [EnumMember]
        High = 3,

        [EnumMember]
        Alarm = 4,
    }
}
