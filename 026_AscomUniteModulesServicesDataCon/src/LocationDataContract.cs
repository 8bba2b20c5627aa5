/*
 * Extends the V5 location with swing-destination, organization and active fields.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LocationDataContract : LocationDataContractV5
    {
        [DataMember(Name = "isSwingDestination")]
        public bool IsSwingDestination { get; set; }

        [DataMember(Name = "orgId")]
        public int OrganizationId { get; set; }

        /// <summary>
        /// The true default applies to objects made with new; DataContractSerializer does not run
        /// initializers when reading.
        /// </summary>
        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; } = true;
    }
}
