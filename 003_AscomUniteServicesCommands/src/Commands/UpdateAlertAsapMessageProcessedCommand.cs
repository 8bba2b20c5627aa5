/*
 * Carries a single Guid Id. Validate replaces Errors with an empty dictionary and adds nothing to
 * it, so it returns true for any Id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertAsapMessageProcessedCommand : Command
    {
        [DataMember]
        public System.Guid Id { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            return !Errors.Any();
        }
    }
}
