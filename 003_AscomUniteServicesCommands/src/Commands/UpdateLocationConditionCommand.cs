/*
 * Carries an optional id, a timestamp, an external value and an enabled flag for a location
 * condition; Validate imposes no rules.
 */
using Ascom.Unite.Services.DataContracts;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateLocationConditionCommand : Command
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string ExternalValue { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        public override string ToString()
        {
            return GetType().Name;
        }

        public override bool Validate()
        {
            // A fresh empty dictionary on each call means this always returns true.
            Errors = new System.Collections.Generic.Dictionary<string, string>();

            return !Errors.Any();
        }
    }
}
