/*
 * EF entity in the StaffAllocation schema for an assignment area. It is the parent of zones,
 * organizations, teams, work-shift template items and work shifts, and each of those collections
 * starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class AssignmentArea : IAuditedEntity, IDataLinkExtension
    {
        public WorkShiftStrategyEnum WorkShiftStrategy { get; set; }

        public bool UsesAutomaticShiftStart { get; set; }

        public bool IsCatchNetChanged { get; set; }

        public string UnavailableIntegrationIds { get; set; }

        /// <summary>
        /// A Guid version tag for the zones. It is a plain property, not a concurrency token.
        /// </summary>
        public Guid ZonesVersionGuid { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// Has no [Key] attribute; EF treats a property named Id as the key by convention.
        /// </summary>
        public int Id { get; set; }

        public bool IsReadOnly { get; set; }

        public int MaxEscalationLevels { get; set; }

        public string? Name { get; set; }

        /// <summary>
        /// Plain nullable bytes with no [Timestamp] or [ConcurrencyCheck], so EF does no
        /// concurrency checking on this property.
        /// </summary>
        public byte[]? Timestamp { get; set; }

        public bool UsesFunctionalDeviceAddresses { get; set; }

        /// <summary>
        /// The collections start as empty HashSets, so code can add to a new area without null
        /// checks.
        /// </summary>
        public virtual ICollection<Zone> Zones { get; set; } = new HashSet<Zone>();

        public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

        public virtual ICollection<Team> Teams { get; set; } = new HashSet<Team>();

        public virtual ICollection<WorkShiftTemplateItem> WorkShiftTemplateItems { get; set; } = new HashSet<WorkShiftTemplateItem>();

        public virtual ICollection<WorkShift> WorkShifts { get; set; } = new HashSet<WorkShift>();
    }
}
