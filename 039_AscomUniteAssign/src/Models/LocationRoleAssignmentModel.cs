/*
 * Ties one role to one location in the assignment tree and keeps assignments consistent along that
 * tree. Whenever Assigned changes, HandleExpansionMode runs: an assignee the parent location
 * already holds for the same role is shown as inherited instead, and every child location's
 * matching role inherits the new value, with child assignments to the same user and device
 * cleared. The tooltip reflects the assigned or inherited item and the location's swing state, and
 * GetEvents loads the events tied to the role for this location.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Models
{
    public class LocationRoleAssignmentModel : RoleAssignmentModel
    {
        public LocationRoleAssignmentModel(LocationWithRolesModel locationWithRoles, AssignmentRoleModel role)
            : base(role)
        {
            LocationWithRoles = locationWithRoles;
        }

        public LocationWithRolesModel LocationWithRoles { get; }

        protected override void HandleExpansionMode(DeviceWithUserModel value)
        {
            // The base constructor sets Assigned before LocationWithRoles is assigned here, so
            // this override returns early during construction.
            if (LocationWithRoles == null)
                return;

            if (value != null && LocationWithRoles.Parent != null)
            {
                // Parent and child locations are expected to carry a role with the same id; First
                // throws otherwise.
                var parentRole = LocationWithRoles.Parent.Roles.First(r => r.Role.Id == Role.Id);
                if (parentRole != null && parentRole.IsAssignedTo(value.User, value.Device))
                {
                    // Clearing Assigned re-enters this method with null, which resets the
                    // children's Inherited to null; the loop below then sets them to the value
                    // again.
                    Assigned = null;
                    IsHighlighted = false;
                    Inherited = value;
                }
            }

            // Passing null clears the inherited value on every child role.
            foreach (var cln in LocationWithRoles.ChildLocationsWithRoles)
            {
                var role = cln.Roles.First(r => r.Role.Id == Role.Id);
                role.Inherited = value;

                // A child whose own assignment matches the new one is cleared so the value appears
                // only as inherited there.
                if (value != null && role.Assigned != null && role.IsAssignedTo(value.User, value.Device))
                {
                    role.Assigned = null;
                    role.IsHighlighted = false;
                }
            }
        }

        private bool isSwung;

        public bool IsSwung
        {
            get { return isSwung; }
            set { SetProperty(ref isSwung, value); }
        }

        public string Tooltip
        {
            get
            {
#pragma warning disable CS0618
                // An own assignment takes precedence over an inherited one; with neither the
                // tooltip is empty.
                if (Assigned != null)
                {
                    if (IsSwung)
                        return Assigned.Tooltip + System.Environment.NewLine + Strings.AssignmentView_SwingLocation_Tooltip_Cont;
                    return Assigned.Tooltip;
                }
                if (Inherited != null)
                {
                    if (IsSwung)
                        return Inherited.Tooltip + System.Environment.NewLine + Strings.AssignmentView_SwingLocation_Tooltip_Cont;
                    return Inherited.Tooltip;
                }
#pragma warning restore CS0618
                return "";
            }
        }

        public async Task<IReadOnlyList<EventLocationModel>> GetEvents()
        {
            var result = new List<EventLocationModel>();
            // Several event levels may point to the same event; Distinct keeps each one once,
            // using the event objects' equality.
            var distinctEvents = Role.EventLevels.Select(eventLevel => eventLevel.Event).Distinct().ToList();
            foreach (var e in distinctEvents)
            {
                // Events are fetched one after another, so the result keeps the order of first
                // occurrence.
                result.Add(new EventLocationModel(await UniteFacade.Events.GetEvent(e.Id), LocationWithRoles.Location));
            }

            return result;
        }

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Meant for troubleshooting purposes.")]
        public override string ToString()
        {
            return $"{LocationWithRoles.Location?.Name} + {Role?.Name} => {Assigned} With {LocationWithRoles.AutoAssignLocations.Count} auto locations";
        }
    }
}
