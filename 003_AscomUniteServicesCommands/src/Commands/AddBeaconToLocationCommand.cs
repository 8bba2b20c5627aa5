/*
 * Describes a request to attach a beacon, named by an external identifier, to a parent location.
 * Validate rebuilds Errors on each call and reports success only when the dictionary stays empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddBeaconToLocationCommand : Command
    {
        public AddBeaconToLocationCommand(string externalIdentifier, int parentLocationId)
        {
            ExternalIdentifier = externalIdentifier;
            ParentLocationId = parentLocationId;
        }

        [DataMember]
        public string ExternalIdentifier { get; set; }

        [DataMember]
        public int ParentLocationId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            CommandValidationHelper.IfExternalIdentifierIsNotValidThenAddError(ExternalIdentifier, Errors);

            // Zero and negative IDs are both rejected, so 0 or -3 adds an error under
            // ParentLocationId.
            if (ParentLocationId <= 0)
            {
                Errors.Add(nameof(ParentLocationId), "Invalid parent location ID");
            }

            return Errors.Any() == false;
        }
    }
}
