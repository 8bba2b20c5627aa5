/*
 * StaffAllocation entity holding an assignments blob and an integer blob kind for one required
 * Location and one required WorkShift.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class UserAssignment : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token: a save fails if another writer changed the row since it was read.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        [Required]
        public virtual Location Location { get; set; }

        [Required]
        public virtual WorkShift WorkShift { get; set; }

        public int AssignmentsBlobKind { get; set; }

        public byte[] AssignmentsBlob { get; set; }
    }
}
