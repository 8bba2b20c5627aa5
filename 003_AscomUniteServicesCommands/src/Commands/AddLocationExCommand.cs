/*
 * Describes a request to add a location tree, like the plain add command but with a custom kind
 * name and a synced flag. Validate flattens the tree, requires a name on every node and allows a
 * ParentId only at the top, and walks the parent and child kind pairs. It also requires a parent
 * for the top item unless that item is a Site or a Custom kind. Custom kinds follow their own
 * placement rule: they may appear only under another Custom node, which in turn may hold only
 * Custom or Building children.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddLocationExCommand : Command
    {
        /// <summary>
        /// Starts with an empty child list so that the recursive check can enumerate Children
        /// directly.
        /// </summary>
        public AddLocationExCommand(string name, LocationKind kind)
        {
            this.Name = name;
            this.Kind = kind;
            this.Children = new List<AddLocationExCommand>();
        }

        [DataMember]
        public int? ParentId { get; set; }

        [DataMember]
        [Required]
        public string Name { get; set; }

        [DataMember]
        public string ShortName { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string CustomKind { get; set; }

        [DataMember]
        public string ExternalIdentifier { get; set; }

        [DataMember]
        public LocationKind Kind { get; set; }

        [DataMember]
        public int? SiteId { get; set; }

        [DataMember]
        public IEnumerable<AddLocationExCommand> Children { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationsIds { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }



        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            var all = this.FlattenHierarchy(location => location.Children).ToList();

            if (all.Any(item => string.IsNullOrEmpty(item.Name)))
            {
                this.AddError(nameof(this.Name), "Cannot be empty");
            }

            // Nodes after the first one in the flattened list may not carry a ParentId.
            if (all.Any(item => item != all.First() && item.ParentId.HasValue))
            {
                this.AddError("Parent", $"Only the top level item can specify a parent");
            }

            if (!this.ValidateParentChildRelation(this, out var parent, out var child))
            {
                this.AddError("Child", $"Cannot place {child.Kind} as a child of {parent.Kind}");
            }

            // No check here forbids a Site or Custom top item from having a parent, so either may
            // have one or not.
            if (this.Kind != LocationKind.Site && this.Kind != LocationKind.Custom)
            {
                if (!this.ParentId.HasValue)
                {
                    this.AddError("Parent", $"{this.Kind} must have a parent");
                }
            }

            return !this.Errors.Any();
        }



        /// <summary>
        /// Replaces any earlier message under the same key instead of throwing on a duplicate Add.
        /// </summary>
        private void AddError(string key, string error)
        {
            if (!this.Errors.ContainsKey(key))
            {
                this.Errors.Add(key, string.Empty);
            }

            this.Errors[key] = error;
        }



        /// <summary>
        /// Walks the tree recursively and returns the first bad pair it meets through the out
        /// values. On success both values are null, because each nested call resets them.
        /// </summary>
        private bool ValidateParentChildRelation(AddLocationExCommand command, out AddLocationExCommand parent, out AddLocationExCommand child)
        {
            parent = child = null;

            // For a built-in kind, a child must rank strictly above its parent in LocationKind
            // order and must not be Custom. For example, a Custom child under a Building fails
            // here.
            if (command.Kind != LocationKind.Custom)
            {
                if (command.Children.Any(item => item.Kind <= command.Kind || item.Kind == LocationKind.Custom))
                {
                    parent = command;
                    child = command.Children.First(item => item.Kind <= command.Kind || item.Kind == LocationKind.Custom);
                    return false;
                }

                // A Toilet may not hold a Bed, whatever their order.
                if (command.Kind == LocationKind.Toilet)
                {
                    if (command.Children.Any(item => item.Kind == LocationKind.Bed))
                    {
                        parent = command;
                        child = command.Children.First(item => item.Kind == LocationKind.Bed);
                        return false;
                    }
                }
            }
            else if (command.Children.Any(item => !item.Kind.OneOf(LocationKind.Custom, LocationKind.Building)))
            {
                // Reached only for a Custom parent whose children include a kind other than Custom
                // or Building. The first such child is reported.
                parent = command;
                child = command.Children.First(item => !item.Kind.OneOf(LocationKind.Custom, LocationKind.Building));
                return false;
            }

            // Children are checked only after the node's own pairs pass, so an error nearer the
            // top is reported first.
            foreach (var item in command.Children)
            {
                if (!this.ValidateParentChildRelation(item, out parent, out child))
                {
                    return false;
                }
            }

            return true;
        }



        public override string ToString() => GetType().Name;
    }
}
