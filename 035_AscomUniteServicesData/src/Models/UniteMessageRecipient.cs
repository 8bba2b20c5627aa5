/*
 * One recipient row of a UniteMessage: the address (up to 300 characters), host, call ID and
 * optional User, with the delivery status kind and the Usd response code and time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteMessageRecipient : IAuditedEntity
    {
        [MaxLength(300)]
        public string Recipient { get; set; }

        public string UnsHost { get; set; }

        public virtual User User { get; set; }

        public string CallId { get; set; }

        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public int UniteMessageStatusKind { get; set; }

        public int UsdResponseCode { get; set; }

        public DateTime UsdResponseReceivedServerUtc { get; set; }

        /// <summary>
        /// Not marked Required, so a recipient row can be saved without its message.
        /// </summary>
        public virtual UniteMessage UniteMessage { get; set; }
    }
}
