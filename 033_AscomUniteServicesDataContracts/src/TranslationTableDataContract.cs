using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// TranslationTable as a data container
    /// </summary>
    [DataContract]
    public class TranslationTableDataContract
    {
        #region Properties

        /// <summary>
        /// The TranslationTables identity.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary> 
        /// The collection of TranslationData values.
        /// </summary> 
        [DataMember]
        public IEnumerable<TranslationDataDataContract> TranslationDataArray { get; set; }

        /// <summary> 
        /// The default translation.
        /// </summary> 
        [DataMember]
        public string TranslationDefault { get; set; } 
        #endregion
    }
}
