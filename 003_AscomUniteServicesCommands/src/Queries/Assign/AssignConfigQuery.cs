/*
 * Request for an organization's assign configuration. The two-argument constructor fills the
 * organization id and the flat-location flag, while IncludeExtendedStructure stays false until it
 * is set separately.
 */
namespace Ascom.Unite.Services.Commands.Queries.Assign
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AssignConfigQuery : Query
    {
        public AssignConfigQuery()
        {
        }

        public AssignConfigQuery(int organizationId, bool returnLocationsFlat)
        {
            this.OrganizationId = organizationId;
            this.ReturnLocationsFlat = returnLocationsFlat;
        }

        [DataMember]
        public bool ReturnLocationsFlat { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public bool IncludeExtendedStructure { get; set; }
    }
}
