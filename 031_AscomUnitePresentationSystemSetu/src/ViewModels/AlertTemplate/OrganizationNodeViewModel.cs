/*
 * One node of the organization tree. Ticking SelectAllChildLocations reports the change through a
 * callback supplied at construction. That callback is how the node drives selection in the
 * location tree, and its signature fits
 * LocationTopNodeViewModel.SelectAllLocationsBelongingToOrganization. IsSelected is a separate
 * flag with no side effects.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class OrganizationNodeViewModel : BindableBase
    {
        private readonly int id;
        private readonly string name;
        private readonly IReadOnlyCollection<OrganizationNodeViewModel> organizations;
        private readonly Action<OrganizationNodeViewModel, bool> selectDeselectAllChildLocationsAction;
        private bool isSelected;
        private bool selectAllChildLocations;

        public OrganizationNodeViewModel(int id, string name, bool hasMappedLocation, IEnumerable<OrganizationNodeViewModel> organizations, Action<OrganizationNodeViewModel, bool> selectDeselectAllChildLocationsAction)
        {
            this.id = id;
            this.name = name;
            this.HasLocationsMappedToThisOrganization = hasMappedLocation;
            // Copies the child organizations so the tree does not follow later changes to the
            // caller's sequence.
            this.organizations = new List<OrganizationNodeViewModel>(organizations);
            // A missing callback is rejected at construction, so the setter can invoke it without
            // a null check.
            this.selectDeselectAllChildLocationsAction = selectDeselectAllChildLocationsAction ?? throw new ArgumentNullException(nameof(selectDeselectAllChildLocationsAction));
        }

        public int Id => id;

        public string Name => name;

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public IReadOnlyCollection<OrganizationNodeViewModel> Organizations => organizations;

        public bool HasLocationsMappedToThisOrganization { get; set; }


        /// <summary>
        /// The callback runs on every assignment, even when the value is unchanged. Assigning false
        /// therefore always pushes a deselect for this organization's Id.
        /// </summary>
        public bool SelectAllChildLocations
        {
            get => selectAllChildLocations;
            set
            {
                SetProperty(ref selectAllChildLocations, value);

                selectDeselectAllChildLocationsAction(this, value);
            }
        }
    }
}
