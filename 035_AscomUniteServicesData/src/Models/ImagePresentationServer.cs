/*
 * Records an image presentation server in the Connect schema, with its display name, address, open
 * time, version data and settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Connect")]
    public class ImagePresentationServer : IAuditedEntity
    {
        /// <summary>
        /// Identity key that the database assigns on insert, so a new instance holds 0 until it is
        /// saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string DisplayName { get; set; }

        public string Address { get; set; }

        public DateTime Opened { get; set; }

        /// <summary>
        /// Starts as an empty set, so settings can be added to a new instance without a null check.
        /// </summary>
        public virtual ICollection<Setting> Settings { get; set; } = new HashSet<Setting>();

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public string Version { get; set; }

        public DateTime VersionDate { get; set; }
    }
}
