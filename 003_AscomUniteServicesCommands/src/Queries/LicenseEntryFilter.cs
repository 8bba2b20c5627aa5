/*
 * Serialized license entry criteria: optional sequences of software type strings and license key
 * strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class LicenseEntryFilter
    {
        [DataMember]
        public IEnumerable<string> SoftwareTypes { get; set; }

        [DataMember]
        public IEnumerable<string> LicenseKeys { get; set; }
    }
}
