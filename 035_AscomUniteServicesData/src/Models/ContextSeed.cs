/*
 * Records one seeding run: when it executed, its version string, a second date, and the
 * ContextSeedAction rows it performed, keyed by a database-generated integer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ContextSeed : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public DateTime ExecutedOn { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Starts as an empty set, so actions can be added to a new seed before it is saved; each
        /// action's required Seed points back here.
        /// </summary>
        public virtual ICollection<ContextSeedAction> Actions { get; set; } = new HashSet<ContextSeedAction>();

        public DateTime Date { get; set; }
    }
}
