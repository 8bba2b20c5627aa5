/*
 * Holds an identifier of up to 30 characters, an integer DateCreated and an optional device
 * address, under a database-generated key with a concurrency row version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class DeviceInformation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// The store sets this on every write, and the ORM compares it on update so that stale
        /// edits are rejected.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        [MaxLength(30)]
        public string Identifier { get; set; }

        public int DateCreated { get; set; }

        public virtual DeviceAddress DeviceAddress { get; set; }
    }
}
