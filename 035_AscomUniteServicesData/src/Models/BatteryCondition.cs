/*
 * EF entity in the StaffAllocation schema for a battery condition of an integration: a condition
 * string, an int comparison, an optional value and a nominal power figure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class BatteryCondition : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int NominalPowerIn { get; set; }

        public string Condition { get; set; }

        /// <summary>
        /// Required: saving a battery condition without its Integration fails validation.
        /// </summary>
        [Required]
        public virtual Integration Integration { get; set; }

        public int Comparison { get; set; }

        public string? Value { get; set; }
    }
}
