using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteScheduledAlertCommand : Command
    {
        /// <summary>
        /// Data member, so it is serialized; the value is set through the constructor.
        /// </summary>
        [DataMember]
        public int ScheduledAlertId { get; set; }

        public DeleteScheduledAlertCommand(int alertId)
        {
            ScheduledAlertId = alertId;
        }

        public override bool Validate()
        {
            // Rejects 0 and adds no error message, so Errors stays untouched.
            return ScheduledAlertId > 0;
        }
    }
}
