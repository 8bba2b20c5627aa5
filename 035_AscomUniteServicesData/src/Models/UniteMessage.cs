/*
 * Platform-schema message entity: title, body, sender, kind and priority codes, client-local and
 * server UTC creation times, optional User and Site links, and the UniteMessageRecipient rows that
 * each point back to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteMessage : IAuditedEntity
    {
        public int MessageKind { get; set; }

        public int UspIndicationCode { get; set; }

        public int PriorityKind { get; set; }

        public int UsdPriority { get; set; }

        public int UspPriority { get; set; }

        public DateTime CreationTimeClientLocal { get; set; }

        public virtual User User { get; set; }

        public bool IsDeleteMessage { get; set; }

        public virtual Site Site { get; set; }

        [MaxLength(1000)]
        public string Title { get; set; }

        public DateTime CreationTimeServerUtc { get; set; }

        /// <summary>
        /// With no Key attribute, this int becomes the key through the Id naming convention.
        /// </summary>
        public int Id { get; set; }

        public string Message { get; set; }

        public string Sender { get; set; }

        /// <summary>
        /// Row version used as the concurrency token, as RowVersion is on the other entities.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public string UspId { get; set; }

        public virtual ICollection<UniteMessageRecipient> UniteMessageRecipients { get; set; } = new HashSet<UniteMessageRecipient>();
    }
}
