/*
 * Asks to take or release a lock on a reference id of at most 20 characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AlertRefIdLockCommand : Command
    {
        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public bool TakeLock { get; set; }

        [DataMember]
        public bool ReleaseLock { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(RefId))
                Errors.Add(nameof(RefId), $"{nameof(RefId)} must be set");

            // A null RefId skips this check through ?., which leaves only the must-be-set error.
            if (RefId?.Length > 20)
                Errors.Add(nameof(RefId), $"{nameof(RefId)} can't be longer than 20 characters");

            // The two flags exclude each other, but both false is accepted, so a command may set
            // neither. The error is filed under TakeLock alone.
            if(TakeLock && ReleaseLock)
                Errors.Add(nameof(TakeLock), $"{nameof(TakeLock)} and {nameof(ReleaseLock)} can't both be set");

            return !Errors.Any();
        }
    }
}
