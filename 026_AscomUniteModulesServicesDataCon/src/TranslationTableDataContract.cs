/*
 * A translation table with an id, its value-to-translation pairs and a default translation string
 * alongside them.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class TranslationTableDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "translationDataArray")]
        public TranslationDataArrayDataContract[] TranslationDataArray { get; set; }

        [DataMember(Name = "translationDefault")]
        public string TranslationDefault { get; set; }
    }
}
