using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Formalized organization as a data container.
    /// </summary>
    [DataContract]
    public class SourceOrganizationDataContract 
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
        /// The id in the source.
        /// </summary>
        [DataMember]
        public int SourceId { get; set; }

        /// <summary>
        /// The description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Related locations.
        /// </summary>
        [DataMember]
        public ICollection<SourceLocationDataContract> Locations { get; set; }

        /// <summary>
        /// Related events.
        /// </summary>
        [DataMember]
        public ICollection<SourceEventDataContract> Events { get; set; } 


        #endregion

        #region Functions


        /// <summary>
        /// A string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Module is null-checked, so an organization without a module formats with an empty
            // module part, for example "Organization 12 from  - Ward A". The invariant culture
            // keeps the ids free of locale digit grouping, so the text stays the same on every
            // server.
            return String.Format(CultureInfo.InvariantCulture, "Organization {0} from {1} - {2}", SourceId,
                                 Module?.Id,
                                 Description);
        }

        #endregion
    }
}
