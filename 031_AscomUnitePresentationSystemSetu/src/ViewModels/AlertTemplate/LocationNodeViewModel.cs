/*
 * Models the location tree used to choose where an alert template applies. A node counts as
 * selected if it was picked directly, if an ancestor has IncludeChildren set, or if its
 * organization was selected. Setting IncludeChildren walks every descendant, marking it selected
 * by the parent, clearing its own include flag and refreshing IsEnabled. Organization selection
 * and highlighting also recurse through the whole subtree. LocationTopNodeViewModel holds the root
 * nodes and forwards organization selection, highlighting and clearing to them.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class LocationNodeViewModel : NodeBaseViewModel
    {
        private readonly int id;
        private readonly string name;
        private readonly OrganizationModel belongsToOrganization;
        private readonly IReadOnlyCollection<LocationNodeViewModel> locations;
        /// <summary>
        /// Null means no highlight is active. SetHighlightedOrganization never stores an
        /// organization whose Id is zero or less.
        /// </summary>
        private OrganizationFilterViewModel highligthedOrganization;
        /// <summary>
        /// This flag and isSelectedByParentLocation are set from outside the node. Either one
        /// forces IsSelected to true and IsEnabled to false.
        /// </summary>
        private bool isSelectedByOrganization;
        private bool isSelectedByParentLocation;
        private bool isSelected = false;
        private bool includeChildren = false;

        public LocationNodeViewModel(int id, string name, OrganizationModel belongsToOrganization, IEnumerable<LocationNodeViewModel> locations)
        {
            this.id = id;
            this.name = name;
            this.belongsToOrganization = belongsToOrganization;
            // Copies the child sequence, so later changes to the caller's collection do not alter
            // the tree.
            this.locations = new List<LocationNodeViewModel>(locations);
        }

        public int Id => id;

        public string Name => name;

        public string OrganizationName => belongsToOrganization?.Name;

        /// <summary>
        /// True when no highlight is set. Otherwise the node needs an organization whose Id
        /// matches, so a node without an organization is false while a highlight is active.
        /// </summary>
        public bool BelongsToHighlightedOrganization => highligthedOrganization is null || belongsToOrganization is object && highligthedOrganization.Id == belongsToOrganization.Id;

        /// <summary>
        /// The double negation equals BelongsToHighlightedOrganization. Otherwise the check
        /// recurses into children: with organization 5 highlighted, a node of organization 3 whose
        /// grandchild belongs to 5 is true. A non-matching leaf is false because Any on no children
        /// is false.
        /// </summary>
        public bool BelongsToHighlightedOrganizationOrHasChildNodesThatDoes =>
            !BelongsToHighlightedOrganization == false
                ? true
                : Locations.Any(l => l.BelongsToHighlightedOrganizationOrHasChildNodesThatDoes);

        /// <summary>
        /// Only nodes whose organization Id matches change state. Every child is still visited, so
        /// the whole subtree is searched.
        /// </summary>
        internal void SelectByOrganization(int id, bool selectByOrganization)
        {
            if (belongsToOrganization is object && belongsToOrganization.Id == id)
            {
                isSelectedByOrganization = selectByOrganization;

                OnPropertyChanged(nameof(IsSelected));

                // Clears this node's own include flag without the setter's traversal, so the
                // children's parent-selection flags are left as they were.
                SetIncludeChildrenForChildLocationWithoutTriggeringRecursion(this, false);
                OnPropertyChanged(nameof(IsEnabled));
            }


            foreach (var l in Locations)
            {
                l.SelectByOrganization(id, selectByOrganization);
            }
        }

        /// <summary>
        /// Null and ids of zero or less both clear the highlight, so the -1 "none" filter entry
        /// removes highlighting.
        /// </summary>
        public void SetHighlightedOrganization(OrganizationFilterViewModel organization)
        {
            OrganizationFilterViewModel organizationToUse = null;
            if (organization != null && organization.Id > 0)
            {
                organizationToUse = organization;
            }

            // Children are updated first, so that re-reading this node's combined property already
            // sees the descendants' new state.
            foreach (var l in Locations)
            {
                l.SetHighlightedOrganization(organizationToUse);
            }

            // SetProperty raises a change only when the stored organization actually changes. The
            // combined property is refreshed only in that case.
            if (SetProperty(ref highligthedOrganization, organizationToUse, nameof(BelongsToHighlightedOrganization)))
            {
                OnPropertyChanged(nameof(BelongsToHighlightedOrganizationOrHasChildNodesThatDoes));
            }
        }

        public bool IsSelected
        {
            // Three independent sources are combined with OR.
            get => isSelected || isSelectedByParentLocation || isSelectedByOrganization;
            // Only the direct flag is written. Setting false on a node that a parent or
            // organization selects still reads back true. PropertyChanged is raised even without a
            // change, so bindings re-read the combined value.
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                }

                OnPropertyChanged(nameof(IsSelected));

             
            }
        }

        public IReadOnlyCollection<LocationNodeViewModel> Locations => locations;

        public bool HasChildren => Locations.Any();

        public bool IncludeChildren
        {
            get => includeChildren;
            // Descendants are processed before this node's flag is stored. This node is then made
            // directly selected if it was already selected.
            set
            {
                TraverseChildLocationsWhenThisLocationNodeIncludesChildren(Locations, value);

                SetProperty(ref includeChildren, value);

                SelectThisLocationIfIncludeChildrenIsSelected(value);
            }
        }


        /// <summary>
        /// With value true, a node selected only through a parent or an organization gets its
        /// direct flag set as well. It then stays selected after that other source is removed.
        /// </summary>
        private void SelectThisLocationIfIncludeChildrenIsSelected(bool value)
        {
            if (value && IsSelected)
            {
                IsSelected = true;
            }
        }

        /// <summary>
        /// Depth-first and bottom-up: grandchildren are handled before their parent child. Each
        /// child gets its parent flag set or cleared, its own include flag reset, and IsEnabled
        /// refreshed.
        /// </summary>
        private static void TraverseChildLocationsWhenThisLocationNodeIncludesChildren(IEnumerable<LocationNodeViewModel> childLocations, bool shouldIncludeChildren)
        {
            foreach (var childLocation in childLocations)
            {
                //Recursion. Traverse every location nodes childeren and set that they are selected/not selected 
                TraverseChildLocationsWhenThisLocationNodeIncludesChildren(childLocation.Locations, shouldIncludeChildren);

                ResetIncludeChildrenForChildLocationWithoutTriggeringAnotherRecursion(childLocation, shouldIncludeChildren);

                SelectLocationWhenParentIncludesChildren(childLocation, shouldIncludeChildren);

                DisableLocationIfParentIncludesThisChild(shouldIncludeChildren, childLocation);
            }
        }

        /// <summary>
        /// IsEnabled is computed from the flags, so only a change notification is needed here.
        /// </summary>
        private static void DisableLocationIfParentIncludesThisChild(bool shouldIncludeChildren, LocationNodeViewModel location)
        {
            location.OnPropertyChanged(nameof(IsEnabled));
        }

        /// <summary>
        /// Writes the field directly and notifies, because the IsSelected setter only touches the
        /// direct flag.
        /// </summary>
        private static void SelectLocationWhenParentIncludesChildren(LocationNodeViewModel location, bool includeChildren)
        {
            location.isSelectedByParentLocation = includeChildren;
            location.OnPropertyChanged(nameof(IsSelected));
        }

        /// <summary>
        /// Assigning the field instead of the property skips the setter's traversal of descendants.
        /// </summary>
        private static void SetIncludeChildrenForChildLocationWithoutTriggeringRecursion(LocationNodeViewModel location, bool includeChildren)
        {
            location.includeChildren = includeChildren;
            location.OnPropertyChanged(nameof(IncludeChildren));
        }

        /// <summary>
        /// When including, a child's own include flag becomes false. When excluding, the flag keeps
        /// whatever value it had.
        /// </summary>
        private static void ResetIncludeChildrenForChildLocationWithoutTriggeringAnotherRecursion(LocationNodeViewModel location, bool includeChildren)
        {
            if (includeChildren)
            {
                //Reset recursion-test in setter of IncludeChildren
                location.includeChildren = !includeChildren;
            }

            //Recursion is reset to allow selecting/deselecting of children since these are disabled
            location.OnPropertyChanged(nameof(IncludeChildren));
        }

        /// <summary>
        /// A node driven by a parent or an organization cannot be toggled on its own.
        /// </summary>
        public bool IsEnabled => !isSelectedByParentLocation && !isSelectedByOrganization;
    }

    public class LocationTopNodeViewModel : NodeBaseViewModel
    {
        private readonly IReadOnlyCollection<LocationNodeViewModel> locations;

        public LocationTopNodeViewModel(IEnumerable<LocationNodeViewModel> locations)
        {
            // Snapshots the root nodes into an array.
            this.locations = locations.ToArray();
        }

        public IReadOnlyCollection<LocationNodeViewModel> Locations => locations;

        public string Description => LocalizationResource.AlertTemplate_Location_LocationTopNode;

        /// <summary>
        /// The organization argument must not be null, because its Id is read for every root.
        /// </summary>
        public void SelectAllLocationsBelongingToOrganization(OrganizationNodeViewModel organization, bool selectByOrganization)
        {

            SelectAllLocationsBelongingToOrganizationInternal(organization, Locations, selectByOrganization);
        }

        /// <summary>
        /// Only the roots are iterated, since each node's SelectByOrganization recurses into its
        /// own children.
        /// </summary>
        private static void SelectAllLocationsBelongingToOrganizationInternal(OrganizationNodeViewModel organization, IEnumerable<LocationNodeViewModel> locations, bool selectByOrganization)
        {
            foreach (var location in locations)
            {
                location.SelectByOrganization(organization.Id, selectByOrganization);
            }
        }

        /// <summary>
        /// Ids of zero or less are filtered inside each node, not here.
        /// </summary>
        public void SetHighlightedOrganization(OrganizationFilterViewModel organization)
        {
            foreach (var l in Locations)
            {
                l.SetHighlightedOrganization(organization);
            }
        }

        internal void ClearSelections()
        {
            ClearSelectionsRecursive(Locations);
        }

        /// <summary>
        /// Top-down: the node's direct flag is cleared, then IncludeChildren set to false, which
        /// clears the descendants' parent flags before recursion clears their direct flags.
        /// Selection by organization is left untouched.
        /// </summary>
        private void ClearSelectionsRecursive(IReadOnlyCollection<LocationNodeViewModel> locationNodes)
        {
            foreach (var node in locationNodes)
            {
                node.IsSelected = false;
                node.IncludeChildren = false;
                ClearSelectionsRecursive(node.Locations);
            }
        }
    }
}
