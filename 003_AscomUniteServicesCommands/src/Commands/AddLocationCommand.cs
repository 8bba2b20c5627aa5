/*
 * Describes a request to add a location together with a nested tree of child locations, where each
 * child is another instance of the same command. Validate flattens the tree and checks that every
 * node has a name and that only the top item carries a ParentId. It then walks the tree to check
 * each parent and child kind pairing, and finally checks the top item's parent rule. Errors go
 * through AddError, which keeps one message per key, so the last failing check under a key wins.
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
    public class AddLocationCommand : Command
    {
        /// <summary>
        /// Starts with an empty child list so that validation can walk Children without a null
        /// check.
        /// </summary>
        public AddLocationCommand(string name, LocationKind kind)
        {
            this.Name = name;
            this.Kind = kind;
            this.Children = new List<AddLocationCommand>();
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
        public string ExternalIdentifier { get; set; }

        [DataMember]
        public LocationKind Kind { get; set; }

        [DataMember]
        public int? SiteId { get; set; }

        [DataMember]
        public IEnumerable<AddLocationCommand> Children { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationsIds { get; set; }



        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            var all = this.FlattenHierarchy(location => location.Children).ToList();

            if (all.Any(item => string.IsNullOrEmpty(item.Name)))
            {
                this.AddError(nameof(this.Name), "Cannot be empty");
            }

            // The first item of the flattened list is treated as the top level item, and any other
            // node with a ParentId fails.
            if (all.Any(item => item != all.First() && item.ParentId.HasValue))
            {
                this.AddError("Parent", $"Only the top level item can specify a parent");
            }

            // The out values are read only when the check fails, which is the only case where they
            // hold a non-null pair.
            if (!this.ValidateParentChildRelation(this, out var parent, out var child))
            {
                this.AddError("Child", $"Cannot place {child.Kind} as a child of {parent.Kind}");
            }

            // A Site at the top must have no ParentId, and every other kind must have one. Both
            // failures reuse the "Parent" key, so if a nested child has a ParentId under a Site
            // that also has one, only "Site cannot have parent" remains.
            if (this.Kind == LocationKind.Site)
            {
                if (this.ParentId.HasValue)
                {
                    this.AddError("Parent", $"{this.Kind} cannot have parent");
                }
            }
            else
            {
                if (!this.ParentId.HasValue)
                {
                    this.AddError("Parent", $"{this.Kind} must have a parent");
                }
            }

            return !this.Errors.Any();
        }



        /// <summary>
        /// Overwrites the entry instead of calling Add, so a second error under the same key
        /// replaces the first rather than throwing.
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
        /// Checks the tree depth first. A child must compare greater than its parent's kind in
        /// LocationKind order, and a Toilet may not hold a Bed. The walk stops at the first bad
        /// pair and returns it through the out values.
        /// </summary>
        private bool ValidateParentChildRelation(AddLocationCommand command, out AddLocationCommand parent, out AddLocationCommand child)
        {
            parent = child = null;

            // Equal kinds fail too, so a Site directly under a Site is rejected.
            if (command.Children.Any(item => item.Kind <= command.Kind))
            {
                parent = command;
                child = command.Children.First(item => item.Kind <= command.Kind);
                return false;
            }

            if (command.Kind == LocationKind.Toilet)
            {
                if (command.Children.Any(item => item.Kind == LocationKind.Bed))
                {
                    parent = command;
                    child = command.Children.First(item => item.Kind == LocationKind.Bed);
                    return false;
                }
            }

            // Each recursive call resets the out values, so after a full successful walk both are
            // null.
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
