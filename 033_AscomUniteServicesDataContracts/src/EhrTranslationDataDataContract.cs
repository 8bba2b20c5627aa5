/*
 * One translation-table row: a value and its translation, a Default flag, a comment, and a
 * TemplateId Guid that, unlike the one on the Ehr element, is serialized.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class EhrTranslationDataDataContract : IDataExtension {
        [DataMember]
        public System.Guid TemplateId { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Translation { get; set; }

        [DataMember]
        public bool Default { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
