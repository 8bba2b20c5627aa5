namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Category.
    /// </summary>
    [DataContract]
    public class CategoryDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the category.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Timestamp.
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the ModuleCategoryId.
        /// </summary>
        [DataMember]
        public int ModuleCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the IP.
        /// </summary>
        [DataMember]
        public string? Ip { get; set; }

        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        [DataMember]
        public string? Service { get; set; }

        /// <summary>
        /// Gets or sets the ServiceExtension.
        /// </summary>
        [DataMember]
        public string? ServiceExtension { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Broadcast.
        /// </summary>
        [DataMember]
        public bool Broadcast { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Multicast.
        /// </summary>
        [DataMember]
        public bool Multicast { get; set; }

        /// <summary>
        /// Gets or sets the Module.
        /// </summary>
        [DataMember]
        public ModuleDataContract? Module { get; set; }
    }
}
