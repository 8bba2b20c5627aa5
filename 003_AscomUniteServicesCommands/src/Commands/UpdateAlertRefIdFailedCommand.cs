/*
 * Carries no data members, and Validate accepts every instance.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertRefIdFailedCommand : Command
    {
        public override bool Validate()
        {
            return true;
        }
    }
}
