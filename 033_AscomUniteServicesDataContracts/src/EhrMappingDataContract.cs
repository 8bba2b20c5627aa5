/*
 * Links an Ehr element to a message field. It holds a static value with an IsStatic flag, a
 * prefix, a postfix, an optional maximum length and a translation table. IsReference = true lets
 * the mapping-to-element back references round-trip as the same instances.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract(IsReference = true)]
    public class EhrMappingDataContract : IDataExtension {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Prefix { get; set; }

        [DataMember]
        public string Postfix { get; set; }

        [DataMember]
        public int? MaxLength { get; set; }

        [DataMember]
        public string StaticValue { get; set; }

        [DataMember]
        public bool IsStatic { get; set; }

        [DataMember]
        public EhrTranslationTableDataContract EhrTranslationTable { get; set; }

        [DataMember]
        public MessageFieldDataContract MessageField { get; set; }

        [DataMember]
        public EhrElementDataContract EhrElement { get; set; }
    }
}
