/*
 * Entity Framework entity staging one device of a SyncUser for sync. It holds a type, ids, a call
 * id, a sub-address and a connector key, guarded by a row version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncDevice : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// A device cannot be saved without its SyncUser, whose SyncDevices collection holds the
        /// other side.
        /// </summary>
        [Required]
        public virtual SyncUser SyncUser { get; set; }

        public string DeviceCreationType { get; set; }

        public string ConnectorKey { get; set; }

        public int DeviceType { get; set; }

        public int DeviceId { get; set; }

        public string CallId { get; set; }

        public int ModuleCategoryId { get; set; }

        public string SubAddress { get; set; }
    }
}
