/*
 * Pairs a module key file's content with a module id and checks that both are present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddModuleKeyFileCommand : Command
    {
        [DataMember]
        public string ModuleKeyFile { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        public override bool Validate()
        {
            // Unlike most commands here, this keeps an existing Errors dictionary and adds to it
            // instead of replacing it.
            if (Errors == null)
                Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(ModuleKeyFile))
                Errors.Add(nameof(ModuleKeyFile), "ModuleKeyFile not set.");

            // Zero and negative ids both fail, and the message includes the value.
            if (ModuleId <= 0)
                Errors.Add(nameof(ModuleId), $"Invalid {nameof(ModuleId)}: {ModuleId}");

            return !Errors.Any();
        }
    }
}
