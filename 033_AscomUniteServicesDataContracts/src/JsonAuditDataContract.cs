namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an audit entry in Json format
    /// </summary>
    [DataContract]
    public class JsonAuditDataContract
    {
        /// <summary>
        /// Gets or sets the target entity
        /// </summary>
        [DataMember]
        public JsonEntity Entity { get; set; }

        /// <summary>
        /// Gets or sets the new values
        /// </summary>
        [DataMember]
        public object CurrentValues { get; set; }

        /// <summary>
        /// Gets or sets the old values
        /// </summary>
        [DataMember]
        public object OriginalValues { get; set; }

        /// <summary>
        /// Represents an entity in an audit entry in Json format
        /// </summary>
        [DataContract]
        public class JsonEntity
        {
            /// <summary>
            /// Gets the entity id
            /// </summary>
            [DataMember]
            public string Id { get; set; }

            /// <summary>
            /// Gets or sets the state of the entity
            /// </summary>
            [DataMember]
            public string EntityState { get; set; }

            /// <summary>
            /// Gets or sets the name of the entity
            /// </summary>
            [DataMember]
            public string AuditEntity { get; set; }

            /// <summary>
            /// Gets or sets the date when the entity was audited
            /// </summary>
            [DataMember]
            public DateTimeOffset OccuredAt { get; set; }

            /// <summary>
            /// Gets or sets the user name
            /// </summary>
            [DataMember]
            public string UserName { get; set; }

            /// <summary>
            /// Gets or sets the Open Id access right
            /// </summary>
            [DataMember]
            public string OpenIdAccessRight { get; set; }

            /// <summary>
            /// Gets or sets the Open Id Organizations
            /// </summary>
            [DataMember]
            public string OpenIdOrganizations { get; set; }

            /// <summary>
            /// Gets or sets the related entity
            /// </summary>
            [DataMember]
            public string RelatedEntity { get; set; }

            /// <summary>
            /// Gets or sets the related entity id
            /// </summary>
            [DataMember]
            public string RelatedId { get; set; }

            /// <summary>
            /// Gets or sets the source
            /// </summary>
            [DataMember]
            public string Source { get; set; }
        }
    }
}
