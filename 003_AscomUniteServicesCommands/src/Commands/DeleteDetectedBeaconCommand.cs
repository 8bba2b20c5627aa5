/*
 * Reuses the detected-beacon command's identifier field and validation to delete one detected
 * beacon by its external identifier.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteDetectedBeaconCommand : AddDetectedBeaconCommand
    {
        public DeleteDetectedBeaconCommand(string externalIdentifier) : base(externalIdentifier)
        {
        }
    }
}
