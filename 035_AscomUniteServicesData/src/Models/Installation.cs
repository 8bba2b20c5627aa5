/*
 * Holds an installation record in the Platform schema: its creation time with offset, a Guid
 * identity kept apart from the database-generated int key, and a version string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Installation : IAuditedEntity
    {
        public DateTimeOffset Created { get; set; }

        public Guid UniqueId { get; set; }

        public string Version { get; set; }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
    }
}
