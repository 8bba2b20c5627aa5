/*
 * Serializable host record with an integer id, the host string and a string source id, the same
 * member layout as SourceHostModuleDataContract.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class HostDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "host")]
        public string Host { get; set; }

        [DataMember(Name = "sourceId")]
        public string SourceId { get; set; }
    }
}
