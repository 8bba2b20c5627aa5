/*
 * Holds one update to an event record; only Id is serialized, because EventRecordUpdate has no
 * DataMember.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertEventUpdateContract
    {
        [DataMember]
        public int Id { get; set; }
        public string EventRecordUpdate { get; set; }
    }
}
