/*
 * Describes an event template in the StaffAllocation schema: a set of display, dispatch,
 * escalation and mapping flags, plus links to its event kind, its integration template and its
 * static element value templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventTemplate : IAuditedGuidEntity
    {
        public bool ShowInView { get; set; }

        public bool Dispatchable { get; set; }

        public bool RunMessagingEscalation { get; set; }

        public bool ExternalClear { get; set; }

        public bool ShowInMapping { get; set; }

        public bool AllowMapping { get; set; }

        public bool OperatorMode { get; set; }

        public int AssignableLevels { get; set; }

        public string Description { get; set; }

        public Guid Id { get; set; }

        public virtual EventKind Kind { get; set; }

        public int ModuleEventId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The database sets this rowversion on each write. As a concurrency check it goes into the
        /// WHERE clause of updates and deletes, so a save from a stale copy fails instead of
        /// overwriting.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }

        public virtual ICollection<StaticEventElementValueTemplate> StaticEventElementTemplates { get; set; } = new HashSet<StaticEventElementValueTemplate>();
    }
}
