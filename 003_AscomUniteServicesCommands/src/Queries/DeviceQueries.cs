/*
 * Declares serializable enums for sort direction, sort key and name-matching mode in device and
 * assignment-role queries; each carries DataContract and EnumMember so service messages can carry
 * it.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// The values are set explicitly, so reordering members keeps their numbers.
    /// </summary>
    [DataContract]
    public enum AssignmentRoleSortDirection
    {
        [EnumMember]
        Ascending = 0,

        [EnumMember]
        Descending = 1
    }

    [DataContract]
    public enum AssignmentRoleSortOrder
    {
        [EnumMember]
        Name = 0,

        [EnumMember]
        Organization = 1
    }

    /// <summary>
    /// The values are implicit, so Ascending is 0 and Descending is 1 by declaration order, and
    /// reordering would change them.
    /// </summary>
    [DataContract]
    public enum DeviceSortDirection
    {
        [EnumMember]
        Ascending,

        [EnumMember]
        Descending,
    }

    [DataContract]
    public enum DeviceSortOrder
    {
        /// <summary>
        /// Sort devices by call ID.
        /// </summary>
        [EnumMember]
        CallId,

        /// <summary>
        /// Sort devices by organization.
        /// </summary>
        [EnumMember]
        Organization,
    }

    [DataContract]
    public enum SearchCondition
    {
        [EnumMember]
        StartsWith,

        [EnumMember]
        StartsWithEndsWith,
    }
}
