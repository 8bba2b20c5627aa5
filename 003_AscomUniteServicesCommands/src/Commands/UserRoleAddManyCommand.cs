/*
 * Carries several role names given through a params constructor; Validate rebuilds Errors and
 * passes when at least one name is non-empty.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UserRoleAddManyCommand : Command
    {
        public UserRoleAddManyCommand(params string[] names)
        {
            this.Names = names.ToList();
        }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        /// <inheritdoc />
        public override string ToString() => this.Names?.ToString(n => n) ?? "(null)";

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // NullAsEmpty lets a null list count as empty; names "" and "Nurse" pass because one
            // has length, while a list of only empty names fails.
            if (!this.Names.NullAsEmpty().Any(n => n.Length > 0))
            {
                this.Errors.Add(nameof(this.Names), $"{nameof(this.Names)} must be specified");
            }


            return !this.Errors.Any();
        }
    }
}
