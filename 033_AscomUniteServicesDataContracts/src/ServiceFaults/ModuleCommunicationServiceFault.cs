/*
 * Fault giving a module Uri, a ModuleStateDataContract StatusCode and an integer ErrorCode beside
 * the handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleCommunicationServiceFault : ServiceFault
    {
        [DataMember]
        public Uri Uri { get; set; }

        [DataMember]
        public ModuleStateDataContract StatusCode { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }
    }
}
