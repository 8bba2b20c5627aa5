/*
 * Serializable request for lite assignment-area data of one site, with flags that choose whether
 * extended structure and assignment roles are included.
 */
namespace Ascom.Unite.Services.Commands.Queries.Assign
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AssignmentAreaLiteQuery : Query
    {
        public AssignmentAreaLiteQuery()
        {
        }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public bool IncludeExtendedStructure { get; set; }

        [DataMember]
        public bool IncludeAssignmentRoles { get; set; }
    }
}
