/*
 * Message field definition that can hold repeating and optional child fields of the same type.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MessageFieldDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool IsRepeating { get; set; }

        [DataMember]
        public bool IsOptional { get; set; }

        /// <summary>
        /// A recursive tree; null and an empty sequence both mean the field has no children.
        /// </summary>
        [DataMember]
        public IEnumerable<MessageFieldDataContract> Children { get; set; }
    }
}
