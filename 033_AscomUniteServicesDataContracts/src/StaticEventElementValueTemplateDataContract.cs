using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// StaticEventElementValueTemplate as a data container.
    /// </summary>
    [DataContract]
    public class StaticEventElementValueTemplateDataContract 
    {
        #region DataMember

        /// <summary>
        /// The id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// To handle concurrency.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The event id.
        /// </summary>
        [DataMember]
        public Guid? EventId { get; set; }

        /// <summary>
        /// The event element template.
        /// </summary>
        [DataMember]
        public EventElementTemplateDataContract EventElementTemplate { get; set; }

        /// <summary>
        /// The string value.
        /// </summary>
        [DataMember]
        public string StaticValue { get; set; }

        #endregion
    }
}
