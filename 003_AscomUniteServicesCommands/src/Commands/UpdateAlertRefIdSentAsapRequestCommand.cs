/*
 * Records the request text that was sent for a reference id. Both values are required, and RefId
 * is limited to 20 characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertRefIdSentAsapRequestCommand : Command
    {
        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public string SentAsapRequest { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(RefId))
                Errors.Add(nameof(RefId), $"{nameof(RefId)} must be set");

            if (RefId?.Length > 20)
                Errors.Add(nameof(RefId), $"{nameof(RefId)} can't be longer than 20 characters");

            // Only presence is checked here, so the request text has no length limit.
            if (string.IsNullOrWhiteSpace(SentAsapRequest))
                Errors.Add(nameof(SentAsapRequest), $"{nameof(SentAsapRequest)} must be set");

            return !Errors.Any();
        }
    }
}
