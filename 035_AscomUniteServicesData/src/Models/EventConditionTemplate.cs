/*
 * Template for an event condition, holding a comparison, an event element id and value, and a link
 * to an optional EventAssignmentTemplate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventConditionTemplate : IAuditedGuidEntity
    {

        public int Comparison { get; set; }

        public int EventElementId { get; set; }

        public string EventElementValue { get; set; }

        /// <summary>
        /// Key by naming convention, as no [Key] attribute is present.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Row version set by the store and used as a concurrency token.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual EventAssignmentTemplate EventAssignmentTemplate { get; set; }
    }
}
