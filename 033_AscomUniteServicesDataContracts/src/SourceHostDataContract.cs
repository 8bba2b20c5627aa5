/*
 * WCF contract for one host of a source. It holds the host name and a string UniqueSourceId next
 * to the integer SourceId, plus the module it belongs to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceHostDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int SourceId { get; set; }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public string UniqueSourceId { get; set; }

        [DataMember]
        public ModuleDataContract Module { get; set; }
    }
}
