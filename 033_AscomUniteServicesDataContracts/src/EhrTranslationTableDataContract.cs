/*
 * Serializable record linking a file name to a sequence of translation data entries, with an
 * integer id and a Guid template reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class EhrTranslationTableDataContract : IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public IEnumerable<EhrTranslationDataDataContract> TranslationData { get; set; }

        [DataMember]
        public Guid TemplateId {get;set;}
    }
}
