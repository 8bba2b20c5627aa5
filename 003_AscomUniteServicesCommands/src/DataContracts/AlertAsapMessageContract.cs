/*
 * Holds a message's RefId, Xml text and Processed flag for data-contract serialization; only the
 * three DataMember properties are carried.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertAsapMessageContract
    {
        /// <summary>
        /// Id and AddedUtc have no DataMember, so the DataContractSerializer neither writes nor
        /// reads them.
        /// </summary>
        public Guid Id { get; set; }
        public DateTime AddedUtc { get; set; }

        [DataMember]
        public string RefId { get; set; }
        [DataMember]
        public string Xml { get; set; }
        [DataMember]
        public bool Processed { get; set; }
    }
}
