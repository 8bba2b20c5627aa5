/*
 * Fault naming a messaging group by integer id together with a collection of integer alert
 * template ids.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagingGroupDeleteUsedInAlertTemplateServiceFault : ServiceFault
    {
        [DataMember]
        public int MessagingGroupId { get; set; }

        [DataMember]
        public IEnumerable<int> AlertTemplateIds { get; set; }
    }
}
