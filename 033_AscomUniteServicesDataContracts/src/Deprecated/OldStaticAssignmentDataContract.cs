/*
 * Serializable shapes for static assignments in the old format: a per-location record holding a
 * timestamp and a collection of per-event entries. Each type's ToString builds a one-line text
 * that still works when its reference members are null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.Deprecated
{
    [DataContract]
    [Obsolete("Just used when migrating from old static assignments.")]
    public class OldStaticAssignmentDataContract
    {
        [DataMember]
        public int EventId { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public bool Override { get; set; }

        public override string ToString()
        {
            // A null CallId and an empty CallId both print as "null", so the two cases cannot be
            // told apart in this text.
            return string.Format("Event: {0}, Level: {1}, CallId: {2}, Override: {3}",
                EventId,
                Level,
                string.IsNullOrEmpty(CallId) ? "null" : CallId,
                Override);
        }
    }

    [DataContract]
    public class OldStaticAssignmentLocationDataContract
    {
        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public ICollection<OldStaticAssignmentDataContract> Assignments { get; set; }

        public override string ToString()
        {
            // Prints only the byte length of Timestamp and the count of Assignments, or "null"
            // when missing; an 8-byte timestamp with 3 assignments prints as "Timestamp: 8,
            // Assignments: 3".
            return string.Format("LocationId: {0}, Timestamp: {1}, Assignments: {2}", LocationId, Timestamp != null ? Timestamp.Length.ToString() : "null", Assignments != null ? Assignments.Count.ToString() : "null");
        }
    }
}
