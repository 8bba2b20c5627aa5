/*
 * Sets the send status, UTC send time and shared identifier for the alert Id inherited from
 * SendDeleteAlertCommand. No Validate override is declared, so the inherited one applies. ToString
 * leaves out SendStatus.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetAlertSendStatusSendTimeAndSharedIdentifierCommand : SendDeleteAlertCommand
    {
        [DataMember]
        public DateTime SendTimeUtc { get; set; }

        [DataMember]
        public AlertSendStatusEnum SendStatus { get; set; }

        [DataMember]
        public string SharedIdentifier { get; set; }

        public override string ToString()
        {
            return $"SetAlertSendStatusSendTimeAndSharedIdentifierCommand id: {Id}, SendTimeUtc={SendTimeUtc}, SharedIdentifier={SharedIdentifier}";
        }
    }
}
