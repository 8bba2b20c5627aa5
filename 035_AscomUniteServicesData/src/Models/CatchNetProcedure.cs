/*
 * EF entity in the StaffAllocation schema for a procedure tied to one organization and one event.
 * It lists the device addresses and messaging groups it uses and has an all-on-shift flag. It also
 * holds int timing and repetition settings for a first call and for follow-up calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class CatchNetProcedure : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token: an update of a row changed after it was read throws a concurrency
        /// exception.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        [Required]
        public virtual Organization Organization { get; set; }

        [Required]
        public virtual Event Event { get; set; }

        public bool UsesAllOnShift { get; set; }

        public virtual ICollection<DeviceAddress> DeviceAddresses { get; set; } = new HashSet<DeviceAddress>();

        public virtual ICollection<MessagingGroup> MessagingGroups { get; set; } = new HashSet<MessagingGroup>();

        /// <summary>
        /// Durations, pauses and intervals are bare ints; their unit is not fixed in this class.
        /// </summary>
        public int FirstCallDuration { get; set; }

        public int FirstCallPause { get; set; }

        public int FirstCallRepetition { get; set; }

        public int FollowUpCallInterval { get; set; }

        public int FollowUpCallRepetition { get; set; }
    }
}
