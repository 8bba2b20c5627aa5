namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base of every fault the services send. The handling instance id ties the fault to the entry
    /// the server logged for it.
    /// </summary>
    [DataContract]
    public class ServiceFault
    {
        [DataMember]
        public Guid HandlingInstanceId { get; set; }
    }
}
