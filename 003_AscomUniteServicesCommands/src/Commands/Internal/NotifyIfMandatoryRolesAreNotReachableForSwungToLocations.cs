/*
 * Carries a list of location and current-organization pairs. Validate rebuilds Errors and fails
 * only when the list is null or empty; the ids inside the items are not checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
    [DataContract]
    public class NotifyIfMandatoryRolesAreNotReachableForSwungToLocations : Command
    {
        [DataMember]
        public IEnumerable<SwingUpdateItem> SwingUpdateItems { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // Short-circuit order keeps Any from running on a null list.
            if (this.SwingUpdateItems == null || this.SwingUpdateItems.Any() == false)
            {
                this.Errors.Add(nameof(this.SwingUpdateItems), $"{nameof(this.SwingUpdateItems)} has to contain items");
            }

            return !this.Errors.Any();
        }

        /// <summary>
        /// Nested pair serialized within SwingUpdateItems; zero ids are accepted since no check
        /// reads them.
        /// </summary>
        [DataContract]
        public class SwingUpdateItem
        {
            [DataMember]
            public int LocationId { get; set; }
            [DataMember]
            public int CurrentOrganizationId { get; set; }
        }
    }
}
