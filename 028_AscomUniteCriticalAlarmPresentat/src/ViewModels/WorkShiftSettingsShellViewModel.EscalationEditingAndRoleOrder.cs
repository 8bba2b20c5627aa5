/*
 * Lets a user edit, clear and save the escalation chains for each event, and reorder assignment
 * roles within their type groups, keeping the view model's collections in step with the server.
 * Escalation editing starts in SetEditEventEscalations and ends with a cancel or a confirmed save.
 * SaveEventEscalations sends the roles built from EventEscalations, then reloads catch net
 * procedures, roles and event levels. Moving a role swaps it with a neighbour in one of four
 * collections chosen by role type, adjusts their SortOrder values and flags the order as changed;
 * SaveEditedAssignmentRoles then saves AssignmentRoles and numbers any role still at SortOrder
 * zero. Server continuations run on the synchronization context captured when each call starts, so
 * these methods belong on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        public void UpdateCatchnetWarningMessageOnSave()
        {
            // The message is set only when some escalation has no catch net role; an empty
            // EventEscalations gives null, so no warning appears.
            AddSaveEventLevelsMessage = EventEscalations.Any(e1 => e1.SelectedRolesLevel4.Count() <= 0) ? "For each event, at least one option must be selected at the Catch net level." : null;
        }

        public void InformAboutShiftActivationNeeded()
        {
            // A null CurrentAssignmentAreaForUnit makes the comparison false, so the reminder is
            // still shown.
            if (CurrentAssignmentAreaForUnit?.WorkShiftStrategy == WorkShiftStrategy.SeparateRolesStrategy)
                return;

            CommonDialogHelpers.ShowInformationDialog(
                () => "Shift activation needed".ToString(),
                () => "Do not forget to update the shift to activate the changes.".ToString(),
                iconType: ModalDialogIconType.Information);
        }

        private void SetEditEventEscalations()
        {
            EditEventEscalations = true;

            // Rebuilds from the current AssignmentRoles and EventLevels so the edit starts from
            // what is displayed.
            BuildEventEscalations(AssignmentRoles.ToList(), EventLevels.ToList());

            UpdateAssignmentRoleState();
        }

        private void CancelEditEventEscalations()
        {
            EditEventEscalations = false;

            // Roles are rebuilt from GetAllAssignmentRoles before the escalations, so the
            // escalations are rebuilt from those roles rather than from the edited ones.
            BuildAssignmentRolesAndEventEscalations(GetAllAssignmentRoles().ToList());

            BuildEventEscalations(AssignmentRoles.ToList(), EventLevels.ToList());

            UpdateAssignmentRoleState();
        }

        private void SaveEventEscalationsConfirmation()
        {
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Settings_Role_SaveEscalations_Title", "Settings_Role_SaveEscalations_Statement", "Settings_Role_SaveEscalations_Question", result =>
            {
                // A dismissed dialog (null) is treated like an explicit No; only true saves.
                if (result == null || result == false)
                    return;

                SaveEventEscalations();
            });
        }

        private void SaveEventEscalations()
        {
            // The busy key is the method name, and the continuation clears the same key in both
            // outcomes.
            BusyWaiter.SetBusyState(nameof(SaveEventEscalations));

            if (IsWebAssign)
                EventEscalations.ForEach(a => a.SelectAllOnShift());

            // Each role model is built from the edited escalations. For web assign, every chain
            // has just been set to "All on shift".
            var rolesList = BuildAssignmentRoles(GetAllAssignmentRoles(), EventEscalations).ToList();

            UserAssignmentFacade.Instance.UpdateAssignmentRoles(rolesList).ContinueWith(
                task =>
                {
                    if (!task.IsFaulted)
                    {
                        EditEventEscalations = false;

                        // Blocks on the catch net fetch so the procedures are current before the
                        // rebuild below uses the server's returned roles.
                        catchNetProcedures = AlarmManagementFacade.Instance.GetCatchNetProceduresByOrganization(SelectedOrganization.Id).Result;

                        BuildAssignmentRolesAndEventEscalations(task.Result);

                        // Starts another asynchronous fetch that rebuilds the escalations again
                        // once the event levels arrive.
                        GetEventLevels();

                        ChangeUnitAndLocationRolesOrderCommand.RaiseCanExecuteChanged();
                    }
                    else
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            () => "Save error".ToString(),
                            () => "Server error occured when saving assignment escalations.".ToString(),
                            iconType: ModalDialogIconType.Error,
                            callback: () =>
                            {
                                // Runs only after the error dialog closes, restoring the
                                // escalations from the unchanged roles and levels.
                                BuildEventEscalations(AssignmentRoles.ToList(), EventLevels.ToList());
                            });

                        // Leaves edit mode at once, without waiting for the dialog.
                        EditEventEscalations = false;
                    }

                    UpdateAssignmentRoleState();

                    BusyWaiter.SetBusyState(nameof(SaveEventEscalations), false);
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void GetEventLevels()
        {
            // Dereferences CurrentAssignmentAreaForUnit, so an assignment area must already be
            // selected.
            UserAssignmentFacade.Instance.GetEventLevelsByAssignmentArea(CurrentAssignmentAreaForUnit.Id).ContinueWith(task1 =>
            {
                // A faulted fetch leaves EventLevels and the escalations unchanged and shows
                // nothing.
                if (!task1.IsFaulted)
                {
                    EventLevels = new ObservableCollection<EventLevelModel>(task1.Result.ToList());
                    
                    // Wraps fresh role models rather than reusing AssignmentRoles, so the
                    // escalations follow the latest role data.
                    var assignmentRolesUiModels = GetAllAssignmentRoles().Select(role => new AssignmentRoleUiModel(this, role)).ToList();

                    BuildEventEscalations(assignmentRolesUiModels, EventLevels.ToList());

                    ChangeUnitAndLocationRolesOrderCommand.RaiseCanExecuteChanged();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ClearEventEscalations()
        {
            CommonDialogHelpers.ShowConfirmationDialog("Clear redirection chains", "You are about to remove all redirection chains for this unit.", "Are you sure?",
            result =>
            {
                if (result == null || result == false)
                    return;

                foreach (var eventEscalation in EventEscalations)
                {
                    eventEscalation.ClearAll();
                    // Where the chain offers "All on shift" it keeps that one catch net choice
                    // after clearing, which satisfies the rule checked in
                    // UpdateCatchnetWarningMessageOnSave.
                    eventEscalation.SelectAllOnShift();
                }

                // Saves straight away, so the cleared chains are not left waiting for a separate
                // save.
                SaveEventEscalations();
            });
        }

        /// <summary>
        /// Numbers roles whose SortOrder is zero after the highest existing value. For example,
        /// orders {3, 0, 5, 0} give the two unnumbered roles 6 and 7 in input order. If every order
        /// is zero, numbering starts at 1.
        /// </summary>
        private static IEnumerable<AssignmentRoleModel> OrderAssignmentRoles(IEnumerable<AssignmentRoleModel> collection)
        {
            // Uses a list input as is, so the loop below changes SortOrder on the caller's own
            // role objects.
            var assignmentRoleModels = collection as IList<AssignmentRoleModel> ?? collection.ToList();

            var ordered = assignmentRoleModels.Where(role => role.SortOrder != 0).ToList();

            var finalOrder = new List<AssignmentRoleModel>();

            var sortOrder = ordered.Any() ? ordered.Select(role => role.SortOrder).Max() + 1 : 1; 

            foreach(var role in assignmentRoleModels.Where(r => r.SortOrder == 0))
            {
                role.SortOrder = sortOrder;
                finalOrder.Add(role);
                sortOrder++;
            }

            // Blocks on the server update for only the newly numbered roles. The server's copies
            // follow the already numbered roles, which keep their input order and are not sorted.
            ordered.AddRange(UserAssignmentFacade.Instance.UpdateAssignmentRoles(finalOrder).Result);

            return ordered;
        }

        private T ApplyOnThisSelectedCollection<T>(AssignmentRoleUiModel role, Func<AssignmentRoleUiModel, IEnumerable<AssignmentRoleUiModel>, T> fun)
        {
            // OnCall, General and UnitMemberRole map to their own collections; any other type
            // falls through to AssignmentRolesByLocation.
            var collection = role.AssignmentRoleType == AssignmentRoleTypeEnumModel.OnCall ? OnCallRoles
                : role.AssignmentRoleType == AssignmentRoleTypeEnumModel.General ? GeneralRoles
                : role.AssignmentRoleType == AssignmentRoleTypeEnumModel.UnitMemberRole ? AssignmentRolesByUnit : AssignmentRolesByLocation;

            return fun(role, collection);
        }

        private void UpdateThisSelectedCollection(AssignmentRoleUiModel role, Func<AssignmentRoleUiModel, IEnumerable<AssignmentRoleUiModel>, IEnumerable<AssignmentRoleUiModel>> fun)
        {
            var collection = role.AssignmentRoleType == AssignmentRoleTypeEnumModel.OnCall ? OnCallRoles
                : role.AssignmentRoleType == AssignmentRoleTypeEnumModel.General ? GeneralRoles
                : role.AssignmentRoleType == AssignmentRoleTypeEnumModel.UnitMemberRole ? AssignmentRolesByUnit : AssignmentRolesByLocation;

            UpdateAndNotifyChangedCollection(role, collection, fun);
        }

        private void UpdateAndNotifyChangedCollection(AssignmentRoleUiModel role,
            Collection<AssignmentRoleUiModel> collection,
            Func<AssignmentRoleUiModel, IEnumerable<AssignmentRoleUiModel>, IEnumerable<AssignmentRoleUiModel>> fun)
        {
            // The result is computed before the collection is cleared, so it must not be a lazy
            // view over that collection. SwapTwoRolesInCollection copies it with ToList first.
            var res = fun(role, collection);

            collection.Clear();
            collection.AddRange(res);

            OnPropertyChanged(nameof(collection));

            // Only the first change in an editing session sets the flag and refreshes the save
            // command; later moves skip both.
            if (assignmentRolesOrderChanged)
                return;

            AssignmentRolesOrderChanged = true;
            SaveRoleOrderCommand.RaiseCanExecuteChanged();
        }

        private static bool IsNotFirstInCollection(AssignmentRoleUiModel selectedRole, IEnumerable<AssignmentRoleUiModel> collection)
        {
            // Entries without an AssignmentRole are ignored. If none has one, FirstOrDefault
            // returns null and any non-null role counts as not first.
            return selectedRole != collection.FirstOrDefault(role => role.AssignmentRole != null);
        }

        private static bool IsNotLastInCollection(AssignmentRoleUiModel selectedRole, IEnumerable<AssignmentRoleUiModel> collection)
        {
            return selectedRole != collection.LastOrDefault(role => role.AssignmentRole != null);
        }

        /// <summary>
        /// Offset is -1 to move up or +1 to move down. For example, a role at index 2 with
        /// SortOrder 7 and offset -1 gives the neighbour at index 1 order 7, gives the role order
        /// 6, and then swaps positions 2 and 1.
        /// </summary>
        private static IEnumerable<AssignmentRoleUiModel> SwapTwoRolesInCollection(int offset, AssignmentRoleUiModel role, IEnumerable<AssignmentRoleUiModel> collection)
        {
            var list = collection.ToList();

            // Save sortOrder
            var sortOrder = role.AssignmentRole.SortOrder;

            var index = list.IndexOf(role);

            if (index < 0)
            {
                throw new ArgumentException("Collection does not contain role " + role.Name);
            }

            // Set list item's sortOrder to this model
            list[index + offset].AssignmentRole.SortOrder = sortOrder;
            // The role gets its old order plus the offset, whatever the neighbour's previous order
            // was, so the two values are adjacent only if they were adjacent before.
            role.AssignmentRole.SortOrder = sortOrder + offset;

            return list.Swap(index, index + offset);
        }

        private void SaveEditedAssignmentRoles()
        {
            var list = AssignmentRoles.ToList();

            // The same literal key must be used when clearing the busy state below.
            BusyWaiter.SetBusyState("SaveAssignmentRoleOrder");
            UserAssignmentFacade.Instance.UpdateAssignmentRoles(list.Select(role => role.AssignmentRole)).ContinueWith(
                task =>
                {
                    BusyWaiter.SetBusyState("SaveAssignmentRoleOrder", false);
                    if (!task.IsFaulted)
                    {
                        AssignmentRolesOrderChanged = false;
                        EditRoleOrder = false;

                        // Roles still at SortOrder zero trigger a second, blocking server update
                        // in OrderAssignmentRoles before the rebuild.
                        var newRoles = task.Result.Any(role => role.SortOrder == 0)
                            ? OrderAssignmentRoles(task.Result)
                            : task.Result;

                        BuildAssignmentRolesAndEventEscalations(newRoles);

                        var roles = newRoles.Select(role => new AssignmentRoleUiModel(this, role)).ToList();
                        BuildEventEscalations(roles, EventLevels.ToList());

                        EditEventEscalations = false;
                        ChangeUnitAndLocationRolesOrderCommand.RaiseCanExecuteChanged();
                    }
                    else
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            () => "Save error".ToString(),
                            () => "Server error occurred when updating assignment roles.".ToString(),
                            iconType: ModalDialogIconType.Error,
                            callback: () => { LoadAssignmentRoles(); });
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void MoveThisAssignmentRoleDownInSortOrder(AssignmentRoleUiModel role)
        {
            // Moves one position later in the role's type collection by exchanging it with the
            // next role.
            UpdateThisSelectedCollection(role, (r, collection) => SwapTwoRolesInCollection(1, r, collection));
        }

        private void MoveThisAssignmentRoleUpInSortOrder(AssignmentRoleUiModel role)
        {
            UpdateThisSelectedCollection(role, (r, collection) => SwapTwoRolesInCollection(-1, r, collection));
        }
    }
}
