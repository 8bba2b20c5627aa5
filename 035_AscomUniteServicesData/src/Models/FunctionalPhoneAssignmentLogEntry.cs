/*
 * Entity in the StaffAllocation schema that records one activation of a device address at a point
 * in time. It keeps the module IP and the number address used, and optionally a user. Audited
 * through IAuditedEntity.
 */
using Ascom.Unite.UtilityLibrary.EntityFramework;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class FunctionalPhoneAssignmentLogEntry : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Nullable, so an entry can be stored with no user, unlike the required fields below.
        /// </summary>
        public int? UserId { get; set; }

        [Required]
        public int DeviceAddressId { get; set; }

        [Required]
        public DateTime ActivationDateTime { get; set; }

        [Required]
        public string ModuleIp { get; set; }

        [Required]
        public string NumberAddress { get; set; }
    }
}
