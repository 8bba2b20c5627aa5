using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// The competence credentials of the logged-in user.
        /// </summary>
        public IEnumerable<UserCompetenceCredentialContract> CompetenceCredential { get; private set; }

        /// <summary>
        /// The assignment areas of the selected site's units.
        /// </summary>
        private IEnumerable<AssignmentAreaModel> AllAssignmentAreasInOrganization => activeAssignmentAreas;

        /// <summary>
        /// Reloads the unit's assignment roles; OnAssignmentRolesLoaded rebuilds the role lists and
        /// the escalations from them.
        /// </summary>
        public void LoadAssignmentRoles()
        {
            if (CurrentAssignmentAreaForUnit == null)
            {
                return;
            }

            BusyWaiter.SetBusyState(nameof(LoadAssignmentRoles), true);
            UserAssignmentFacade.Instance.GetAssignmentRolesByAssignmentArea(CurrentAssignmentAreaForUnit.Id)
                .ContinueWith(OnAssignmentRolesLoaded, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Puts each role in the list its type belongs to (the same lists the order commands work
        /// on), in sort order, and builds the event escalations from them.
        /// </summary>
        private void BuildAssignmentRolesAndEventEscalations(IEnumerable<AssignmentRoleModel> roles)
        {
            OnCallRoles.Clear();
            GeneralRoles.Clear();
            AssignmentRolesByUnit.Clear();
            AssignmentRolesByLocation.Clear();

            bool Add(AssignmentRoleUiModel uiRole, IEnumerable<AssignmentRoleUiModel> collection)
            {
                ((Collection<AssignmentRoleUiModel>)collection).Add(uiRole);
                return true;
            }

            foreach (var role in roles.OrderBy(role => role.SortOrder))
            {
                ApplyOnThisSelectedCollection(CreateAssignmentRoleUiModel(role), Add);
            }

            // Each list ends with the row a new role of its type is added through.
            foreach (var type in new[] { AssignmentRoleTypeEnumModel.OnCall, AssignmentRoleTypeEnumModel.General, AssignmentRoleTypeEnumModel.UnitMemberRole, AssignmentRoleTypeEnumModel.Location })
            {
                ApplyOnThisSelectedCollection(new AssignmentRoleCreatorUiModel(this) { AssignmentRoleType = type }, Add);
            }

            if (CurrentAssignmentAreaForUnit != null)
            {
                BuildEventEscalations(AssignmentRoles.ToList(), (EventLevels ?? new ObservableCollection<EventLevelModel>()).ToList());
                SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit();
            }

            UpdateAssignmentRoleState();
            FilterUserRoles();
        }

        /// <summary>
        /// User roles are read for the site's units, so a site without assignment areas has none
        /// to refresh.
        /// </summary>
        private async void RefreshUserRoles(NotificationData data)
        {
            if (!AllAssignmentAreasInOrganization.Any())
            {
                return;
            }

            await GetUserRolesIfNecessary();
            FilterUserRoles();
        }

        /// <summary>
        /// A change of shift type resets the unit's shifts and assignments, so it is confirmed
        /// first; on refusal the selector shows the unit's strategy again.
        /// </summary>
        private void TryChangeAreaShiftType(WorkShiftStrategy newStrategy, WorkShiftStrategy oldStrategy)
        {
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.AssignmentType.Change.Title", "Organizations.AssignmentType.Change.Statement", "Organizations.AssignmentType.Change.Question", result =>
            {
                if (result == true)
                {
                    ChangeAreaShiftType(newStrategy, oldStrategy);
                }
                else
                {
                    OnPropertyChanged(() => Strategy);
                }
            });
        }

        /// <summary>
        /// Unit and location roles are copied between units with the same shift strategy.
        /// </summary>
        private bool IsUnitAndLocationRolesCopySource(AssignmentAreaModel area)
        {
            return CurrentAssignmentAreaForUnit != null && area.WorkShiftStrategy == CurrentAssignmentAreaForUnit.WorkShiftStrategy;
        }
    }
}
