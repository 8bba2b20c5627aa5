/*
 * Maps a StaffAllocation row placing a user in an organization with an optional role and an
 * optional assignment area, plus a removal mechanism value. The three-part key is UserId,
 * OrganizationId and UserRoleIdOrZero, all set by the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class CurrentlyAssignedUserWithRole
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int UserId { get; set; }

        public virtual User User { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OrganizationId { get; set; }

        public virtual Organization Organization { get; set; }

        public int? UserRoleId { get; set; }

        public virtual UserRole UserRole { get; set; }

        public int? AssignmentAreaId { get; set; }

        public virtual AssignmentArea AssignmentArea { get; set; }

        public int RemovalMechanism { get; set; }

        /// <summary>
        /// Key columns must be non-null and UserRoleId is nullable, so this int fills the third key
        /// position. Two rows for the same user and organization can differ only here.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int UserRoleIdOrZero { get; set; }
    }
}
