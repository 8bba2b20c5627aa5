using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// User-defined location kind based on one of the fixed kinds; InUse tells whether any
    /// location has it.
    /// </summary>
    [DataContract]
    public class LocationCustomKindContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool InUse { get; set; }

        [DataMember]
        public LocationKind Kind { get; set; }

        [DataMember]
        public string ExternalIdentifier { get; set; }
    }

    /// <summary>
    /// User-defined organization kind; InUse tells whether any organization has it.
    /// </summary>
    [DataContract]
    public class OrganizationCustomKindContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool InUse { get; set; }
    }
}
