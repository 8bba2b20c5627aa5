/*
 * EF entity in the StaffAllocation schema for a capture that belongs to an integration, with a
 * Guid external id alongside the database-assigned int key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class Capture : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public Guid ExternalId { get; set; }

        public string Capturer { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Required relationship: a capture cannot be saved without its integration.
        /// </summary>
        [Required]
        public virtual Integration Integration { get; set; }
    }
}
