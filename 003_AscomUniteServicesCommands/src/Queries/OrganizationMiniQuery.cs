/*
 * Extends the organization query with a serialized IncludeExtendedStructure flag, which defaults
 * to false.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class OrganizationMiniQuery : OrganizationQuery
    {
        [DataMember]
        public bool IncludeExtendedStructure { get; set; }
    }
}
