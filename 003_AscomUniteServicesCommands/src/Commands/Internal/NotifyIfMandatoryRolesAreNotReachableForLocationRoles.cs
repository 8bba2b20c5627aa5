/*
 * Carries an assignment area id and a list of location and assignment-role pairs. Validate
 * rebuilds Errors on each call and adds one entry per failing field, so both fields can fail
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
    [DataContract]
    public class NotifyIfMandatoryRolesAreNotReachableForLocationRoles : Command
    {
        [DataMember]
        public int AssignmentAreaId { get; set; }

        [DataMember]
        public IEnumerable<LocationRole> LocationRoles { get; set; }


        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // Zero and negative ids are both rejected.
            if (this.AssignmentAreaId <= 0)
            {
                this.Errors.Add(nameof(this.AssignmentAreaId), $"{nameof(this.AssignmentAreaId)} has to be set");
            }

            // The null test comes first so Any never runs on null; an empty list also fails.
            if (this.LocationRoles == null || LocationRoles.Any() == false)
            {
                this.Errors.Add(nameof(this.LocationRoles), $"{nameof(this.LocationRoles)} has to contain items");
            }

            return !this.Errors.Any();
        }

        /// <summary>
        /// Nested pair type, serialized inside the LocationRoles list; nothing checks its ids.
        /// </summary>
        [DataContract]
        public class LocationRole
        {
            [DataMember]
            public int LocationId { get; set; }
            [DataMember]
            public int AssignmentRoleId { get; set; }

        }
    }
}
