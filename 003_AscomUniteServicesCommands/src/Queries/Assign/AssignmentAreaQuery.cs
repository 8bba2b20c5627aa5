/*
 * Request for one assignment area by id. The only constructor requires that id, and
 * IncludeExtendedStructure stays false until it is set.
 */
namespace Ascom.Unite.Services.Commands.Queries.Assign
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AssignmentAreaQuery : Query
    {
        public AssignmentAreaQuery(int assignmentAreaId)
        {
            this.AssignmentAreaId = assignmentAreaId;
        }

        [DataMember]
        public int AssignmentAreaId { get; set; }

        [DataMember]
        public bool IncludeExtendedStructure { get; set; }
    }
}
