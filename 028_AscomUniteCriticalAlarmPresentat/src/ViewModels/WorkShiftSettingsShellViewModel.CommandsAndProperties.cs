/*
 * Exposes the commands and bindable properties of a settings view model scoped to one selected
 * organization unit: teams, assignment roles, event escalations, zones, status notifications and a
 * set of unit-level switches. Many setters raise change notification and ask dependent commands to
 * re-query CanExecute, so button enablement follows the current edit state. Boolean unit settings
 * go through TrySaveBoolSetting, and the value its task yields is written back to the field
 * through Dispatcher. Changing SelectedOrganization either asks for confirmation while zone,
 * escalation or status-notification edits are pending, or goes straight to LeaveView, which drops
 * those edits and loads the new unit's assignment area. UpdateMessagingGroup reloads teams or
 * assignment roles only when a messaging-group notification touches data already loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Prism.Commands;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using CommonDialogHelpers = Ascom.Unite.Presentation.CommonDialogHelpers;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// Handles a messaging-group notification by refreshing only the parts of the screen that
        /// it affects; unrelated notifications cause no reload.
        /// </summary>
        private void UpdateMessagingGroup(NotificationData data)
        {
            // The raw NotificationData is parsed once, and both checks below read from the parsed
            // result.
            var notification = MessagingGroupNotification.Parse(data);

            // Teams reload only when the notification's team id matches a team already in the
            // local list, so changes to teams this screen never showed are ignored.
            if (teams.Any(team => team.Id == notification.TeamId))
                LoadTeams();

            // This may be null or empty; the check below treats both cases as "nothing affected".
            IEnumerable<int> assignmentRoleIdsAffected = notification.DisciplineAssignmentRoleIdsAffected;

            // Comparing with true turns a null sequence, where ?.Any() gives null, into false.
            if (assignmentRoleIdsAffected?.Any() == true)
            {
                // ToList takes a snapshot of the loaded ids. The AssignmentRoles getter rebuilds
                // its models on every read, so this avoids rebuilding them while Intersect
                // enumerates.
                var alreadyLoadedAssignmentRolesId = AssignmentRoles.Select(item => item.AssignmentRole.Id).ToList();

                // A reload happens if at least one id is shared. For example, affected {4, 9} and
                // loaded {1, 4} intersect in {4}, which triggers a reload; affected {7} gives an
                // empty result and no reload. The reload is queued through Dispatcher instead of
                // running inside this handler.
                if (assignmentRoleIdsAffected.Intersect(alreadyLoadedAssignmentRolesId).Any())
                    Dispatcher.BeginInvoke(() => LoadAssignmentRoles());
            }
        }
        
        #region Commands

        /// <summary>
        /// Get-only command properties can only be assigned in a constructor or initializer. The
        /// ones declared with a private setter can also be replaced from other members of this
        /// class.
        /// </summary>
        public DelegateCommand AddTeamCommand { get; }
        public DelegateCommand UpdateTeamCommand { get; }
        public DelegateCommand CancelEditTeamCommand { get; }

        public DelegateCommand ShowCommonSettingsCommand { get; }
        public DelegateCommand<TeamWithOptionalIconModel> EditTeamCommand { get; private set; }
        public DelegateCommand<TeamWithOptionalIconModel> DeleteTeamCommand { get; private set; }
        
        /// <summary>
        /// Select Icon file.
        /// </summary>
        public DelegateCommand UploadTeamIconCommand { get; }
        public DelegateCommand AddGroupTemplateCommand { get; }
        public DelegateCommand CopyShiftTemplatesCommand { get; }
        public DelegateCommand StartShiftSchedulerCommand { get; }
        public DelegateCommand StopShiftSchedulerCommand { get; }
        public DelegateCommand ClearPastShiftsCommand { get; }
        public DelegateCommand EditEventEscalationsCommand { get; }
        public DelegateCommand SaveEventEscalationsCommand { get; }
        public DelegateCommand CancelEventEscalationsCommand { get; }
        public DelegateCommand ClearAllEscalationsCommand { get; }
        public DelegateCommand CopyAssignmentRolesCommand { get; }
        public DelegateCommand CopyGeneralRolesCommand { get; }
        public DelegateCommand ChangeUnitAndLocationRolesOrderCommand { get; }
        public DelegateCommand ChangeGeneralRolesOrderCommand { get; }
        public DelegateCommand SaveRoleOrderCommand { get; }
        public DelegateCommand CancelRoleOrderCommand { get; private set; }
        public DelegateCommand<AssignmentRoleUiModel> MoveThisRoleUpCommand { get; private set; }
        public DelegateCommand<AssignmentRoleUiModel> MoveThisRoleDownCommand { get; private set; }

        /// <summary>
        /// Has no equality check, so every assignment, even to the same value, raises notification
        /// and refreshes the commands below.
        /// </summary>
        public bool EditEventEscalations
        {
            get => editEventEscalations;
            set
            {
                editEventEscalations = value;
                OnPropertyChanged(() => EditEventEscalations);
                // These commands are asked to re-query CanExecute whenever the escalation edit
                // flag changes, including the zone commands on ZoneSettings.
                EditEventEscalationsCommand.RaiseCanExecuteChanged();
                ClearAllEscalationsCommand.RaiseCanExecuteChanged();
                // The null-conditional calls skip the zone commands while ZoneSettings is not set.
                ZoneSettings?.SaveCommand.RaiseCanExecuteChanged();
                ZoneSettings?.EditCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Derived from the child view model and false while ZoneSettings is null.
        /// SelectedOrganization reads it to decide whether a confirmation is needed.
        /// </summary>
        public bool EditZones
        {
            get => ZoneSettings?.IsEditable ?? false;
        }
        
        /// <summary>
        /// True only while StatusNotifications exists and reports unsaved changes. It is false when
        /// StatusNotifications is null.
        /// </summary>
        public bool EditStatusNotifications
        {
            get => StatusNotifications?.IsDirty ?? false;
        }

        /// <summary>
        /// Entering or leaving role-order editing refreshes both change-order commands.
        /// </summary>
        public bool EditRoleOrder
        {
            get => editRoleOrder;
            set
            {
                editRoleOrder = value;
                OnPropertyChanged(() => EditRoleOrder);
                ChangeUnitAndLocationRolesOrderCommand.RaiseCanExecuteChanged();
                ChangeGeneralRolesOrderCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Refreshes SaveRoleOrderCommand, so saving becomes available once the order has been
        /// marked as changed.
        /// </summary>
        public bool AssignmentRolesOrderChanged
        {
            get => assignmentRolesOrderChanged;
            set
            {
                assignmentRolesOrderChanged = value;
                OnPropertyChanged(() => AssignmentRolesOrderChanged);
                SaveRoleOrderCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Gets the current assignment roles
        /// </summary>
        public IEnumerable<AssignmentRoleUiModel> AssignmentRoles
        {
            // Rebuilt on every read, with no caching; callers that enumerate it more than once
            // should materialize it first.
            get { return GetAllAssignmentRolesUiModel(); }
        }

        public ObservableCollection<AssignmentRoleUiModel> AssignmentRolesByUnit { get; }

        public ObservableCollection<AssignmentRoleUiModel> AssignmentRolesByLocation { get; }
        public ObservableCollection<AssignmentRoleUiModel> OnCallRoles { get; }
        public ObservableCollection<AssignmentRoleUiModel> GeneralRoles { get; }

        public ObservableCollection<EventEscalationUiModel> EventEscalations { get; }
        public StaticAssignUiModel StaticAssign { get; }

        public ZoneSettingsViewModel ZoneSettings
        {
            get { return zoneSettings; }
            set
            {
                zoneSettings = value;
                OnPropertyChanged(() => ZoneSettings);
            }
        }

        public StatusNotificationsViewModel StatusNotifications
        {
            get
            {
                return statusNotifications;
            }
            set
            {
                statusNotifications = value;
                OnPropertyChanged(() => StatusNotifications);
            }
        }

        public bool Errors
        {
            get => errors;
            set
            {
                errors = value;
                OnPropertyChanged(() => Errors);
            }
        }

        /// <summary>
        /// Notifies only on a real change. LeaveView sets this to false when no unit is selected.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged(() => IsEnabled);
                }
            }
        }

        public bool ExternalEscalationsExist
        {
            get
            {
                return externalEscalationsExist;
            }
            set
            {
                if (externalEscalationsExist != value)
                {
                    externalEscalationsExist = value;
                    OnPropertyChanged(() => ExternalEscalationsExist);
                }
            }
        }

        /// <summary>
        /// True when the application is not running with the in-process service, as read from
        /// ApplicationPropertiesSingleton.
        /// </summary>
        public bool IsUniteAdminClient
        {
            get
            {
                return !ApplicationPropertiesSingleton.Instance.UseInProcessService;
            }
        }

        /// <summary>
        /// Gives false until an assignment area for the unit has been loaded into
        /// CurrentAssignmentAreaForUnit.
        /// </summary>
        public bool IsHighLevelAssign
        {
            get
            {
                AssignmentAreaModel assignArea = CurrentAssignmentAreaForUnit;
                if (assignArea == null)
                    return false;

                // Only the organization kinds Site and Department count as high-level; any other
                // kind gives false.
                return assignArea.Organization.Kind.OneOf(OrganizationKindModel.Site, OrganizationKindModel.Department);
            }
        }

        /// <summary>
        /// Changing the value first persists it through SaveAutoLockMinutes and then notifies.
        /// Setting the same value saves nothing.
        /// </summary>
        public int AutoLockMinutes
        {
            get
            {
                return autoLockMinutes;
            }
            set
            {
                if (autoLockMinutes != value)
                {
                    autoLockMinutes = value;
                    SaveAutoLockMinutes();
                    OnPropertyChanged(nameof(AutoLockMinutes));
                }
            }
        }

        /// <summary>
        /// The object.Equals guard means the same instance is ignored. ObservableCollection
        /// compares by reference, so a new collection always notifies even when it holds the same
        /// items.
        /// </summary>
        public ObservableCollection<OrganizationModel> ActiveOrganizations
        {
            get
            {
                return activeOrganizations;
            }
            set
            {
                if (Equals(value, activeOrganizations))
                    return;
                
                activeOrganizations = value;
                OnPropertyChanged(() => ActiveOrganizations);
            }
        }

        /// <summary>
        /// Gets or sets the selected organizations.
        /// </summary>
        /// <value>
        /// The selected organizations.
        /// </value>
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return selectedOrganizations; }
            set
            {
                if (Equals(value, selectedOrganizations))
                    return;
                
                selectedOrganizations = value;
                OnPropertyChanged(() => SelectedOrganizations);
            }
        }

        /// <summary>
        /// Gets or sets the event levels.
        /// </summary>
        /// <value>
        /// The event levels.
        /// </value>
        public ObservableCollection<EventLevelModel> EventLevels
        {
            get { return eventLevels; }
            set
            {
                if (Equals(value, eventLevels))
                    return;

                eventLevels = value;
                OnPropertyChanged(() => EventLevels);
            }
        }

        /// <summary>
        /// Gets or sets the selected organization.
        /// </summary>
        /// <value>
        /// The selected organization.
        /// </value>
        public OrganizationUiModel SelectedOrganization
        {
            get { return selectedOrganization; }
            set
            {
                // Changing or clearing the selection while zones, escalations or status
                // notifications have unsaved edits asks the user first instead of leaving; on yes
                // LeaveView drops those edits.
                if (EditZones || EditEventEscalations || EditStatusNotifications)
                {
                    ConfirmLeaveView(value);
                    return;
                }

                // Runs only on the direct path, with no pending edits, so the unit chosen for
                // copying is cleared when the selection changes.
                CurrentUnitToCopy = null;

                LeaveView(value);
            }
        }

        /// <summary>
        /// Switches to a new selected unit, which may be null, and discards any pending edit state.
        /// The field is written before the edit checks, and the change is announced only after
        /// those edits are cleared.
        /// </summary>
        private void LeaveView(OrganizationUiModel selectedOrg)
        {
            selectedOrganization = selectedOrg;

            // EditZones reads ZoneSettings.IsEditable. Only the backing field is cleared here, so
            // no ZoneSettings change notification is raised at this point.
            if (EditZones)
            {
                zoneSettings = null;
            }

            if (EditEventEscalations)
            {
                // Goes through the property setter, so the escalation and zone commands re-query
                // CanExecute.
                EditEventEscalations = false;
            }

            if (StatusNotifications?.IsDirty ?? false)
            {
                StatusNotifications.Reset();
            }

            // The three permission flags are reset for every unit change, so an allowance granted
            // for the previous unit does not carry over.
            deletingShiftTemplatesIsAllowed = false;
            deactivatingShiftRuleDaysIsAllowed = false;
            deletingShiftRuleIsAllowed = false;

            OnPropertyChanged(() => SelectedOrganization);

            // A selected unit triggers loading of its assignment area. With no unit, the
            // organization selection is replaced by an empty collection.
            if (selectedOrganization != null)
            {
                GetAssignmentAreaForUnit(selectedOrganization);
            }
            else
            {
                SelectedOrganizations = new ObservableCollection<OrganizationModel>();
                // Without a unit the unit settings have nothing to save to.
                IsEnabled = false;
            }
        }

        public SiteModel SelectedSite
        {
            get
            {
                return selectedSite;
            }
            set
            {
                selectedSite = value;
                OnPropertyChanged(() => SelectedSite);
            }
        }

        /// <summary>
        /// Each tab flag is stored through SetProperty. None of these setters clears the other tab
        /// flags.
        /// </summary>
        public bool IsUnitAndLocationRolesTabSelected
        {
            get { return isUnitAndLocationRolesTabSelected; }
            set { SetProperty(ref isUnitAndLocationRolesTabSelected, value); }
        }

        public bool IsGeneralRolesTabSelected
        {
            get { return isGeneralRolesTabSelected; }
            set { SetProperty(ref isGeneralRolesTabSelected, value); }
        }

        public bool IsGeneralTabSelected
        {
            get { return isGeneralTabSelected; }
            set { SetProperty(ref isGeneralTabSelected, value); }
        }
        public bool IsLocationAssignmentsTabSelected
        {
            get { return isLocationAssignmentsTabSelected; }
            set { SetProperty(ref isLocationAssignmentsTabSelected, value); }
        }
        public bool IsShiftTabSelected
        {
            get { return isShiftTabSelected; }
            set { SetProperty(ref isShiftTabSelected, value); }
        }
        public bool IsStatusNotificationsTabSelected
        {
            get { return isStatusNotificationsTabSelected; }
            set { SetProperty(ref isStatusNotificationsTabSelected, value); }
        }

        public AssignmentAreaModel CurrentAssignmentAreaForUnit { get; private set; }

        /// <summary>
        /// Binds to the view produced by teamsViewSource rather than to the teams list itself.
        /// </summary>
        public ICollectionView Teams
        {
            get => teamsViewSource.View;
        }

        public ObservableCollection<EventLiteModel> OrganizationEvents { get; }
        
        /// <summary>
        /// Select the alert type dock.
        /// </summary>
        public Dock SelectedAlertTypeDock
        {
            get => alertTypeDock;
            set
            {
                // The setter never writes alertTypeDock itself. It hands the new and previous dock
                // to TrySaveAlertTypeDock, so the displayed value only changes if that method
                // updates it.
                if (alertTypeDock != value)
                {
                    TrySaveAlertTypeDock(value, alertTypeDock);
                }
            }
        }

        public List<GenericListItem<Dock>> SelectableAlertTypeDockings { get; private set; }

        /// <summary>
        /// A non-null event is saved as the default override together with the previous selection.
        /// The field and notification then update at once, whatever the save does.
        /// </summary>
        public EventLiteModel SelectedEvent
        {
            get => selectedEvent;
            set
            {
                // Clearing the selection with null skips the save entirely and only clears the
                // field.
                if (value != null)
                {
                    TrySaveDefaultOverrideEventId(value.Id, selectedEvent);
                }
                
                selectedEvent = value;
                OnPropertyChanged(() => SelectedEvent);
            }
        }

        /// <summary>
        /// A real change only opens a confirmation dialog; the backing field is not written before
        /// the user answers.
        /// </summary>
        public bool UsesAllAssignmentsTab
        {
            get => usesAllEventTypesTab;
            set
            {
                if (value != usesAllEventTypesTab)
                {
                    const string description = "You are about to change the usage of the general assignments tab for the current unit, which requires that all assignments are removed from the unit!";
                    CommonDialogHelpers.ShowConfirmationDialog(
                        "Change usage of general assignments",
                        description,
                        "Proceed to change usage of the general assignments?",
                        proceed =>
                        {
                            // The dialog result is a nullable bool, so a dismissed dialog (null)
                            // counts the same as a "no".
                            if (proceed.HasValue && proceed.Value)
                            {
                                TrySaveUsesAllAssignmentsTab(value, usesAllEventTypesTab);
                            }
                            else
                            {
                                // On cancel, the field is set to the old value, since value
                                // differs from it, and notification pushes any bound control back.
                                // For example, a checkbox ticked from false shows false again.
                                Dispatcher.BeginInvoke(() =>
                                {
                                    usesAllEventTypesTab = !value;
                                    OnPropertyChanged(() => UsesAllAssignmentsTab);
                                });
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Follows the same confirmation pattern as UsesAllAssignmentsTab, but the save receives
        /// only the new value.
        /// </summary>
        public bool ExpandRoomsInRoleBasedAssign
        {
            get => expandRoomsInRoleBasedAssign;
            set
            {
                if (value != expandRoomsInRoleBasedAssign)
                {
                    var description = "You are about to change the visibility of beds and toilets within other locations of the current unit. You will need to reload the assignments to see the change.";
                    // Turning the option off adds a warning that assignments specific to a bed or
                    // toilet will collapse into the assignment of the enclosing location.
                    if (!value)
                    {
                        description += " Any assignments specific to such a bed or toilet will be replaced by the assignment of the enclosing location.";
                    }

                    CommonDialogHelpers.ShowConfirmationDialog(
                        "Change visibility of beds and toilets",
                        description,
                        "Proceed to change the visibility of beds and toilets?",
                        proceed =>
                        {
                            if (proceed.HasValue && proceed.Value)
                            {
                                TrySaveExpandRoomsInRoleBasedAssign(value);
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(() =>
                                {
                                    expandRoomsInRoleBasedAssign = !value;
                                    OnPropertyChanged(() => ExpandRoomsInRoleBasedAssign);
                                });
                            }
                        });
                }
            }
        }

        /// <summary>
        /// A confirmation is shown only when scheduling is being switched off while teams exist.
        /// Every other set, including turning it on, switching it off with no teams, or repeating
        /// the current value, saves directly in the else branch.
        /// </summary>
        public bool AllowScheduling
        {
            get => allowScheduling;
            set
            {
                if (value != allowScheduling && !value && teams.Any())
                {
                    const string description = "You are about to disallow the scheduling page. Doing so will result in the teams being removed.";
                    CommonDialogHelpers.ShowConfirmationDialog("Disallow scheduling page", description, "Proceed?", async proceed =>
                    {
                        // On yes, the field takes whatever the save returns. On no, it takes
                        // !value, which is the previous value.
                        if (proceed.HasValue && proceed.Value)
                            allowScheduling = await TrySaveBoolSetting(nameof(AllowScheduling), allowScheduling, value);
                        else
                            allowScheduling = !value;
                        
                        // The notification is queued through Dispatcher because this callback
                        // awaits between steps.
                        Dispatcher.BeginInvoke(() => { OnPropertyChanged(nameof(AllowScheduling)); });

                        // Checks the stored outcome, not the request. For example, true set to
                        // false, confirmed, and saved as false removes the RoleV2 teams. A cancel
                        // leaves the field true and removes nothing.
                        if (!allowScheduling)
                        {
                            RemoveAllRoleV2Teams();

                            // Starting at the scheduling page is also switched off and saved,
                            // since that page is no longer allowed.
                            if (startAtSchedulingPage)
                            {
                                startAtSchedulingPage = await TrySaveBoolSetting(nameof(StartAtSchedulingPage), startAtSchedulingPage, false);
                                Dispatcher.BeginInvoke(() => { OnPropertyChanged(nameof(StartAtSchedulingPage)); });
                            }
                        }
                    });
                }
                else
                {
                    // The continuation reads task.Result after the task has finished. The field
                    // and notification are then applied through Dispatcher.
                    TrySaveBoolSetting(nameof(AllowScheduling), allowScheduling, value).ContinueWith(task =>
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            allowScheduling = task.Result;
                            OnPropertyChanged(nameof(AllowScheduling));
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Saved only while scheduling is allowed. Otherwise the set is dropped with no save and no
        /// notification.
        /// </summary>
        public bool StartAtSchedulingPage
        {
            get => startAtSchedulingPage;
            set
            {
                if (allowScheduling)
                {
                    TrySaveBoolSetting(nameof(StartAtSchedulingPage), startAtSchedulingPage, value).ContinueWith(task =>
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            startAtSchedulingPage = task.Result;
                            OnPropertyChanged(nameof(StartAtSchedulingPage));
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Has no equality check, so every set triggers a save. The field ends up as the value the
        /// save task yields, not simply the requested one. The three self-assign tab switches below
        /// work the same way.
        /// </summary>
        public bool DisableAvailabilityCheck
        {
            get => disableAvailabilityCheck;
            set
            {
                TrySaveBoolSetting(nameof(DisableAvailabilityCheck), disableAvailabilityCheck, value).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        disableAvailabilityCheck = task.Result;
                        OnPropertyChanged(nameof(DisableAvailabilityCheck));
                    });
                });
            }
        }

        public bool DisableSelfAssignTeamsTab
        {
            get => disableSelfAssignTeamsTab;
            set
            {
                TrySaveBoolSetting(nameof(DisableSelfAssignTeamsTab), disableSelfAssignTeamsTab, value).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        disableSelfAssignTeamsTab = task.Result;
                        OnPropertyChanged(nameof(DisableSelfAssignTeamsTab));
                    });
                });
            }
        }

        public bool DisableSelfAssignLocationRolesTab
        {
            get => disableSelfAssignLocationRolesTab;
            set
            {
                TrySaveBoolSetting(nameof(DisableSelfAssignLocationRolesTab), disableSelfAssignLocationRolesTab, value).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        disableSelfAssignLocationRolesTab = task.Result;
                        OnPropertyChanged(nameof(DisableSelfAssignLocationRolesTab));
                    });
                });
            }
        }

        public bool DisableSelfAssignUnitRolesTab
        {
            get => disableSelfAssignUnitRolesTab;
            set
            {
                TrySaveBoolSetting(nameof(DisableSelfAssignUnitRolesTab), disableSelfAssignUnitRolesTab, value).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        disableSelfAssignUnitRolesTab = task.Result;
                        OnPropertyChanged(nameof(DisableSelfAssignUnitRolesTab));
                    });
                });
            }
        }

        /// <summary>
        /// Every assignment replaces the team's MessagingGroup with a new model whose CallId is
        /// empty. It then notifies the properties derived from the current team.
        /// </summary>
        public TeamWithOptionalIconModel CurrentTeam
        {
            get => currentTeam;
            set
            {
                currentTeam = value;
                currentTeam.MessagingGroup = new MessagingGroupModel() { CallId = string.Empty };
                OnPropertyChanged(() => CurrentTeam);
                OnPropertyChanged(() => CurrentTeamName);
                OnPropertyChanged(() => TeamIsEditing);
                OnPropertyChanged(() => TeamCreateOrUpdateHeader);
                // Both the add and update commands are refreshed because their state depends on
                // which team is current.
                AddTeamCommand.RaiseCanExecuteChanged();
                UpdateTeamCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Changing the icon refreshes the add and update commands.
        /// </summary>
        public TeamWithOptionalIconModel CurrentTeamIcon
        {
            get => currentTeamIcon;
            set
            {
                currentTeamIcon = value;
                OnPropertyChanged(() => CurrentTeamIcon);
                AddTeamCommand.RaiseCanExecuteChanged();
                UpdateTeamCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// An id above zero marks an existing team. For example, Id 0 counts as a new team and the
        /// header reads "Create team".
        /// </summary>
        public bool TeamIsEditing => CurrentTeam != null && CurrentTeam.Id > 0;

        public string TeamCreateOrUpdateHeader => TeamIsEditing ? "Update team" : "Create team";

        /// <summary>
        /// The check is case-insensitive in the current culture and skips the team with the same
        /// id. For example, with "ICU" stored as id 3, a new team named "icu" is a duplicate, but
        /// team 3 keeping "ICU" is not.
        /// </summary>
        public bool NameIsDuplicate => teams.Any(t => t.Id != CurrentTeam?.Id && t.Name.Equals(CurrentTeamName, StringComparison.CurrentCultureIgnoreCase));
        
        /// <summary>
        /// Reads and writes the name directly on the current team model.
        /// </summary>
        public string CurrentTeamName
        {
            get => currentTeam.Name;
            set
            {
                currentTeam.Name = value;
                OnPropertyChanged(() => CurrentTeamName);
                // NameIsDuplicate is re-announced because it is derived from the name just
                // changed.
                OnPropertyChanged(nameof(NameIsDuplicate));
                AddTeamCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// False while no weekday coordinator exists. Otherwise true only when no weekday is left
        /// free.
        /// </summary>
        public bool AllDaysAreCoveredByShifts => weekdaySelectionCoordinator != null && !weekdaySelectionCoordinator.IsAnyWeekDayFree();
        #endregion
    }
}
