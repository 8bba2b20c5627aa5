/*
 * StaffAllocation zone inside an assignment area, with a name, sort order, colour value and the
 * ZoneLocation rows linking it to locations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class Zone : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The naming convention pairs this with AssignmentArea as its foreign key; because it is a
        /// non-nullable int, every zone needs an area.
        /// </summary>
        public int AssignmentAreaId { get; set; }

        public virtual AssignmentArea AssignmentArea { get; set; }

        public int _timestamp { get; set; }

        public int SortOrder { get; set; }

        public int Color { get; set; }

        public virtual ICollection<ZoneLocation> ZoneLocations { get; set; } = new HashSet<ZoneLocation>();
    }
}
