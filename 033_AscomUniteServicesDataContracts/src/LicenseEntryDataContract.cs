namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Data for the license entry information
    /// </summary>
    [DataContract]
    public class LicenseEntryDataContract
    {
        /// <summary>
        /// Gets or sets the License Name information
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the License Presentation information
        /// </summary>
        [DataMember]
        public string Presentation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the license information is to remain visible
        /// after presentation of the license information
        /// </summary>
        [DataMember]
        public bool Visibility { get; set; }

        /// <summary>
        /// Gets or sets the License Value information 
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the License Value presentation
        /// </summary>
        [DataMember]
        public string ValuePresentation { get; set; }

        /// <summary>
        /// Gets or sets the ConsumedCount
        /// </summary>
        [DataMember]
        public string ConsumedCount { get; set; }

        /// <summary>
        /// Gets or sets the software type
        /// </summary>
        [DataMember]
        public string SoftwareType { get; set; }
    }
}
