/*
 * Names a beacon-to-location link by Id, fixed at construction through a private setter. Validate
 * lets the shared helper decide whether that Id is valid and record any error in Errors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteBeaconFromLocationCommand : Command
    {
        public DeleteBeaconFromLocationCommand(int id)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; private set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            CommandValidationHelper.IfIdIsNotValidThenAddError(Id, Errors);

            return Errors.Any() == false;
        }
    }
}
