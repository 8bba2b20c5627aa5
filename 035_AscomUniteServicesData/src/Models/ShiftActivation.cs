/*
 * Entity Framework entity recording a shift activation for a required AssignmentArea. It stores
 * who activated it, when, and the activated assignments as a blob.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class ShiftActivation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        [Required]
        public virtual AssignmentArea AssignmentArea { get; set; }

        /// <summary>
        /// This is a plain binary column, not a row version; BlobKind is stored beside it as an
        /// int.
        /// </summary>
        public byte[] ActivatedAssignmentsBlob { get; set; }

        public int BlobKind { get; set; }

        public string ActivatedByUserAccount { get; set; }

        public DateTime ActivationDateTime { get; set; }
    }
}
