/*
 * Defines a job in the Platform schema: a required type of up to 64 characters, metadata, a group
 * and a schedule split into separate string fields, from seconds to year.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Job : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        [Required]
        [MaxLength(64)]
        public string Type { get; set; }

        public bool ManagedByScheduler { get; set; }

        /// <summary>
        /// The schedule parts are strings rather than numbers, so each can hold any text; the model
        /// does not check their format.
        /// </summary>
        public string DayOfMonth { get; set; }

        public string DayOfWeek { get; set; }

        public string Description { get; set; }

        public string Group { get; set; }

        public string Hours { get; set; }

        public string MetaData { get; set; }

        public string Minutes { get; set; }

        public string Month { get; set; }

        public string Seconds { get; set; }

        public string Year { get; set; }
    }
}
