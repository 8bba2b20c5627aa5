/*
 * Maps a foreign object, by ForeignId and ForeignObjectType, to Unite entities of one
 * DataLinkKind. Each entity is given as an id and name pair, or a guid and name pair for event
 * kinds and message templates.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class DataLinkContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        /// <summary>
        /// The virtual members can be overridden by subclasses. Every entity reference is nullable
        /// apart from ApplicationIdentifier, which is a Guid.
        /// </summary>
        [DataMember]
        public virtual Guid ApplicationIdentifier { get; set; }
        [DataMember]
        public virtual IdNameContract User { get; set; }
        [DataMember]
        public virtual IdNameContract Organization { get; set; }
        [DataMember]
        public virtual IdNameContract Location { get; set; }
        [DataMember]
        public virtual IdNameContract MessagingGroup { get; set; }
        [DataMember]
        public virtual IdNameContract DeviceAddress { get; set; }
        [DataMember]
        public virtual GuidNameContract EventKind { get; set; }        
        [DataMember]
        public virtual IdNameContract AssignmentArea { get; set; }
        [DataMember]
        public virtual IdNameContract Integration { get; set; }
        [DataMember]
        public virtual IdNameContract Event { get; set; }
        [DataMember]
        public virtual GuidNameContract MessageTemplate { get; set; }
        [DataMember]
        public string ForeignId { get; set; }
        [DataMember]
        public string ForeignObjectType { get; set; }
        /// <summary>
        /// The kind is serialized with the link and sits beside the foreign id and type.
        /// </summary>
        [DataMember]
        public DataLinkKindEnum DataLinkKind { get; set; }
    }
}
