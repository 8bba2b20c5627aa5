/*
 * Carries a user id and an assignment role id; Validate resets Errors to an empty dictionary and
 * adds nothing, so it always returns true.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Commands.Commands.Assign
{
    [DataContract]
    public class AssignedUserWithRoleAddCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public int AssignmentRoleId { get; set; }

		/// <inheritdoc />
		public override bool Validate()
		{
            this.Errors = new Dictionary<string, string>();

            return !this.Errors.Any();
		}
	}
}
