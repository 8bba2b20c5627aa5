/*
 * Names a service of a module in the Platform schema under a caller-set Guid key, with a
 * rowversion named ConcurrencyToken that guards concurrent saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleService : IAuditedGuidEntity
    {
        /// <summary>
        /// The database does not generate this key, so it must be assigned before insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] ConcurrencyToken { get; set; }

        public string Service { get; set; }

        public string Name { get; set; }
    }
}
