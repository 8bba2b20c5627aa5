/*
 * Names a location by id together with its organization id, which is sent as "orgId".
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class SwingLocationDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "orgId")]
        public int OrganizationId { get; set; }
    }
}
