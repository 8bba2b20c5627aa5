/*
 * WCF contract for one event of a source: its own id, the integer source id, a description, the
 * event string and the module it belongs to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceEventDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int SourceId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string EventString { get; set; }

        [DataMember]
        public ModuleDataContract Module { get; set; }
    }
}
