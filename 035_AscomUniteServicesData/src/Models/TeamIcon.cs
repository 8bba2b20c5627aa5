/*
 * Entity marked for the StaffAllocation schema that stores icon and image bytes for a team; its Id
 * is supplied by the caller, not generated by the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class TeamIcon : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public byte[] Icon { get; set; }

        public virtual Team Team { get; set; }

        public byte[] Image { get; set; }
    }
}
