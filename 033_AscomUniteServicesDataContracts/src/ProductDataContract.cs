/*
 * Licensed product record: type, name, licence code and id, site, the last validation result and a
 * module key constraint with its validation flag.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProductDataContract
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string LicenseCode { get; set; }

        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public bool LastValidationResult { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public string ModuleKeyConstraint { get; set; }

        [DataMember]
        public bool ModuleKeyConstraintValidated { get; set; }

        /// <summary>
        /// Licence entries are keyed by string, so the keys must be unique. Adding a duplicate key
        /// to the dictionary throws.
        /// </summary>
        [DataMember]
        public Dictionary<string, LicenseEntryDataContract> LicenseEntries { get; set; }
    }
}
