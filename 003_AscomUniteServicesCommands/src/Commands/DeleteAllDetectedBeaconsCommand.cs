/*
 * Requests removal of all detected beacons. It has no fields, so Validate always returns true
 * after resetting Errors to an empty dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteAllDetectedBeaconsCommand : Command
    {
        public DeleteAllDetectedBeaconsCommand()
        {
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // no data to validate

            return Errors.Any() == false;
        }
    }
}
