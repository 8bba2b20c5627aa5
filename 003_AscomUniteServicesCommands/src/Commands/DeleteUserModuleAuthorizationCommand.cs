/*
 * Removes one user's access to one module. Both ids are passed in through the constructor and
 * checked in Validate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteUserModuleAuthorizationCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        public DeleteUserModuleAuthorizationCommand(int userId, int moduleId)
        {
            UserId = userId;
            ModuleId = moduleId;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Only 0 is rejected for either id; negative values pass. Separate keys let both
            // problems appear at once.
            if (UserId == 0)
                Errors.Add(nameof(UserId), "Not a valid user");
            if (ModuleId == 0)
                Errors.Add(nameof(ModuleId), "Not a valid module");

            return !Errors.Any();
        }
    }
}
