/*
 * Links a work shift assignment to a work shift, a team and, optionally, an assignment role,
 * exposing each link both as a navigation and as its foreign-key column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class WorkShiftAssignmentTeamRoleCombination : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        public virtual WorkShift WorkShift { get; set; }

        [Required]
        public virtual Team Team { get; set; }

        public virtual AssignmentRole Role { get; set; }

        [Required]
        public virtual WorkShiftAssignment WorkShiftAssignment { get; set; }

        /// <summary>
        /// Nullable, matching the optional Role navigation; the other three keys are plain ints
        /// because their navigations are Required.
        /// </summary>
        [ForeignKey("Role")]
        public int? Role_Id { get; set; }

        [ForeignKey("Team")]
        public int Team_Id { get; set; }

        [ForeignKey("WorkShiftAssignment")]
        public int WorkShiftAssignment_Id { get; set; }

        [ForeignKey("WorkShift")]
        public int WorkShift_Id { get; set; }
    }
}
