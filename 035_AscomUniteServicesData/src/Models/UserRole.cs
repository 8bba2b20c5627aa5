/*
 * Platform-schema role with a name of at most 40 characters and an AssignmentRoles string,
 * versioned by RowVersion so that concurrent updates to the same row conflict instead of
 * overwriting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UserRole : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        [MaxLength(40)]
        public string Name { get; set; }

        public string AssignmentRoles { get; set; }
    }
}
