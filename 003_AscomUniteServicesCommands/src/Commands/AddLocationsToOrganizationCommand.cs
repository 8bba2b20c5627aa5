/*
 * Carries a request to attach location ids to an organization identified by Id, with
 * IncludeChildren passed along unchanged; Validate records problems in the Errors dictionary and
 * returns true only when none were recorded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddLocationsToOrganizationCommand : Command
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>
        /// The locations.
        /// </value>
        [DataMember]
        public IEnumerable<int> Locations { get; set; }

        [DataMember]
        public bool IncludeChildren { get; set; }

        public override string ToString()
        {
            return GetType().Name;
        }

        public override bool Validate()
        {
            // An existing Errors dictionary is kept, so entries already in it stay; for example Id
            // 0 with an empty Locations list adds two entries and returns false.
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();
            if (Id <= 0)
            {
                 Errors.Add(nameof(Id), "Organization must be specified");
            }
            // Null and empty are both rejected, and Any is reached only when Locations is not
            // null.
            if (Locations == null || !Locations.Any())
            {
                 Errors.Add(nameof(Locations), "Locations must be specified");
            }
            return !Errors.Any();
        }
    }
}
