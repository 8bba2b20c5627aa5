/*
 * Entity Framework entity staging one user for sync with a module. It holds names, call ids, a
 * password with its salt and hash kind, a PIN and SIP data. It also holds an endpoint and token, a
 * status, an import flag and the user's devices. A row version guards concurrent updates, and a
 * required Module link ties the user to its source.
 */
using System;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncUser : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Operation here is a string property, not the Operation entity class in the same
        /// namespace.
        /// </summary>
        public string Operation { get; set; }

        public string EndpointAddress { get; set; }

        public string Token { get; set; }

        public int Status { get; set; }

        public string Title { get; set; }

        public string MainDeviceCallId { get; set; }

        public bool IsImported { get; set; }

        /// <summary>
        /// EF stores the PasswordHashKind enum as its underlying integer.
        /// </summary>
        public PasswordHashKind PasswordHashKind { get; set; }

        public string PasswordSalt { get; set; }

        public string Password { get; set; }

        public string Pin { get; set; }

        public string SipId { get; set; }

        public string SipPassword { get; set; }

        public string SharedServices { get; set; }

        public string NumericalUserId { get; set; }

        public string CallId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int ModuleUserId { get; set; }

        /// <summary>
        /// Starts empty; each SyncDevice's required SyncUser link holds the other side.
        /// </summary>
        public virtual ICollection<SyncDevice> SyncDevices { get; set; } = new HashSet<SyncDevice>();
    }
}
