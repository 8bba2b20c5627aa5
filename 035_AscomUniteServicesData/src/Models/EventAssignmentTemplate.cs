/*
 * Guid-identified template for an event assignment, holding description, event id, module
 * assignment id and priority values, an optional IntegrationTemplate, and its condition templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventAssignmentTemplate : IAuditedGuidEntity
    {

        public string Description { get; set; }

        public int EventId { get; set; }

        /// <summary>
        /// No [Key] attribute is present, so Id becomes the key through the naming convention.
        /// </summary>
        public Guid Id { get; set; }

        public int ModuleEventAssignmentId { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Each condition template points back to this template through its EventAssignmentTemplate
        /// navigation.
        /// </summary>
        public virtual ICollection<EventConditionTemplate> ConditionTemplates { get; set; } = new HashSet<EventConditionTemplate>();

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }

        public int EventPriority { get; set; }
    }
}
