/*
 * Identifies a user role to delete by id, set through the only constructor; Validate rejects ids
 * of 0 or below, and ToString returns just the id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Used to delete <see cref="Ascom.Unite.Services.DataContracts.Entities.Users.UserAssignmentRole"/>s.
    /// </summary>
    [DataContract]
    public class UserRoleDeleteCommand: Command
    {
        public UserRoleDeleteCommand(int id) => this.Id = id;

        [DataMember]
        public int Id { get; set; }

        /// <inheritdoc />
        public override string ToString() => this.Id.ToString();

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // For example 0 and -1 fail and 1 passes; no upper bound is checked.
            if (this.Id <= 0)
            {
                this.Errors.Add(nameof(this.Id), "User role id must be specified");
            }


            return !this.Errors.Any();
        }
    }
}
