/*
 * Lists locations by id alone. The key is also the foreign key to Location and is never generated,
 * so each location can appear at most once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class HiddenLocation
    {
        [Required]
        public virtual Location Location { get; set; }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ForeignKey(nameof(Location))]
        public int Location_Id { get; set; }
    }
}
