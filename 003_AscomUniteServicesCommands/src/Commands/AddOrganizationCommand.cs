/*
 * Describes a new organization with optional direct children and checks the whole tree. Validate
 * creates Errors if needed and runs the name, parent, depth and kind-order rules in turn.
 * ValidateParentChildRelation recurses and reports the first offending parent and child. AddError
 * overwrites by key, so a later rule replaces an earlier message under the same key.
 */
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddOrganizationCommand : Command
    {
        public AddOrganizationCommand(string name, OrganizationKind kind)
        {
            Name = name;
            Kind = kind;
            Children = new List<AddOrganizationCommand>();
        }

        [DataMember]
        public int? ParentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember, System.ComponentModel.DataAnnotations.Required]
        public OrganizationKind Kind { get; set; }

        [DataMember]
        public int? SiteId { get; set; }

        [DataMember]
        public IEnumerable<AddOrganizationCommand> Children { get; set; }

        public override bool Validate()
        {
            Errors = Errors ?? new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(Name))
            {
                AddError(nameof(Name), "Cannot be empty");
            }
            // Only this command may carry ParentId; a child with one is refused.
            if (Children.Any(item => item.ParentId.HasValue))
            {
                AddError("Parent", "Only the top level item can specify a parent");
            }
            if (Children.Any(item => item.Children.Any()))
            {
                AddError("Child", $"Organization tree max depth is set to 2");
            }
            // Shares the "Child" key with the depth rule, so a kind-order failure replaces the
            // depth message.
            if (!ValidateParentChildRelation(this, out var parent, out var child))
            {
                AddError("Child", $"Cannot place {child.Kind} as a child of {parent.Kind}");
            }
            // The zero-valued default kind must be a root, and every other kind must have
            // ParentId; either message replaces an earlier "Parent" entry.
            if (Kind == default(OrganizationKind))
            {
                if (ParentId.HasValue)
                {
                    AddError("Parent", $"{Kind} cannot have parent");
                }
            }
            if (Kind != default(OrganizationKind))
            {
                if (!ParentId.HasValue)
                {
                    AddError("Parent", $"{Kind} must have a parent");
                }
            }

            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
        private void AddError(string key, string error)
        {
            if (!Errors.ContainsKey(key))
            {
                Errors.Add(key, string.Empty);
            }

            Errors[key] = error;
        }

        private bool ValidateParentChildRelation(AddOrganizationCommand command, out AddOrganizationCommand parent, out AddOrganizationCommand child)
        {
            parent = child = null;
            // Kinds must strictly increase from parent to child by numeric value: a parent of
            // value 1 with children of values 2 and 1 fails, and child is set to the first child
            // valued 1 or less.
            if (command.Children.Any(item => item.Kind <= command.Kind))
            {
                parent = command;
                child = command.Children.First(item => item.Kind <= command.Kind);
                return false;
            }
            // Deeper levels are checked only after this one passes, and the out values come from
            // the failing call.
            foreach (var item in command.Children)
            {
                if (!ValidateParentChildRelation(item, out parent, out child))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
