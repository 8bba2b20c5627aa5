/*
 * One pair mapping a value string to its translation; TranslationTableDataContract holds an array
 * of these.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class TranslationDataArrayDataContract
    {
        [DataMember(Name = "value")]
        public string Value { get; set; }

        [DataMember(Name = "translation")]
        public string Translation { get; set; }
    }
}
