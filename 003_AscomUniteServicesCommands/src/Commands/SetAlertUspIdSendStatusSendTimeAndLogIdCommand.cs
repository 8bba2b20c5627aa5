/*
 * Records the UspId, send status, UTC send time and log id for the inherited alert Id. No Validate
 * override is declared, so the inherited one applies. ToString leaves out SendStatus.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetAlertUspIdSendStatusSendTimeAndLogIdCommand : SendDeleteAlertCommand
    {
        [DataMember]
        public long UspId { get; set; }

        [DataMember]
        public DateTime SendTimeUtc { get; set; }

        [DataMember]
        public AlertSendStatusEnum SendStatus { get; set; }

        [DataMember]
        public string LogId { get; set; }

        public override string ToString()
        {
            return $"SetAlertUspIdSendStatusSendTimeAndLogIdCommand id: {Id}, UspId: {UspId}, SendTimeUtc={SendTimeUtc}, LogId={LogId}";
        }
    }
}
