/*
 * Carries one assignment area id for a notification check; Validate rebuilds Errors on each call
 * and records an error only for an unset id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands.Internal;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
    [DataContract]
    public class NotifyIfMandatoryRolesAreNotReachableForAssignmentAreaCommand: Command
    {

        [DataMember]
        public int AssignmentAreaId { get; set; }


        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // Only exactly zero is rejected here, so a negative id such as -5 passes this check.
            if (this.AssignmentAreaId == 0)
            {
                this.Errors.Add(nameof(this.AssignmentAreaId), "AssignmentArea has to be > 0");
            }

            return !this.Errors.Any();
        }
    }
}
