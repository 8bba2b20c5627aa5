/*
 * Records a fault reported for a module in the Platform schema, with its code, severity, area,
 * kinds and a description; every fault must have its module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleFault : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int Code { get; set; }

        public int Severity { get; set; }

        public int Area { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public string Description { get; set; }

        public int ExceptionKind { get; set; }

        public int Kind { get; set; }

        public int SynchronizationKind { get; set; }

        /// <summary>
        /// Mapped to a column named Version, so raw SQL must use that name; EF still treats the
        /// property as the rowversion concurrency token.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("Version")]
        public byte[] Timestamp { get; set; }
    }
}
