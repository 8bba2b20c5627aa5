/*
 * Requests that a detected beacon be recorded under an external identifier, which is set only
 * through the constructor because the setter is private.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddDetectedBeaconCommand : Command
    {
        public AddDetectedBeaconCommand(string externalIdentifier)
        {
            ExternalIdentifier = externalIdentifier;
        }

        [DataMember]
        public string ExternalIdentifier { get; private set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // The helper adds any error straight into the fresh Errors dictionary, and the
            // emptiness of that dictionary decides the result.
            CommandValidationHelper.IfExternalIdentifierIsNotValidThenAddError(ExternalIdentifier, Errors);

            return Errors.Any() == false;
        }
    }
}
