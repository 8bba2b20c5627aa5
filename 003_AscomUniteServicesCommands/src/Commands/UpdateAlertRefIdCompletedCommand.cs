/*
 * Marks a reference id as completed; the id must be present and no longer than 20 characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertRefIdCompletedCommand : Command
    {
        [DataMember]
        public string RefId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(RefId))
                Errors.Add(nameof(RefId), $"{nameof(RefId)} must be set");

            // A null RefId skips this check through ?., which leaves only the must-be-set error
            // above.
            if (RefId?.Length > 20)
                Errors.Add(nameof(RefId), $"{nameof(RefId)} can't be longer than 20 characters");

            return !Errors.Any();
        }
    }
}
