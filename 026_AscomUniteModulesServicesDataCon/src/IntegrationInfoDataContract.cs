/*
 * Describes an integration and the product it ships in: product name, item number, revision and
 * build date, the integration's own name and revision, a limitation setting and the list of
 * supported versions.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IntegrationInfoDataContract
    {
        [DataMember(Name = "productName")]
        public string ProductName { get; set; }

        [DataMember(Name = "productItemNumber")]
        public string ProductItemNumber { get; set; }

        [DataMember(Name = "productRevision")]
        public string ProductRevision { get; set; }

        /// <summary>
        /// The build date is kept as a plain string and is not parsed into a date.
        /// </summary>
        [DataMember(Name = "buildDate")]
        public string BuildDate { get; set; }

        /// <summary>
        /// The C# names Name and Revision map to the wire names integrationName and
        /// integrationRevision, not to name and revision.
        /// </summary>
        [DataMember(Name = "integrationName")]
        public string Name { get; set; }

        [DataMember(Name = "limitation")]
        public IntegrationLimitationDataContract Limitation { get; set; }

        [DataMember(Name = "supportedVersions")]
        public string[] SupportedVersions { get; set; }

        [DataMember(Name = "integrationRevision")]
        public string Revision { get; set; }
    }
}
