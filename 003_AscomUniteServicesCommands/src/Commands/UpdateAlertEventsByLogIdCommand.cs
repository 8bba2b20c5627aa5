/*
 * Carries a shared identifier, a log id, an event record and a list of updates for alert events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertEventsByLogIdCommand : Command
    {
        [DataMember]
        public string SharedIdentifier { get; set; }

        [DataMember]
        public string LogId { get; set; }

        [DataMember]
        public string EventRecordWithoutUpdates { get; set; }

        [DataMember]
        public List<string> EventRecordUpdatesToAdd { get; set; }

        public override bool Validate()
        {
            // Errors is rebuilt on each call. Each of the three strings must be non-null and
            // non-empty, while EventRecordUpdatesToAdd is not checked and may be null.
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(SharedIdentifier))
                Errors.Add("SharedIdentifier", "SharedIdentifier can't be empty");

            if (string.IsNullOrEmpty(LogId))
                Errors.Add("LogId", "LogId can't be empty");

            if (string.IsNullOrEmpty(EventRecordWithoutUpdates))
                Errors.Add("EventRecordWithoutUpdates", "EventRecordWithoutUpdates can't be empty");

            return !Errors.Any();
        }
    }
}
