/*
 * Result of a directory check: a pass/fail flag plus free text about the outcome.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveDirectoryValidationDataContract
    {
        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public string ValidationInformation { get; set; }
    }
}
