/*
 * Exposes the detected-beacon add command as a data contract built from an external identifier.
 */
using Ascom.Unite.Services.Commands.Commands;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class DetectedBeaconContract : AddDetectedBeaconCommand
    {
        /// <summary>
        /// This is the only constructor, so an external identifier must be given to the base
        /// command.
        /// </summary>
        public DetectedBeaconContract(string externalIdentifier) : base(externalIdentifier)
        {
        }
    }
}
