/*
 * Attaches one or more reference ids to an existing alert, which must have a positive id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddAlertRefIdsCommand : Command
    {
        [DataMember]
        public int AlertId { get; set; }

        [DataMember]
        public List<string> RefIds { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (AlertId <= 0)
                Errors.Add(nameof(AlertId), $"{nameof(AlertId)} must be greater than 0");

            // Null and empty lists are both rejected.
            if(RefIds == null || !RefIds.Any())
                Errors.Add(nameof(RefIds), $"{nameof(RefIds)} must be set");

            // Each id must be non-blank and at most 20 characters. For example, ["A1", ""] fails
            // because of the empty entry. A null list skips this check, since the check above
            // already reports it.
            if (RefIds != null && RefIds.Any(id => string.IsNullOrWhiteSpace(id) || id.Length > 20))
                Errors.Add(nameof(RefIds), $"All {nameof(RefIds)} must be set to a string of 1-20 characters");

            return !Errors.Any();
        }
    }
}
