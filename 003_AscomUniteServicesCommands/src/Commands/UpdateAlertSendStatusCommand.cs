/*
 * Changes the send status of the alert with the inherited Id. No validation is declared here, and
 * ToString shows the Id and the new status.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertSendStatusCommand : SendDeleteAlertCommand
    {
        [DataMember]
        public AlertSendStatusEnum SendStatus { get; set; }

        public override string ToString()
        {
            return $"UpdateAlertSendStatusCommand id: {Id}, SendStatus: {SendStatus}";
        }
    }
}
