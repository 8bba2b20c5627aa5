using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Integer id with its display name.
    /// </summary>
    [DataContract]
    public class IdNameContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Guid id with its display name.
    /// </summary>
    [DataContract]
    public class GuidNameContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
