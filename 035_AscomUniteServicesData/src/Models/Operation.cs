/*
 * Entity Framework entity holding four access flags, Create, Read, Update and Delete, with two
 * optional links to ApiVersion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Operation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// The database sets this row version, and EF checks it on update and delete, so saving a
        /// stale copy fails instead of overwriting.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public bool Create { get; set; }

        public bool Read { get; set; }

        public bool Update { get; set; }

        public bool Delete { get; set; }

        public virtual ApiVersion ApiVersionOperation { get; set; }

        public virtual ApiVersion ApiVersionRequestOperation { get; set; }
    }
}
