/*
 * Platform-schema record of whether a user is available, at an offset-aware time, with an optional
 * availability code; the caller must set the Id, because the database does not generate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UserAvailabilityInfo : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public bool IsAvailable { get; set; }

        public DateTimeOffset Time { get; set; }

        public virtual User User { get; set; }

        public int? AvailabilityInfo { get; set; }
    }
}
