/*
 * Selects stored messages to delete by reference id and two status flags.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteAlertAsapMessagesCommand : Command
    {
        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public bool MustBeProcessed { get; set; }

        [DataMember]
        public bool MustBeFailed { get; set; }
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // RefId is optional: null, empty or blank passes, and only a value over 20 characters
            // is rejected. The two flags are not checked against each other.
            if (!string.IsNullOrWhiteSpace(RefId) && RefId.Length > 20)
                Errors.Add(nameof(RefId), $"{nameof(RefId)} can't be longer than 20 characters");

            return !Errors.Any();
        }
    }
}
