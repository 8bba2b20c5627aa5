/*
 * Moves an existing beacon link, named by Id, to a new parent location and keeps all checks from
 * the add command.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateBeaconLocationCommand : AddBeaconToLocationCommand
    {
        public UpdateBeaconLocationCommand(int id, string externalIdentifier, int parentLocationId) :
            base(externalIdentifier, parentLocationId)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; private set; }

        public override bool Validate()
        {
            // Base validation resets Errors and fills it, so the Id check must come after it or
            // its error would be lost.
            base.Validate();

            CommandValidationHelper.IfIdIsNotValidThenAddError(Id, Errors);

            return Errors.Any() == false;
        }
    }
}
