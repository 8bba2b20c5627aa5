using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Formalized role as a data container.
    /// </summary>
    [DataContract]
    public class SourceRoleDataContract 
    {
        #region Data

        /// <summary>
        /// The database id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The module.
        /// </summary>
        [DataMember]
        public ModuleDataContract Module { get; set; }

        /// <summary>
        /// The source id.
        /// </summary>
        [DataMember]
        public int SourceId { get; set; }

        /// <summary>
        /// The level.
        /// </summary>
        [DataMember]
        public int Level { get; set; }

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
