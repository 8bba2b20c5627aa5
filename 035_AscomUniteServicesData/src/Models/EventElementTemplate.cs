/*
 * Guid-identified template for an event element with the same name, description, flags and module
 * id, an optional IntegrationTemplate, and its static value templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventElementTemplate : IAuditedGuidEntity
    {
        public bool AllowConfiguration { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Key by naming convention, since no attribute marks it.
        /// </summary>
        public Guid Id { get; set; }

        public bool IsLocationElement { get; set; }

        public int ModuleEventElementId { get; set; }

        public string Name { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }

        /// <summary>
        /// Initialised empty, so static value templates can be added without a null check.
        /// </summary>
        public virtual ICollection<StaticEventElementValueTemplate> StaticEventElementTemplates { get; set; } = new HashSet<StaticEventElementValueTemplate>();
    }
}
