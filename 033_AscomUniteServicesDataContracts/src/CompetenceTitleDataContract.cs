namespace Ascom.Unite.Services.DataContracts
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// The CompetenceTitleDataContract.
    /// </summary>
    [DataContract]
    public class CompetenceTitleDataContract : IDataContract
    {
        /// <summary>
        /// Gets or sets the ID of the competence.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the competence title.
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name of the competence title.
        /// </summary>
        [DataMember]
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the abbreviation of the competence title.
        /// </summary>
        [DataMember]
        public string? Abbreviation { get; set; }

        /// <summary>
        /// Gets or sets the competence level.
        /// </summary>
        [DataMember]
        public int? Level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the competence is in use or not on server endpoint.
        /// </summary>
        [DataMember]
        public bool IsInUse { get; set; }

        /// <summary>
        /// Gets or sets the Site.
        /// </summary>
        [DataMember]
        public SiteDataContract? Site { get; set; }

        /// <summary>
        /// Gets or sets the server endpoint.
        /// </summary>
        [DataMember]
        public ServerEndpointDataContract? ServerEndpoint { get; set; }

        /// <summary>
        /// Represent this instance with a string.
        /// </summary>
        /// <returns>The string representation</returns>
        public override string ToString()
        {
            // Null Name prints as the text "null" while Id is always present, giving for example
            // "7, Nurse". Abbreviation, level, site and endpoint are left out, so titles that
            // differ only in those fields print alike.
            return string.Format("{0}, {1}", this.Id, this.Name ?? "null");
        }
    }
}
