using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Represents a SourceLocation over the WCF interface.
    /// </summary>
    [DataContract]
    public class SourceLocationDataContract 
    {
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
        /// The source id.
        /// </summary>
        [DataMember]
        public int SourceId { get; set; }

        /// <summary>
        /// The parent's source id.
        /// </summary>
        [DataMember]
        public int ParentSourceId { get; set; }

        /// <summary>
        /// The parent's id; null for a top location.
        /// </summary>
        [DataMember]
        public int? ParentId { get; set; }


        /// <summary>
        /// The type.
        /// </summary>
        [DataMember]
        public SourceLocationTypeDataContract Type { get; set; }

        /// <summary>
        /// The description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The location string.
        /// </summary>
        [DataMember]
        public string LocationString { get; set; }


        /// <summary>
        /// The related events.
        /// </summary>
        [DataMember]
        public ICollection<SourceEventDataContract> Events { get; set; }


        /// <summary>
        /// The host.
        /// </summary>
        [DataMember]
        public SourceHostDataContract Host { get; set; }

        /// <summary>
        /// The id of an associated swing-location.
        /// </summary>
        [DataMember]
        public int SwingLocationId { get; set; }

        /// <summary>
        /// Gets or sets the support for sevice task.
        /// </summary>
        [DataMember]
        public bool SupportServiceTask { get; set; } 
    }
}
