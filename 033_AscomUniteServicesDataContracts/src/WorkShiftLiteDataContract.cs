/*
 * Holds a compact work shift record that refers to its assignment area by id and has no length or
 * template item. Next to the shift's own activation time and overlap minutes, it adds the active
 * shift's id, activation time and overlap minutes, all serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftLiteDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsChanged { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }

        [DataMember]
        public WorkShiftKindDataContract WorkShiftKind { get; set; }

        [DataMember]
        public bool IsBase { get; set; }

        [DataMember]
        public string UnavailableIntegrationIds { get; set; }

        [DataMember]
        public int AssignmentAreaId { get; set; }

        [DataMember]
        public DateTime? ActiveWorkShiftActivationDateTime { get; set; }

        [DataMember]
        public int? ActiveWorkShiftId { get; set; }

        [DataMember]
        public DateTime? ActualActivationDateTime { get; set; }

        /// <summary>
        /// Nullable, so an overlap of 0 minutes stays distinct from no overlap given.
        /// </summary>
        [DataMember]
        public int? ShiftOverlapTimeInMinutes { get; set; }

        [DataMember]
        public int? ActiveWorkShiftOverlapTimeInMinutes { get; set; }

        [DataMember]
        public int? PreviousActivatedShiftId { get; set; }

        /// <summary>
        /// Same layout as the full contract's text minus the length, for example "Night
        /// &lt;start&gt; - active not changed".
        /// </summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2} {3}", Name, Start, IsActive ? "active" : "inactive", IsChanged ? "changed" : "not changed");
    }
}
