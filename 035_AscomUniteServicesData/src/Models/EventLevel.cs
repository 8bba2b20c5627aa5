/*
 * A level of an event, pairing a required Event with a Level number, an optional AssignmentRoleId
 * and the ForAllAssigned flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventLevel : IAuditedEntity
    {
        [Required]
        public virtual Event Event { get; set; }

        public bool ForAllAssigned { get; set; }

        public int? AssignmentRoleId { get; set; }

        /// <summary>
        /// Integer key by naming convention.
        /// </summary>
        public int Id { get; set; }

        public int Level { get; set; }
    }
}
