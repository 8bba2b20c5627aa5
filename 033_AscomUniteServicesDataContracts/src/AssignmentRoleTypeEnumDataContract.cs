/*
 * Wire enum of assignment role kinds with implicit values 0 to 5 in declared order, so inserting a
 * member changes the integer of each later one.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum AssignmentRoleTypeEnumDataContract
    {
        [EnumMember]
        Location,

        [EnumMember]
        Organization,

        [EnumMember]
        General,

        [EnumMember]
        OnCall,

        [EnumMember]
        ManualPatrol,

        [EnumMember]
        Cleaning,
    }
}
