/*
 * Gives a short view of an application: its identifier, version, description and active flag.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationLightContract
    {
        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }
}
