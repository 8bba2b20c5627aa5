namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The audit log data data contract class.
    /// </summary>
    [DataContract]
    public class AuditLogDataDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the audit log data.
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the parent audit log.
        /// </summary>
        [DataMember]
        public AuditLogDataContract? AuditLog { get; set; }

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        [DataMember]
        public string? ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        [DataMember]
        public string? OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        [DataMember]
        public string? NewValue { get; set; }
    }
}
