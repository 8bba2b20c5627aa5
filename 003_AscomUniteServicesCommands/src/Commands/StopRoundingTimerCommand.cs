/*
 * Stops a rounding timer identified by either its Id or a trigger id, and Validate requires
 * exactly one of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class StopRoundingTimerCommand : Command
    {
        public StopRoundingTimerCommand(int id)
        {
            Id = id;
        }

        public StopRoundingTimerCommand(string triggerId)
        {
            TriggerId = triggerId;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string TriggerId { get; set; }
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // Id counts as given only above zero. Id 7 with TriggerId "t1" fails this check, and
            // Id 0 with an empty TriggerId fails the next one; the shared key is safe to Add
            // because the two conditions exclude each other.
            if (Id > 0 && !string.IsNullOrEmpty(TriggerId))
            {
                Errors.Add("Id&Trigger", "Canot specify both trigger id and timer id");
            }
            
            if (Id <= 0 && string.IsNullOrEmpty(TriggerId))
            {
                Errors.Add("Id&Trigger", "Must specify either trigger id or timer id");
            }

            return !Errors.Any();
        }

        public override string ToString() => GetType().Name;
    }
}
