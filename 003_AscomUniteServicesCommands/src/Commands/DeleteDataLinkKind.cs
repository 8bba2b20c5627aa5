/*
 * Serializable enum with three members, ById, ByGId and ByForeign, numbered 0 to 2.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public enum DeleteDataLinkKind
    {
        [EnumMember] ById,
        [EnumMember] ByGId,
        [EnumMember] ByForeign
    }
}
