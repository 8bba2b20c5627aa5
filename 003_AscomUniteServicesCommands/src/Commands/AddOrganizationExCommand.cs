/*
 * Describes a new organization tree that also carries a free-text custom kind, an external
 * identifier and a sync flag, and checks it before use. Validate creates Errors if needed and
 * applies the name and parent rules. ValidateParentChildRelation recurses through every level with
 * no depth limit and returns the first offending parent and child. AddError overwrites by key, so
 * a later rule replaces an earlier message under the same key.
 */
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddOrganizationExCommand : Command
    {
        public AddOrganizationExCommand(string name, OrganizationKind kind)
        {
            Name = name;
            Kind = kind;
            // Starting Children as an empty list lets Validate and the recursion enumerate it for
            // commands built through this constructor.
            Children = new List<AddOrganizationExCommand>();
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
        public string CustomKind { get; set; }

        [DataMember]
        public string ExternalIdentifier { get; set; }

        [DataMember]
        public int? SiteId { get; set; }

        [DataMember]
        public IEnumerable<AddOrganizationExCommand> Children { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        public override bool Validate()
        {
            Errors = Errors ?? new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(Name))
            {
                AddError(nameof(Name), "Cannot be empty");
            }
            if (Children.Any(item => item.ParentId.HasValue))
            {
                AddError("Parent", "Only the top level item can specify a parent");
            }
            if (!ValidateParentChildRelation(this, out var parent, out var child))
            {
                AddError("Child", $"Cannot place {child.Kind} as a child of {parent.Kind}");
            }
            // Only a Unit must have ParentId at the top level; other kinds may be roots or may
            // have a parent.
            if (Kind == OrganizationKind.Unit)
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

        private bool ValidateParentChildRelation(AddOrganizationExCommand command, out AddOrganizationExCommand parent, out AddOrganizationExCommand child)
        {
            parent = child = null;
            // A Unit is a leaf: any child fails and is reported as the first child, while a
            // childless Unit ends the walk.
            if (command.Kind == OrganizationKind.Unit)
            {
                if(command.Children.Any())
                {
                    parent = command;
                    child = command.Children.First();
                    return false;
                }
                else
                {
                    return true;
                }
            }
            // Under the zero-valued default kind every direct child must be a Unit, so a Custom
            // child under it fails.
            if (command.Kind == default(OrganizationKind))
            {
                if (command.Children.Any(item => !(item.Kind == OrganizationKind.Unit)))
                {
                    parent = command;
                    child = command.Children.First(item => !(item.Kind == OrganizationKind.Unit));
                    return false;
                }
            }
            // Custom may hold any kind except Unit; kinds not matched by these three tests place
            // no limit on their direct children.
            if (command.Kind == OrganizationKind.Custom)
            {
                if (command.Children.Any(item => item.Kind == OrganizationKind.Unit))
                {
                    parent = command;
                    child = command.Children.First(item => item.Kind == OrganizationKind.Unit);
                    return false;
                }
            }
            // Each child is then validated as a parent in turn, so the rules apply at every depth:
            // Custom root, default-kind child and Unit grandchild pass, while a Unit directly
            // under the Custom root fails.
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
