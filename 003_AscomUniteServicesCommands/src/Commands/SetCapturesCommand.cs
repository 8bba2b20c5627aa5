/*
 * Carries a set of capture contracts to store. The parameterless constructor leaves Captures null,
 * and Validate accepts any content, including null.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    public class SetCapturesCommand : Command
    {
        public SetCapturesCommand()
        {
        }

        public SetCapturesCommand(IEnumerable<CaptureContract> captures)
        {
            Captures = captures;
        }

        public IEnumerable<CaptureContract> Captures { get; set; }

        public override bool Validate()
        {
            return true;
        }
    }
}
