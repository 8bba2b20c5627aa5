/*
 * Carries the data for recording an event against one alert and checks it before use. Validate
 * rebuilds Errors on each call, so errors from an earlier call never carry over.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddAlertEventCommand : Command
    {
        [DataMember]
        public int AlertId { get; set; }
        [DataMember]
        public int DisciplineId { get; set; }
        [DataMember]
        public string LogId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Only zero is rejected, so a negative AlertId passes. DisciplineId is not checked at
            // all.
            if (AlertId == 0)
                Errors.Add("AlertId", "AlertId is not valid");

            if (string.IsNullOrEmpty(LogId))
                Errors.Add("LogId", "LogId can't be empty");

            return !Errors.Any();
        }
    }
}
