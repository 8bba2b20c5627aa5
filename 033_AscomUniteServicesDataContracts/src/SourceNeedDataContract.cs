using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Formalized need as a data container.
    /// </summary>
    [DataContract]
    public class SourceNeedDataContract 
    {
        #region Data

        /// <summary>
        /// The id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The module.
        /// </summary>
        [DataMember]
        public ModuleDataContract Module { get; set; }

        /// <summary>
        /// The id from the source (module).
        /// </summary>
        [DataMember]
        public int SourceId { get; set; }

        /// <summary>
        /// The description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The organizations.
        /// </summary>
        [DataMember]
        public ICollection<OrganizationDataContract> Organizations { get; set; }


        #endregion

    }
}
