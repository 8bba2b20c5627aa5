/*
 * Join row between a Zone and a Location with its own identity key; by naming convention, ZoneId
 * and LocationId are the foreign keys of the matching navigations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class ZoneLocation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ZoneId { get; set; }

        public virtual Zone Zone { get; set; }

        public int LocationId { get; set; }

        public virtual Location Location { get; set; }
    }
}
