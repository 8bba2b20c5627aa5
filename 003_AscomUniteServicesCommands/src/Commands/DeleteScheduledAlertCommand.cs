using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteScheduledAlertCommand : Command
    {
        /// <summary>
        /// Not a data member, so it is not serialized; the value is set only through the
        /// constructor.
        /// </summary>
        public int ScheduledAlertId { get; set; }

        public DeleteScheduledAlertCommand(int alertId)
        {
            ScheduledAlertId = alertId;
        }

        public override bool Validate()
        {
            // Accepts 0 and adds no error message, so Errors stays untouched.
            return ScheduledAlertId >= 0;
        }
    }
}
