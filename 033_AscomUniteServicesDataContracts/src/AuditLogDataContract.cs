namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The Audit log data contract class.
    /// </summary>
    [DataContract]
    public class AuditLogDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the audit log.
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the transaction Id.
        /// </summary>
        [DataMember]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Gets or sets the audit occurred time.
        /// </summary>
        [DataMember]
        public DateTimeOffset OccuredAt { get; set; }

        /// <summary>
        /// Gets or sets the typeof modified entity.
        /// </summary>
        [DataMember]
        public string? AuditEntity { get; set; }

        /// <summary>
        /// Gets or sets the Id of the audited entity.
        /// </summary>
        [DataMember]
        public string? AuditId { get; set; }

        /// <summary>
        /// Gets or sets the operation (insert, update, delete, etc).
        /// </summary>
        [DataMember]
        public string? Operation { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember]
        public string? UserName { get; set; }

        /// <summary>
        /// Gets or sets the source of the audit log (ip address).
        /// </summary>
        [DataMember]
        public string? Source { get; set; }

        /// <summary>
        /// Gets or sets the related data of this audit log
        /// </summary>
        [DataMember]
        public ICollection<AuditLogDataDataContract>? AuditLogData { get; set; }
    }
}
