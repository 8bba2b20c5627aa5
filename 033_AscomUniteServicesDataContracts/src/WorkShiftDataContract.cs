/*
 * Holds the full work shift record: area, name, start, length, active and changed flags, template
 * item, kind, base flag and a Guid assignments version. Three trailing properties lack DataMember
 * and are not serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public AssignmentAreaDataContract AssignmentArea { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public TimeSpan Length { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsChanged { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }

        [DataMember]
        public WorkShiftTemplateItemDataContract WorkShiftTemplateItem { get; set; }

        [DataMember]
        public WorkShiftKindDataContract WorkShiftKind { get; set; }

        [DataMember]
        public bool IsBase { get; set; }

        [DataMember]
        public string UnavailableIntegrationIds { get; set; }

        /// <summary>
        /// ActualActivationDateTime, ShiftOverlapTimeInMinutes and PreviousActivatedShiftId are
        /// left out here, although WorkShiftLiteDataContract sends all three, so values set before
        /// sending arrive as null.
        /// </summary>
        public DateTime? ActualActivationDateTime { get; set; }

        public int? ShiftOverlapTimeInMinutes { get; set; }

        public int? PreviousActivatedShiftId { get; set; }

        /// <summary>
        /// InvariantCulture makes Start and Length format the same on any server locale; an
        /// eight-hour Length prints as 08:00:00, followed by "active" or "inactive" and "changed"
        /// or "not changed".
        /// </summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2} {3} {4}", Name, Start, Length, IsActive ? "active" : "inactive", IsChanged ? "changed" : "not changed");
    }
}
