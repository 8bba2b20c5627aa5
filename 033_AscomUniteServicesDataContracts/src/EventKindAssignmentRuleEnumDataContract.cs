/*
 * Wire enum with two kinds of assignment rule, Normal 0 and Assistance 1.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum EventKindAssignmentRuleEnumDataContract
    {
        [EnumMember]
        Normal,

        [EnumMember]
        Assistance,
    }
}
