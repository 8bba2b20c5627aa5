/*
 * Carries one predefined message as a data contract implementing IDataContract: id, timestamp
 * bytes, label, title, message text and the ids of its organizations, with no logic of its own.
 */
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UniteMessagePredefinedContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// An ICollection, unlike IEnumerable, lets callers add or remove ids in place.
        /// </summary>
        [DataMember]
        public ICollection<int> OrganizationIds { get; set; }
    }
}
