/*
 * A device related to a source, with the source location and the module it belongs to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RelatedDeviceDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int SourceId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public SourceLocationDataContract SourceLocation { get; set; }

        [DataMember]
        public ModuleDataContract Module { get; set; }
    }
}
