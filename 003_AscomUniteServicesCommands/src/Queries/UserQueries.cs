/*
 * Declares serializable enums that choose the sort keys and sort direction for user queries.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// The values are implicit by order, so Id is 0 and CallId is 3.
    /// </summary>
    [DataContract]
    public enum SortOrder
    {
        [EnumMember] Id,

        [EnumMember] LastNameFirstNameCallId,

        [EnumMember] FirstNameLastNameCallId,

        [EnumMember] CallId
    }

    [DataContract]
    public enum UserSortDirection
    {
        [EnumMember] Ascending,

        [EnumMember] Descending,
    }

    [DataContract]
    public enum UserSortOrder
    {
        [EnumMember]
        FirstName,

        [EnumMember]
        LastName,

        [EnumMember]
        Organization
    }
}
