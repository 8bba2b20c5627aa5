/*
 * Query holding one organization id, given to its only constructor; no range check is made, so 0
 * or a negative value passes.
 */
namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AssignAdapterApplicationsByOrganizationQuery : Query
    {
        public AssignAdapterApplicationsByOrganizationQuery(int organizationId)
        {
            this.OrganizationId = organizationId;
        }

        [DataMember]
        public int OrganizationId { get; set; }
    }
}
