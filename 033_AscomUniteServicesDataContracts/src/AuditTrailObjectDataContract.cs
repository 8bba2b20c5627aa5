namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// This used to store audit trail data as an object.
    /// </summary>
    [DataContract]
    public class AuditTrailObjectDataContract
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailObjectDataContract"/> class.
        /// </summary>
        public AuditTrailObjectDataContract()
        {
            // Columns is created here so Add can be called on a fresh instance without a null
            // check. A deserializer that bypasses constructors, or a caller that sets the property
            // to null, leaves it null again.
            this.Columns = new List<AuditTrailDataColumn>();
        }

        /// <summary>
        /// Gets or sets the list of columns.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "C")]
        public List<AuditTrailDataColumn> Columns { get; set; }

        /// <summary>
        /// Adds a column to the collection.
        /// </summary>
        /// <param name="name">The name of the columns.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public void Add(string name, string oldValue, string newValue)
        {
            // Columns are appended in call order and duplicates are not merged, so adding the same
            // name twice keeps two entries.
            this.Columns.Add(new AuditTrailDataColumn(name, oldValue, newValue));
        }

        /// <summary>
        /// Class representing a column.
        /// </summary>
        [DataContract]
        public class AuditTrailDataColumn
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AuditTrailDataColumn"/> class.
            /// </summary>
            /// <param name="name">The name of the column.</param>
            /// <param name="oldValue">The old value.</param>
            /// <param name="newValue">The new value.</param>
            public AuditTrailDataColumn(string name, string oldValue, string newValue)
            {
                // Assigned as given, with no null check, so a null old or new value stays null and
                // is serialized as such.
                this.Name = name;
                this.OldValue = oldValue;
                this.NewValue = newValue;
            }

            /// <summary>
            /// Gets or sets the name of the column.
            /// </summary>
            [DataMember]
            [JsonProperty(PropertyName = "N")]
            public string? Name { get; set; }

            /// <summary>
            /// Gets or sets the old value.
            /// </summary>
            [DataMember]
            [JsonProperty(PropertyName = "OV")]
            public string? OldValue { get; set; }

            /// <summary>
            /// Gets or sets the new value.
            /// </summary>
            [DataMember]
            [JsonProperty(PropertyName = "NV")]
            public string? NewValue { get; set; }
        }
    }
}
