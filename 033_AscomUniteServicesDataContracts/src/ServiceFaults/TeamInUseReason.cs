/*
 * Reasons a team is reported in use; None is the zero default.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum TeamInUseReason
    {
        [EnumMember]
        None,

        [EnumMember]
        PartOfWorkShiftAssignment,
    }
}
