/*
 * EF entity in the Platform schema for one audit record. It stores the audited entity and id, a
 * related entity and id, the user name, a one-character operation code, the property and optional
 * data, plus an entry date and an occurrence time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class AuditTrail : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Property { get; set; }

        public DateTime EntrydDate { get; set; }

        [MaxLength(256)]
        public string AuditId { get; set; }

        [MaxLength(100)]
        public string AuditEntity { get; set; }

        /// <summary>
        /// MaxLength(1): the operation is a single character, and a longer value fails EF
        /// validation on save.
        /// </summary>
        [MaxLength(1)]
        public string Operation { get; set; }

        [MaxLength(256)]
        public string Username { get; set; }

        [MaxLength(100)]
        public string RelatedEntity { get; set; }

        /// <summary>
        /// Related ids are strings of at most 40 characters, not ints.
        /// </summary>
        [MaxLength(40)]
        public string RelatedId { get; set; }

        public string? AuditData { get; set; }

        public DateTime OccuredAt { get; set; }
    }
}
