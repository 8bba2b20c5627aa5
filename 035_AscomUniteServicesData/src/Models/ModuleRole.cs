/*
 * Grants role keys to modules. The key is the pair of ModuleId (order 0) and RoleKey (order 1), so
 * a module can hold many roles but each role only once; by naming convention, ModuleId also serves
 * as the Module foreign key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleRole
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ModuleId { get; set; }

        public virtual Module Module { get; set; }

        [Required]
        [MaxLength(255)]
        [Key]
        [Column(Order = 1)]
        public string RoleKey { get; set; }
    }
}
