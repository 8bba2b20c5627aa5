/*
 * Carries a whole list of organization trees to synchronize, where every node must have a name and
 * an external identifier and no ParentId. Validate walks each list entry with
 * ValidateChildOrganization, which collects messages for the entry and all its descendants, and
 * stores them joined under one key per list position. SyncOrganizationsResult holds five id sets
 * that start empty.
 */
using Ascom.Unite.Services.DataContracts;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SyncOrganizationCommand : Command
    {
        public List<AddOrganizationExCommand> Organizations { get; set; }

        public override bool Validate()
        {
            Errors = Errors ?? new Dictionary<string, string>();
            // Organizations must be set before validating, and entries are indexed so each error
            // key names the list position.
            for (int i = 0; i < Organizations.Count; i++)
            {
                AddOrganizationExCommand item = Organizations[i];
                var messages = new List<string>();
                ValidateChildOrganization(item, messages);
                if (messages.Any())
                {
                    // One key per position keeps entries apart: three messages for entry 2 become
                    // a single value under "Organization position 2", separated by ", ".
                    var key = $"Organization position {i}";
                    Errors.Add(key, string.Join(", ", messages));
                }
            }
            return !Errors.Any();
        }

        /// <summary>
        /// Checks the name, the absence of ParentId and the external identifier on this node and
        /// its children, then recurses into each child, so descendants at any depth are checked and
        /// their messages land in the caller's list.
        /// </summary>
        private void ValidateChildOrganization(AddOrganizationExCommand command, List<string> messages)
        {
            if (string.IsNullOrWhiteSpace(command.Name))
            {
                messages.Add($"Name for organization with External Identifier {command.ExternalIdentifier} cannot be empty.");
            }
            if (command.ParentId != null)
            {
                messages.Add($"Organization with External Identifier {command.ExternalIdentifier} cannot have ParentId specified.");
            }
            if (string.IsNullOrWhiteSpace(command.ExternalIdentifier))
            {
                messages.Add($"External Identifier for organization with name {command.Name} cannot be empty.");
            }
            // Null or empty Children ends the walk at a leaf.
            if (command.Children is null || !command.Children.Any())
            {
                return;
            }
            foreach (var item in command.Children)
            {
                if (string.IsNullOrWhiteSpace(item.Name))
                {
                    messages.Add($"Name for organization with External Identifier {item.ExternalIdentifier} cannot be empty");
                }
                if (item.ParentId != null)
                {
                    messages.Add($"Organization with External Identifier {item.ExternalIdentifier} cannot have ParentId specified.");
                }
                if (string.IsNullOrWhiteSpace(item.ExternalIdentifier))
                {
                    messages.Add($"External Identifier for organization with name {item.Name} cannot be empty");
                }
                ValidateChildOrganization(item, messages);
            }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(Organizations);
        }

        /// <summary>
        /// Five id sets, each created empty in the constructor so callers can add ids at once; a
        /// HashSet keeps one copy of a repeated id.
        /// </summary>
        public class SyncOrganizationsResult
        {
            public HashSet<int> DeletedOrganizationsIds;
            public HashSet<int> AddedOrganizationsIds;
            public HashSet<int> UpdatedOrganizationsIds;
            public HashSet<int> SiteIds;
            public HashSet<int> AddedCustomKindIds;

            public SyncOrganizationsResult()
            {
                DeletedOrganizationsIds = new HashSet<int>();
                AddedOrganizationsIds = new HashSet<int>();
                UpdatedOrganizationsIds = new HashSet<int>();
                SiteIds = new HashSet<int>();
                AddedCustomKindIds = new HashSet<int>();
            }
        }
    }
}
