/*
 * Fault describing a refused delete through a DeleteProhibitedReason, an object type name, and an
 * application Guid with its description, all sent as data members.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeleteProhibitedServiceFault : ServiceFault
    {
        [DataMember]
        public DeleteProhibitedReason Reason { get; set; }

        [DataMember]
        public string ObjectType { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public string ApplicationDescription { get; set; }
    }
}
