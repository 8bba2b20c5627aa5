using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    /// <summary>
    /// Picker view model for discipline and role assignments in response teams.
    /// </summary>
    public class ResponseTeamRolePickerViewModel : BindableBase
    {
        private OrganizationModel selectedOrganization;
        private DisciplineRoleViewModel selectedRole;
        private ResponseTeamHelper helper;
        private int level;

        /// <summary>
        /// Gets all activated organizations for this response team.
        /// </summary>
        public ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get
            {
                return this.helper.ActivatedOrganizations;
            }
        }

        /// <summary>
        /// Gets or sets selected organization picked from activated organizations.
        /// </summary>
        public OrganizationModel SelectedOrganization
        {
            get
            {
                return this.selectedOrganization;
            }

            set
            {
                // The role is reset before any notification so that listeners never see a new
                // organization paired with a role from the previous one.
                this.selectedOrganization = value;

                // Reset selected role, as organization is changed.
                this.SelectedRole = null;

                // ActivatedOrganizations is re-raised so the picker list re-evaluates its current
                // item after the selection changes.
                this.OnPropertyChanged(() => this.ActivatedOrganizations);
                this.OnPropertyChanged(() => this.SelectedOrganization);
                this.OnPropertyChanged(() => this.HasSelectedOrganization);

                this.ClearAssignmentCommand.RaiseCanExecuteChanged();
                // This is raised last, after the role reset, so the role reload starts from an
                // empty selection.
                this.SelectedOrganizationChanged?.Invoke(this, this.selectedOrganization?.Id);
            }
        }

        /// <summary>
        /// Gets a bool indicating whether or not the user have selected an organization from the picker list.
        /// </summary>
        public bool HasSelectedOrganization
        {
            get
            {
                return this.SelectedOrganization != null;
            }
        }

        /// <summary>
        /// Gets roles based on the selected organization.
        /// </summary>
        public ObservableCollection<DisciplineRoleViewModel> Roles { get; } = new ObservableCollection<DisciplineRoleViewModel>();

        /// <summary>
        /// Gets or sets selected role picked from roles.
        /// </summary>
        public DisciplineRoleViewModel SelectedRole
        {
            get
            {
                return this.selectedRole;
            }

            set
            {
                this.selectedRole = value;
                this.OnPropertyChanged(() => this.SelectedRole);
                this.ClearAssignmentCommand.RaiseCanExecuteChanged();

                this.SelectedRoleChanged?.Invoke(this, this.SelectedRole?.AssignmentRoleId);
            }
        }

        /// <summary>
        /// Gets the delegate command used to clear the current organization and role assignment.
        /// </summary>
        public DelegateCommand ClearAssignmentCommand { get; private set; }

        /// <summary>
        /// Gets the level of the response team assignment.
        /// </summary>
        public int Level
        {
            get
            {
                return this.level;
            }
        }

        /// <summary>
        /// Event for changed selected role.
        /// </summary>
        public event EventHandler<int?> SelectedRoleChanged;

        private event EventHandler<int?> SelectedOrganizationChanged;

        public ResponseTeamRolePickerViewModel(int level, int? assignmentRoleId, int? assignmentAreaId, ResponseTeamHelper helper)
        {
            this.level = level;
            this.helper = helper;

            // Clearing the role first and then the organization raises SelectedRoleChanged with
            // null before SelectedOrganizationChanged; the organization setter clears the role
            // again anyway.
            this.ClearAssignmentCommand = new DelegateCommand(() =>
            {
                this.SelectedRole = null;
                this.SelectedOrganization = null;
            }, () => this.SelectedOrganization != null);

            // Init is not awaited, so preselection and role loading finish after the constructor
            // returns and reach bindings only through change notifications.
            this.Init(assignmentAreaId, assignmentRoleId);
        }

        /// <summary>
        /// A null id yields an empty Roles collection rather than leaving the previous
        /// organization's roles in place.
        /// </summary>
        private async Task GetRoles(int? organizationId)
        {
            IEnumerable<AssignmentRoleModel> roles = null;
            if (organizationId != null)
            {
                roles = await this.helper.GetRoles(organizationId.Value);
            }

            // Clearing happens only after the await, so the old roles stay visible until the new
            // ones arrive.
            this.Roles.Clear();
            this.Roles.AddRange(roles?.Select(ar => new DisciplineRoleViewModel(ar, this.helper)).ToList() ?? Enumerable.Empty<DisciplineRoleViewModel>());
        }

        /// <summary>
        /// Roles are loaded and awaited before the role is selected, because the preselection is
        /// looked up in Roles; an id not found there leaves no role selected.
        /// </summary>
        private async Task Init(int? preselectedAssignmentAreaId, int? preselectedAssignmentRoleId)
        {
            // If the response has already been assigned to a role, get roles and preselect assignments.
            if (preselectedAssignmentAreaId != null && preselectedAssignmentRoleId != null)
            {
                // Get the organization that the area id belongs to.
                this.SelectedOrganization = this.helper.GetOrganizationFromAssignmentAreaId(preselectedAssignmentAreaId.Value);

                // Get roles.
                await this.GetRoles(this.SelectedOrganization.Id);

                // Select role.
                this.SelectedRole = this.Roles.FirstOrDefault(r => r.AssignmentRoleId == preselectedAssignmentRoleId.Value);
            }
            else
            {
                this.SelectedOrganization = null;
                await this.GetRoles(null);
                this.SelectedRole = null;
            }

            // The handler is attached only after preselection, so the organization set above does
            // not trigger a second role load.
            this.SelectedOrganizationChanged += async (s, selectedOrganizationId) =>
            {
                if (selectedOrganizationId != null)
                {
                    // Get roles.
                    await this.GetRoles(selectedOrganizationId.Value);
                }
            };
        }
    }
}
