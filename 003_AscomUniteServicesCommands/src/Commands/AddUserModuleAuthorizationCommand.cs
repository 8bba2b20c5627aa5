/*
 * Grants one user access to one module, with both ids passed in through the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddUserModuleAuthorizationCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        public AddUserModuleAuthorizationCommand(int userId, int moduleId)
        {
            UserId = userId;
            ModuleId = moduleId;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Only exactly 0 counts as invalid here, so a negative id passes. Each failing id gets
            // its own key, so both can be reported.
            if (UserId == 0)
                Errors.Add(nameof(UserId), "Not a valid user");
            if (ModuleId == 0)
                Errors.Add(nameof(ModuleId), "Not a valid module");

            return !Errors.Any();
        }
    }
}
