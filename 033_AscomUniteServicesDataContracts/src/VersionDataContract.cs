/*
 * Identifies an assembly by name and four-part version number.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class VersionDataContract
    {
        [DataMember]
        public string AssemblyName { get; set; }

        [DataMember]
        public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        [DataMember]
        public int Build { get; set; }

        [DataMember]
        public int Revision { get; set; }

        public override string ToString() =>
            $"{AssemblyName} - {Major}.{Minor}.{Build}.{Revision}";
    }
}
