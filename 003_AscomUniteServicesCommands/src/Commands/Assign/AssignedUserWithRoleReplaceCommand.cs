/*
 * Names a user to replace another user in a given assignment role. Validate swaps in a new empty
 * Errors and so returns true for any FromUserId, ToUserId and AssignmentRoleId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.Assign
{
    [DataContract]
    public class AssignedUserWithRoleReplaceCommand : Command
    {
        [DataMember]
        public int FromUserId { get; set; }

        [DataMember]
        public int ToUserId { get; set; }

        [DataMember]
        public int AssignmentRoleId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            return !Errors.Any();
        }
    }
}
