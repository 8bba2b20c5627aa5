namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The Audit trail data contract class.
    /// </summary>
    [DataContract]
    public class AuditTrailDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the audit trail.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the username user to make the change.
        /// </summary>
        [DataMember]
        public string? Username { get; set; }

        /// <summary>
        /// Gets or sets the operation, create, delete, modify.
        /// </summary>
        [DataMember]
        public string? Operation { get; set; }

        /// <summary>
        /// Gets or sets the audit occurred time.
        /// </summary>
        [DataMember]
        public DateTime OccuredAt { get; set; }

        /// <summary>
        /// Gets or sets the typeof modified entity.
        /// </summary>
        [DataMember]
        public string? AuditEntity { get; set; }

        /// <summary>
        /// Gets or sets the typeof related entitiy.
        /// </summary>
        [DataMember]
        public string? RelatedEntity { get; set; }

        /// <summary>
        /// Gets or sets the Id of the audited entity.
        /// </summary>
        [DataMember]
        public string? AuditId { get; set; }

        /// <summary>
        /// Gets or sets the Id of the related entity.
        /// </summary>
        [DataMember]
        public string? RelatedId { get; set; }

        /// <summary>
        /// Gets or sets the jsonString containing changes.
        /// </summary>
        [DataMember]
        public string? AuditData { get; set; }

        /// <summary>
        /// Gets or sets the audited data as an object
        /// </summary>
        [DataMember]
        public AuditTrailObjectDataContract? AuditDataAsObject { get; set; }
    }
}
