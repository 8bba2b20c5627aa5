/*
 * Defines the data contracts for rounding timers: a timer definition, a running trigger that
 * embeds its full template, and the source role and source need records. The trigger refers to
 * locations and a patient only by id and string, while the timer nests its SourceRoleContract.
 * Every member is a DataMember, so each is serialized under its property name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Rounding timer with its interval split in the same parts as the add and update commands.
    /// </summary>
    [DataContract]
    public class RoundingTimerContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The interval is kept in separate seconds, minutes, hours, months and years fields, with
        /// no day field and no normalising here, so 90 seconds stays 90 seconds rather than
        /// becoming 1 minute 30.
        /// </summary>
        [DataMember]
        public int Seconds { get; set; }

        [DataMember]
        public int Minutes { get; set; }

        [DataMember]
        public int Hours { get; set; }

        [DataMember]
        public int Months { get; set; }

        [DataMember]
        public short Years { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Precaution and OrganizationId are nullable, so null is sent when no value is set.
        /// </summary>
        [DataMember]
        public PatientInformationPrecautionTypeEnumDataContract? Precaution { get; set; }

        [DataMember]
        public bool AllLocations { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public int Prio { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public bool ResetOnPresence { get; set; }

        [DataMember]
        public SourceRoleContract Role { get; set; }
    }

    /// <summary>
    /// One running instance of a rounding timer; Template is the timer it was started from.
    /// </summary>
    [DataContract]
    public class RoundingTimerTriggerContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The whole timer definition travels inside each trigger, not only its id.
        /// </summary>
        [DataMember]
        public RoundingTimerContract Template { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public string PatientId { get; set; }

        [DataMember]
        public string TriggerId { get; set; }
    }

    [DataContract]
    public class SourceRoleContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int SourceId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Level { get; set; }
    }

    [DataContract]
    public class SourceNeedContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public int SourceId { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Organization ids are sent as a sequence of plain ints, just as LocationIds is in the
        /// trigger.
        /// </summary>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
