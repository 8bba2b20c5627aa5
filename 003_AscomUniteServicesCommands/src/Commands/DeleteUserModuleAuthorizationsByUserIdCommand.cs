/*
 * Removes every module authorization held by one user, who is identified only by the user id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteUserModuleAuthorizationsByUserIdCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }

        public DeleteUserModuleAuthorizationsByUserIdCommand(int userId)
        {
            UserId = userId;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Rejects only a user id of 0; negative ids are accepted.
            if (UserId == 0)
                Errors.Add(nameof(UserId), "Not a valid user");

            return !Errors.Any();
        }
    }
}
