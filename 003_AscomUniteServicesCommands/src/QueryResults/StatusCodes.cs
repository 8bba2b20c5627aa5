using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    /// <summary>
    /// Status of a query result that has no status codes of its own.
    /// </summary>
    [DataContract]
    public enum StatusCodes
    {
        [EnumMember] Ok = 0
    }
}
