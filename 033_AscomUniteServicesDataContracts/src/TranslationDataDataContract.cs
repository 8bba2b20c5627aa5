using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// One value-to-translation pair in a TranslationTableDataContract. TranslationDefault applies
    /// when no pair matches.
    /// </summary>
    [DataContract]
    public class TranslationDataDataContract 
    {
        #region Properties
        /// <summary>
        /// The translation data value.
        /// </summary>
        [DataMember]
        public string Value { get; set; } 

        /// <summary>
        /// The translation data translation.
        /// </summary>
        [DataMember]
        public string Translation { get; set; } 
        #endregion
    }
}
