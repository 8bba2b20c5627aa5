/*
 * One step of a ContextSeed run, recording its type, action id, source file name and hash, and
 * whether it was executed or updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ContextSeedAction : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ActionId { get; set; }

        public string Type { get; set; }

        public bool Executed { get; set; }

        /// <summary>
        /// Required, so an action cannot be saved without its parent seed and its foreign key
        /// column is non-nullable.
        /// </summary>
        [Required]
        public virtual ContextSeed Seed { get; set; }

        public string Hash { get; set; }

        public string FileName { get; set; }

        public bool Updated { get; set; }
    }
}
