/*
 * Carries one messaging group between service and client: integer id, call id, name and send kind,
 * each serialized as a data member under its property name.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class MessagingGroupContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public SendKindContract SendKind { get; set; }
    }
}
