/*
 * Describes a Connect driver: identifying Guids, display and plain names, discipline, version,
 * several date values, an implementation id and integration kind. It also holds its Settings
 * collection and an optional owning Integration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Connect")]
    public class Driver : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public Guid Uid { get; set; }

        public DateTime Opened { get; set; }

        public DateTime LastUpdated { get; set; }

        public string DisplayName { get; set; }

        public int ImplementationId { get; set; }

        public string Discipline { get; set; }

        public DateTime Created { get; set; }

        public Guid ExternalId { get; set; }

        public int IntegrationKind { get; set; }

        public DateTime LastUpdate { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Initialised to an empty set, so settings can be added before the driver is loaded or
        /// saved.
        /// </summary>
        public virtual ICollection<Setting> Settings { get; set; } = new HashSet<Setting>();

        /// <summary>
        /// Concurrency token: an update made against an older value fails instead of overwriting
        /// another writer's change.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public string Version { get; set; }

        public virtual Integration Integration { get; set; }
    }
}
