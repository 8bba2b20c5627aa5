/*
 * Manages the assignment roles in the work-shift settings: it builds role models with their event
 * levels, switches read-only state when escalation editing starts or stops, copies roles from
 * another unit or organization, and reacts to pub/sub notifications. Copying is split in two
 * steps. Each Try... method runs server checks and asks the user to confirm, then calls the
 * matching Copy... method. That method sets a busy flag, calls the facade and reloads roles in a
 * continuation on the UI synchronization context. Notification handlers reload everything when
 * another originator made the change, but only refilter when this session made it.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Services.Commands.Queries.Assign;
using Ascom.Unite.Services.Commands.Queries.MessagingGroups;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel
    {
        /// <summary>
        /// Creates a fresh model for each input role and fills its EventLevels from every
        /// escalation's levels for that role id. It then appends one extra role that collects the
        /// levels returned for id 0. For example, two roles produce three models, and the last one
        /// has no Id set.
        /// </summary>
        private IEnumerable<AssignmentRoleModel> BuildAssignmentRoles(IEnumerable<AssignmentRoleModel> roles, IEnumerable<EventEscalationUiModel> escalations)
        {
            var result = new List<AssignmentRoleModel>();

            // The escalations are enumerated once per role and once more for the extra role, so
            // they are turned into a list once to avoid re-running a deferred sequence.
            var eventEscalations = escalations as IList<EventEscalationUiModel> ?? escalations.ToList();
            foreach (var role in roles)
            {
                var newRole = new AssignmentRoleModel();
                // Levels are added to the new model, not to the input role, so the caller's roles
                // keep their original EventLevels.
                AssignmentRoleConverter.Populate(role, newRole);

                foreach (var escalation in eventEscalations)
                {
                    escalation.GetEventLevelsForRole(newRole.Id).ForEach(el => newRole.EventLevels.Add(el));
                }

                result.Add(newRole);
            }

            // Holds the levels that GetEventLevelsForRole returns for id 0. It is tied to the
            // current unit's assignment area through AssignmentAreaId.
            var dummyRoleForPreviousLevels = new AssignmentRoleModel();
            // CurrentAssignmentAreaForUnit must be non-null here, or this line throws.
            dummyRoleForPreviousLevels.AssignmentAreaId = CurrentAssignmentAreaForUnit.Id;
            foreach (var escalation in eventEscalations)
            {
                escalation.GetEventLevelsForRole(0).ForEach(el => dummyRoleForPreviousLevels.EventLevels.Add(el));
            }
            result.Add(dummyRoleForPreviousLevels);

            return result;
        }

        /// <summary>
        /// Re-queries CanExecute on six commands so their buttons follow the new
        /// EditEventEscalations value, then updates the editable state of rows.
        /// </summary>
        private void UpdateAssignmentRoleState()
        {
            EditEventEscalationsCommand.RaiseCanExecuteChanged();
            SaveEventEscalationsCommand.RaiseCanExecuteChanged();
            CancelEventEscalationsCommand.RaiseCanExecuteChanged();
            ClearAllEscalationsCommand.RaiseCanExecuteChanged();
            ChangeUnitAndLocationRolesOrderCommand.RaiseCanExecuteChanged();
            ChangeGeneralRolesOrderCommand.RaiseCanExecuteChanged();

            // Role rows become read-only while escalations are being edited, and escalation rows
            // become read-only when they are not, so the two sides are never editable at the same
            // time.
            AssignmentRolesByLocation.ForEach(role => role.IsReadOnly = EditEventEscalations);
            AssignmentRolesByUnit.ForEach(role => role.IsReadOnly = EditEventEscalations);
            EventEscalations.ForEach(ee =>
            {
                ee.IsReadonly = !EditEventEscalations;
                // Raises change notifications for every property so bindings pick up the new
                // IsReadonly and anything derived from it.
                ee.RaiseAllPropertiesChanged();
            });
        }

        /// <summary>
        /// Does nothing without a selected source unit. It refuses to copy if existing location or
        /// unit roles are in a messaging group or have current assignments, because the copy
        /// deletes them.
        /// </summary>
        private void TryCopyAssignmentRolesFromUnit()
        {
            if (CurrentUnitToCopy == null)
            {
                return;
            }

            //validate if we can copy the roles - both Locations and Units must have no messaging groups and no active assignments
            var roleIdsToCheck = AssignmentRolesByLocation.Where(item => item.AssignmentRole != null).Select(item => item.AssignmentRole.Id)
                .Union(AssignmentRolesByUnit.Where(item => item.AssignmentRole != null).Select(item => item.AssignmentRole.Id)).ToList();

            // Rows without an AssignmentRole are skipped, so with no real roles both server checks
            // are skipped.
            if (roleIdsToCheck.Any())
            {
                var query = new MessagingGroupsMiniQuery(new MessagingGroupsFilter { AssignmentRoleIds = roleIdsToCheck });
                // .Result blocks the calling thread until the query completes.
                var miniQueryResult = CommandFacade.SendQuery<Services.Commands.QueryResults.MessagingGroups.MessagingGroupsMiniQueryResult>(query).Result;
                // A null or faulted result is treated as passing this check, so the copy can
                // continue.
                if (miniQueryResult != null && !miniQueryResult.IsFaulted && miniQueryResult.Items.Any())
                {
                    CommonDialogHelpers.ShowInformationDialog(() => "Copy roles", () => "The unit has roles that are included in a team. As these roles cannot be deleted, copy of roles and redirection chains from another unit is not allowed.", ModalDialogIconType.Error);

                    return;
                }

                // Assignments are checked only within the current unit's assignment area.
                var assignQuery = new CurrentlyAssignedUsersWithRolesQuery { AssignmentAreaId = CurrentAssignmentAreaForUnit.Id, AssignmentRoleIds = roleIdsToCheck };
                var assignQueryResult = CommandFacade.SendQuery<Services.Commands.QueryResults.Assign.CurrentlyAssignedUsersWithRolesQueryResult>(assignQuery).Result;
                // Unlike the messaging-group result, this result is not null-checked before Items
                // is read.
                if (assignQueryResult.Items.Any())
                {
                    CommonDialogHelpers.ShowInformationDialog(() => "Copy roles", () => "The unit has roles with active assignments.  As these roles cannot be deleted, copy of roles and redirection chains from another unit is not allowed.", ModalDialogIconType.Error);

                    return;
                }
            }

            //show message for confirmation
            if (AssignmentRolesByLocation.Count > 2 || AssignmentRolesByUnit.Count > 2)
            {
                // Confirmation is asked only when either list has more than two rows. For example,
                // 3 location rows and 1 unit row show the dialog, while 2 and 2 copy at once.
                CommonDialogHelpers.ShowConfirmationDialog("Copy roles"
                                                           , "Copying roles and redirection chains from another unit will delete " +
                                                             "all the current roles and chains!"
                                                           , "Do you want to proceed?"
                                                           , (bool? result) =>
                                                           {
                                                               // A null result (dialog dismissed) and false both
                                                               // cancel the copy.
                                                               if (result.HasValue && result.Value)
                                                               {
                                                                   CopyAssignmentRolesFromUnit();
                                                               }
                                                           });
            }
            else
            {
                CopyAssignmentRolesFromUnit();
            }
        }

        /// <summary>
        /// Same flow as TryCopyAssignmentRolesFromUnit, but for general and on-call roles. It is
        /// still guarded by CurrentUnitToCopy, and assignments are still checked against the unit's
        /// assignment area.
        /// </summary>
        private void TryCopyGeneralRolesFromOrganization()
        {
            if (CurrentUnitToCopy == null)
            {
                return;
            }

            //validate if we can copy the roles - both general and on-call roles must have no messaging groups and no active assignments
            var roleIdsToCheck = GeneralRoles.Where(item => item.AssignmentRole != null).Select(item => item.AssignmentRole.Id)
                .Union(OnCallRoles.Where(item => item.AssignmentRole != null).Select(item => item.AssignmentRole.Id)).ToList();

            if (roleIdsToCheck.Any())
            {
                // Both role lists are checked together, so a single team membership in either list
                // blocks the copy.
                var query = new MessagingGroupsMiniQuery(new MessagingGroupsFilter { AssignmentRoleIds = roleIdsToCheck });
                var miniQueryResult = CommandFacade.SendQuery<Services.Commands.QueryResults.MessagingGroups.MessagingGroupsMiniQueryResult>(query).Result;
                if (miniQueryResult != null && !miniQueryResult.IsFaulted && miniQueryResult.Items.Any())
                {
                    CommonDialogHelpers.ShowInformationDialog(() => "Copy general roles", () => "The organization has general roles that are included in a team. As these roles cannot be deleted, copy of general roles from another organization is not allowed.", ModalDialogIconType.Error);

                    return;
                }

                // As in the unit flow, an assignment anywhere in the current unit's area for any
                // of these role ids blocks the copy.
                var assignQuery = new CurrentlyAssignedUsersWithRolesQuery { AssignmentAreaId = CurrentAssignmentAreaForUnit.Id, AssignmentRoleIds = roleIdsToCheck };
                var assignQueryResult = CommandFacade.SendQuery<Services.Commands.QueryResults.Assign.CurrentlyAssignedUsersWithRolesQueryResult>(assignQuery).Result;
                if (assignQueryResult.Items.Any())
                {
                    CommonDialogHelpers.ShowInformationDialog(() => "Copy general roles", () => "The organization has general roles with assignments.  As these roles cannot be deleted, copy of general roles from another organization is not allowed.", ModalDialogIconType.Error);

                    return;
                }
            }

            //show message for confirmation
            if (GeneralRoles.Count > 2 || OnCallRoles.Count > 2)
            {
                // With two or fewer rows in both lists the copy runs without confirmation.
                CommonDialogHelpers.ShowConfirmationDialog("Copy general roles"
                                                           , "Copying general roles from another organization will delete " +
                                                             "all the current general roles!"
                                                           , "Do you want to proceed?"
                                                           , (bool? result) =>
                                                           {
                                                               if (result.HasValue && result.Value)
                                                               {
                                                                   // Only an explicit true from the dialog starts the
                                                                   // copy.
                                                                   CopyGeneralRolesFromOrganization();
                                                               }
                                                           });
            }
            else
            {
                CopyGeneralRolesFromOrganization();
            }
        }

        /// <summary>
        /// The null check is repeated because this also runs from the confirmation callback. The
        /// busy flag is keyed by this method's name and cleared in the continuation on both paths.
        /// </summary>
        private void CopyAssignmentRolesFromUnit()
        {
            if (CurrentUnitToCopy == null)
            {
                return;
            }

            BusyWaiter.SetBusyState(nameof(CopyAssignmentRolesFromUnit), true);
            // Sends the selected source unit's id and the current organization's id, and the
            // server copies into that organization.
            UserAssignmentFacade.Instance.CopyAssignmentRolesFromOrganization(CurrentUnitToCopy.Id, CurrentAssignmentAreaForUnit.Organization.Id)
                .ContinueWith(task =>
                {
                    // On failure the reload runs in the dialog's callback, so the view shows
                    // whatever state the server has after the partial or failed copy.
                    if (task.IsFaulted)
                    {
                        CommonDialogHelpers.ShowInformationDialog("Save error".ToString
                                                                  , "Server error occured when copying assignment roles.".ToString
                                                                  , ModalDialogIconType.Error
                                                                  , () =>
                                                                  {
                                                                      LoadAssignmentRoles();
                                                                  });
                    }
                    else
                    {
                        LoadAssignmentRoles();
                        // Of the two copy paths, only this one tells the user that shift
                        // activation is needed.
                        InformAboutShiftActivationNeeded();
                    }

                    // The continuation runs on the UI context captured when the call was made, so
                    // touching the busy state and models from here stays on that thread.
                    BusyWaiter.SetBusyState(nameof(CopyAssignmentRolesFromUnit), false);
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Mirrors CopyAssignmentRolesFromUnit for general roles, but has no shift-activation
        /// message on success.
        /// </summary>
        private void CopyGeneralRolesFromOrganization()
        {
            if (CurrentUnitToCopy == null)
            {
                return;
            }

            BusyWaiter.SetBusyState(nameof(CopyGeneralRolesFromOrganization), true);
            // Uses the same source and target ids as the unit copy; only the facade method
            // differs.
            UserAssignmentFacade.Instance.CopyGeneralRolesFromOrganization(CurrentUnitToCopy.Id, CurrentAssignmentAreaForUnit.Organization.Id)
                .ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        // The error dialog's callback reloads roles so the view matches the server
                        // after a failed copy.
                        CommonDialogHelpers.ShowInformationDialog("Save error".ToString
                                                                  , "Server error occured when copying general roles.".ToString
                                                                  , ModalDialogIconType.Error
                                                                  , () =>
                                                                  {
                                                                      LoadAssignmentRoles();
                                                                  });
                    }
                    else
                    {
                        LoadAssignmentRoles();
                    }

                    BusyWaiter.SetBusyState(nameof(CopyGeneralRolesFromOrganization), false);
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// When another originator added a role, local models are stale and need a full reload.
        /// When this session added it, the local state already holds it and only the user-role
        /// filter is refreshed.
        /// </summary>
        private void OnAssignmentRoleAdded(NotificationData data)
        {
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                LoadAssignmentRoles();
            }
            else
            {
                FilterUserRoles();
            }
        }

        /// <summary>
        /// Same originator rule as OnAssignmentRoleAdded, applied to deletions.
        /// </summary>
        private void OnAssignmentRoleDeleted(NotificationData data)
        {
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                LoadAssignmentRoles();
            }
            else
            {
                FilterUserRoles();
            }
        }

        /// <summary>
        /// For this session's own updates it also rechecks external event names, since an update
        /// can change names they rely on.
        /// </summary>
        private void OnAssignmentRoleUpdated(NotificationData data)
        {
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                LoadAssignmentRoles();
            }
            else
            {
                FilterUserRoles();
                CheckNamesOfExternalEvents();
            }
        }

        /// <summary>
        /// Refetches the assignment area only when the notification concerns the current area and
        /// came from another originator; any other case just refreshes the organization list.
        /// </summary>
        private void OnAssignmentAreaChanged(NotificationData data)
        {
            var assignmentAreaChangedNotification = AssignmentAreaNotification.Parse(data);

            // Parse may return null, and with no current area the ?. makes the id comparison
            // false, so both cases go to the else branch.
            if (assignmentAreaChangedNotification != null && assignmentAreaChangedNotification.AssignmentAreaId == CurrentAssignmentAreaForUnit?.Id
                && assignmentAreaChangedNotification.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                //update AssignmentArea
                BusyWaiter.SetBusyState(nameof(OnAssignmentAreaChanged), true);
                var toMainContext = TaskScheduler.FromCurrentSynchronizationContext();
                // Three continuations run in sequence on the UI context: set the area, clear the
                // busy flag, then refresh the organizations. None passes continuation options, so
                // each runs even if the previous task faulted.
                UserAssignmentFacade.Instance.GetAssignmentArea(CurrentAssignmentAreaForUnit.Id)
                    .ContinueWith(task => SetCurrentAssignmentAreaFromTaskResult(task), toMainContext) //update CurrentArea
                    .ContinueWith(task => BusyWaiter.SetBusyState(nameof(OnAssignmentAreaChanged), false), toMainContext)
                    .ContinueWith(task => GetOrganizationsWithAssignmentAreaBySite(selectedSite), toMainContext); //update OrganizationItem.AssignmentAreaId
            }
            else
            {
                GetOrganizationsWithAssignmentAreaBySite(selectedSite);
            }
        }

        private void UpdateAssignmentRoleNamesFromUserRoles()
        {
            // Copies each role row's name from its matching user role. First throws if no user
            // role has the row's UserRole_Id.
            GetAllAssignmentRolesUiModel().Where(model => model.AssignmentRole != null)
                .ForEach(model => model.Name = AllUserRoles.First(item => item.Id == model.AssignmentRole.UserRole_Id).Name);
        }

        /// <summary>
        /// Reloads roles only when a current area exists and the notification's first CatchNet
        /// procedure belongs to that area's organization. Later procedures in the list are not
        /// checked.
        /// </summary>
        private void RefreshCatchNetProcedureFromPubSub(NotificationData data)
        {
            if (CurrentAssignmentAreaForUnit == null)
            {
                return;
            }

            var catchNetNotification = CatchNetNotification.Parse(data);

            // An empty procedure list returns before First() is called, so it cannot throw here.
            if (!catchNetNotification.CatchNetProcedures.Any() ||
                catchNetNotification.CatchNetProcedures.First().OrganizationId != CurrentAssignmentAreaForUnit.Organization.Id)
            {
                return;
            }

            LoadAssignmentRoles();
        }

        /// <summary>
        /// The default null lets this be called directly as well as from a notification.
        /// </summary>
        private async Task RefreshCompetenceCredentials(NotificationData data = null)
        {
            CompetenceCredential = await CredentialFacade.Instance.GetAssignorCompetenceCredential();
        }

        /// <summary>
        /// Continuation of LoadAssignmentRoles. On success it rebuilds roles and escalations and
        /// leaves edit mode. On fault it keeps the current models. In both cases it clears the busy
        /// flag that LoadAssignmentRoles uses.
        /// </summary>
        private void OnAssignmentRolesLoaded(Task<IEnumerable<AssignmentRoleModel>> task)
        {
            if (!task.IsFaulted)
            {
                // Reordering runs only if some role still has SortOrder 0. For example, orders 1,
                // 0, 2 are reordered, while 1, 2, 3 are used as given.
                var sortedTask = task.Result.Any(role => role.SortOrder == 0) ? OrderAssignmentRoles(task.Result) : task.Result;
                // Blocks until the organization's CatchNet procedures arrive, so they are stored
                // before the models are built.
                catchNetProcedures = AlarmManagementFacade.Instance.GetCatchNetProceduresByOrganization(SelectedOrganization.Id).Result;
                BuildAssignmentRolesAndEventEscalations(sortedTask);
                GetEventLevels();
                CheckNamesOfExternalEvents();
                // Edit mode is switched off after a reload so the new models start in the
                // non-editing state.
                EditEventEscalations = false;

                OnPropertyChanged(nameof(HasMultipleShifts));
            }

            BusyWaiter.SetBusyState(nameof(LoadAssignmentRoles), false);
        }

        /// <summary>
        /// Passes this view model into each row model so rows can reach the shell.
        /// </summary>
        private AssignmentRoleUiModel CreateAssignmentRoleUiModel(AssignmentRoleModel role)
        {
            return new AssignmentRoleUiModel(this, role);
        }
    }
}
