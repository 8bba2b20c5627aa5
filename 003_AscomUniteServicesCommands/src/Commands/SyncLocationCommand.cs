/*
 * Describes a bulk sync of location trees built from AddLocationExCommand items, plus a partial
 * update flag and a result type that holds id sets. Validate walks each top-level location and its
 * descendants through ValidateChildLocation and collects the messages for each top-level item. It
 * does not call each item's own Validate. ToString emits the locations as JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SyncLocationCommand : Command
    {
        [DataMember]
        public List<AddLocationExCommand> Locations { get; set; }

        [DataMember]
        public bool PartialUpdate { get; set; }



        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Errors are keyed by list position, so each key is distinct. For example, if
            // Locations[2] has an empty name and no external identifier anywhere in its tree, the
            // key "Location position 2" holds both messages joined by a comma.
            for (var i = 0; i < Locations.Count; i++)
            {
                var location = Locations[i];
                var messages = new List<string>();
                this.ValidateChildLocation(location, messages);

                if (messages.Any())
                {
                    Errors.Add($"Location position {i}", string.Join(", ", messages));
                }
            }

            return !Errors.Any();
        }



        /// <summary>
        /// Every node at any depth needs a non-blank name and a non-blank external identifier, and
        /// must not carry a ParentId. A null Children list ends the descent instead of failing.
        /// </summary>
        private void ValidateChildLocation(AddLocationExCommand command, List<string> messages)
        {
            if (string.IsNullOrWhiteSpace(command.Name))
            {
                messages.Add($"Name for location with External Identifier {command.ExternalIdentifier} cannot be empty.");
            }

            if (command.ParentId.HasValue)
            {
                messages.Add($"Location with External Identifier {command.ExternalIdentifier} cannot have ParentId specified.");
            }

            if (string.IsNullOrWhiteSpace(command.ExternalIdentifier))
            {
                messages.Add($"External Identifier for location with name {command.Name} cannot be empty.");
            }

            if (command.Children == null)
            {
                return;
            }

            foreach (var child in command.Children)
            {
                ValidateChildLocation(child, messages);
            }
        }



        public override string ToString()
        {
            return JsonConvert.SerializeObject(this.Locations);
        }



        /// <summary>
        /// Its sets start empty so that callers can add ids without null checks, and duplicate ids
        /// collapse into one entry.
        /// </summary>
        public class SyncLocationsResult
        {
            public HashSet<int> DeletedLocationsIds;

            public HashSet<int> AddedLocationsIds;

            public HashSet<int> UpdatedLocationsIds;

            public HashSet<int> SiteIds;

            public HashSet<int> AddedCustomKindIds;



            public SyncLocationsResult()
            {
                this.DeletedLocationsIds = new HashSet<int>();
                this.AddedLocationsIds = new HashSet<int>();
                this.UpdatedLocationsIds = new HashSet<int>();
                this.SiteIds = new HashSet<int>();
                this.AddedCustomKindIds = new HashSet<int>();
            }
        }
    }
}
