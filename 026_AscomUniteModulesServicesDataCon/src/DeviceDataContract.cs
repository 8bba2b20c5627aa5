/*
 * Describes one device by id and call id. Its category travels under the key "interface" and its
 * subaddress under "subAddr".
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class DeviceDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "interface")]
        public CategoryDataContract Category { get; set; }

        [DataMember(Name = "subAddr")]
        public string Subaddress { get; set; }
    }
}
