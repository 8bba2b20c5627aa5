/*
 * A Connect event manager record: display name, address, open time, version and version date, the
 * two binary values FactoryDb and CurrentDb, an optional Integration, and a concurrency row
 * version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Connect")]
    public class EventManager : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string DisplayName { get; set; }

        public string Address { get; set; }

        public DateTime Opened { get; set; }

        public byte[] FactoryDb { get; set; }

        public byte[] CurrentDb { get; set; }

        /// <summary>
        /// The store sets this on each write, and an update carrying an older value fails rather
        /// than overwriting.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public string Version { get; set; }

        public DateTime VersionDate { get; set; }

        public virtual Integration Integration { get; set; }
    }
}
