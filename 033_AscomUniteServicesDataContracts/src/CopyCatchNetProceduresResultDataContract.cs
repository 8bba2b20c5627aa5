/*
 * Carries one entry of a procedure copy result through data-contract serialization. Every property
 * is a [DataMember], so all of them are sent, and any left unset arrive as false, 0 or null. Next
 * to the nested procedure, it flattens the event, its kind and origin, the organization, and the
 * first-call and follow-up-call timing values into plain fields.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class CopyCatchNetProceduresResultDataContract {
        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public CatchNetProcedureDataContract CatchNetProcedure { get; set; }

        [DataMember]
        public bool NotAvailableInIntegration { get; set; }

        /// <summary>
        /// This carries a number, not the device addresses themselves; the same holds for
        /// MessagingGroupCount.
        /// </summary>
        [DataMember]
        public int DeviceAddressCount { get; set; }

        [DataMember]
        public int EventId { get; set; }

        [DataMember]
        public string EventName { get; set; }

        [DataMember]
        public string EventCode { get; set; }

        [DataMember]
        public string EventKind { get; set; }

        [DataMember]
        public Guid EventKindId { get; set; }

        [DataMember]
        public string EventOrigin { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public string OrganizationShortCode { get; set; }

        [DataMember]
        public int FirstCallDuration { get; set; }

        [DataMember]
        public int FirstCallPause { get; set; }

        [DataMember]
        public int FirstCallRepetition { get; set; }

        [DataMember]
        public int FollowUpCallInterval { get; set; }

        [DataMember]
        public int FollowUpCallRepetition { get; set; }

        [DataMember]
        public int MessagingGroupCount { get; set; }
    }
}
