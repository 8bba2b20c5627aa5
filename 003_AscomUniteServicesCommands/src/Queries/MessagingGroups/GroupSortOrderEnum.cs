using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries.MessagingGroups
{
    /// <summary>
    /// Group sort order enumerator.
    /// </summary>
    [DataContract]
    public enum GroupSortOrderEnum
    {
        /// <summary>
        /// Sort group by id.
        /// </summary>
        [EnumMember]
        Id = 0,

        /// <summary>
        /// Sort group by call id.
        /// </summary>
        [EnumMember]
        CallId = 1,

        /// <summary>
        /// Sort group by name.
        /// </summary>
        [EnumMember]
        Name = 2,
    }
}
