/*
 * Handles the assignment-area and team side of the work-shift settings view model. It loads the
 * unit's current assignment area and rebuilds the zone and status-notification view models to
 * match the area's shift strategy. It sends area edits and strategy switches to
 * UserAssignmentFacade, and it loads, adds and deletes teams. Server calls return tasks whose
 * continuations run on the captured synchronization context or go through Dispatcher, so teams and
 * AllTeams are changed on the UI thread. The cached strategy field, set when an area loads,
 * decides whether AllTeams offers only unused team kinds or whether teams carry a messaging group
 * (WebReact and TemplateBasedReact).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Prism.Commands;
using Colors = System.Windows.Media.Colors;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        private void SetCurrentAssignmentAreaFromTaskResult(Task<AssignmentAreaModel> task)
        {
            // Unsubscribe from the outgoing area first; otherwise edits to an area that is no
            // longer shown would still trigger UpdateAssignmentArea on the server.
            if (CurrentAssignmentAreaForUnit != null)
            {
                ((NotificationModel)CurrentAssignmentAreaForUnit).PropertyChanged -= CurrentAssignmentAreaPropertyChanged;
            }

            // Reading Result on a faulted task would throw an AggregateException, so a failed load
            // leaves the current area null instead.
            CurrentAssignmentAreaForUnit = task.IsFaulted ? null : task.Result;

            if (CurrentAssignmentAreaForUnit != null)
            {
                // Cache the strategy in a field; OkTeamName, DeleteTeam, LoadTeams and AddTeam
                // branch on it rather than on the area itself.
                strategy = CurrentAssignmentAreaForUnit.WorkShiftStrategy;
                ((NotificationModel)CurrentAssignmentAreaForUnit).PropertyChanged +=
                    CurrentAssignmentAreaPropertyChanged;
                // Read-only areas disable editing in the whole view.
                IsEnabled = !CurrentAssignmentAreaForUnit.IsReadOnly;
                LoadStaticAssignForUnit();

                if (this.CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.TemplateBasedReact, WorkShiftStrategy.WebReact))
                {
                    // When the zone view model already belongs to this area id, only its zones are
                    // replaced, so the existing view model is kept rather than rebuilt.
                    if (ZoneSettings?.AssignmentAreaId == CurrentAssignmentAreaForUnit.Id)
                    {
                        ZoneSettings.ZoneModels = CurrentAssignmentAreaForUnit.Zones;
                    }
                    else
                    {
                        ZoneSettings = new ZoneSettingsViewModel(
                            this,
                            resourceManager,
                            CurrentAssignmentAreaForUnit.Id,
                            CurrentAssignmentAreaForUnit.Zones);
                    }

                    StatusNotifications = new StatusNotificationsViewModel(this);
                }
                else if (strategy == WorkShiftStrategy.WebDefined)
                {
                    // WebDefined gets status notifications but leaves ZoneSettings as it was; only
                    // the last branch clears both view models.
                    StatusNotifications = new StatusNotificationsViewModel(this);
                }
                else
                {
                    ZoneSettings = null;
                    StatusNotifications = null;
                }
            }

            // These notifications are raised even when the load failed, so bindings also refresh
            // for a null area.
            OnPropertyChanged(() => AutoStartIsAllowed);
            OnPropertyChanged(() => IsWebAssign);
            OnPropertyChanged(() => CurrentAssignmentAreaForUnit);

            ClearPastShiftsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rewrites the strategy options in place so each pair follows the React flavour of the
        /// given strategy. For example, given WebReact, the template items become
        /// TemplateBasedReact and the None/WebReact items become WebReact. Given None or
        /// TemplateBased, they become TemplateBased and None. Items with any other strategy are
        /// left unchanged.
        /// </summary>
        private void FixSelectableStrategies(WorkShiftStrategy workShiftStrategy)
        {
            foreach (var item in SelectableStrategies)
            {
                if (item.Model.OneOf(WorkShiftStrategy.TemplateBased, WorkShiftStrategy.TemplateBasedReact))
                {
                    item.Model = workShiftStrategy.OneOf(WorkShiftStrategy.None, WorkShiftStrategy.TemplateBased) ?
                        WorkShiftStrategy.TemplateBased : WorkShiftStrategy.TemplateBasedReact;
                }
                else if (item.Model.OneOf(WorkShiftStrategy.None, WorkShiftStrategy.WebReact))
                {
                    item.Model = workShiftStrategy.OneOf(WorkShiftStrategy.None, WorkShiftStrategy.TemplateBased) ?
                         WorkShiftStrategy.None : WorkShiftStrategy.WebReact;
                }
            }
        }

        private void UpdateAssignmentAreaFromTaskResult(Task<AssignmentAreaModel> task, AssignmentAreaModel area,
            Action errorAction = null)
        {
            // On a fault only the optional errorAction runs; the local area keeps the edited
            // values.
            if (task.IsFaulted == false)
            {
                area.Timestamp = task.Result.Timestamp; // Update so we don't get a version conflict

                // Zones are copied back only when the server's version guid differs, and the zone
                // view model gets the new list so it shows the server's zones.
                if (area.ZonesVersionGuid != task.Result.ZonesVersionGuid) //were updated
                {
                    area.ZonesVersionGuid = task.Result.ZonesVersionGuid;
                    area.Zones = task.Result.Zones;
                    if (ZoneSettings != null)
                    {
                        ZoneSettings.ZoneModels = area.Zones;
                    }
                }

                // With automatic start off, scheduling is stopped and the method returns early,
                // skipping the static shift reset and RaiseAutoStartChanged below.
                if (!task.Result.UsesAutomaticShiftStart)
                {
                    StopAutomaticShiftSchedulingForUnit();
                    return;
                }

                // Only the first shift group's template items are used to reset the static shift
                // group.
                if (ShiftGroups.Any())
                {
                    ResetStaticShiftGroup(ShiftGroups.First().GetWorkshiftTemplateItems());
                }

                RaiseAutoStartChanged();
            }
            else if (errorAction != null)
            {
                errorAction();
            }
        }

        /// <summary>
        /// Sets the new strategy optimistically before the server call, so on failure the UI value
        /// must be restored to oldStrategy.
        /// </summary>
        private void ChangeAreaShiftType(WorkShiftStrategy newStrategy, WorkShiftStrategy oldStrategy)
        {
            CurrentAssignmentAreaForUnit.WorkShiftStrategy = newStrategy;
            BusyWaiter.SetBusyState("ChangeAreaShiftType", true);
            // This continuation has no synchronization context, so every UI change inside it is
            // marshalled through Dispatcher.BeginInvoke.
            UserAssignmentFacade.Instance.ResetAssignmentArea(CurrentAssignmentAreaForUnit)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // Reloads the area for the selected organization, then writes the new
                            // strategy into the matching entry of activeAssignmentAreas. First
                            // throws if no active area has that id.
                            GetAssignmentAreaForUnit(SelectedOrganization);
                            AssignmentAreaModel aaModel =
                                activeAssignmentAreas.First(aa => aa.Id == CurrentAssignmentAreaForUnit.Id);
                            aaModel.WorkShiftStrategy = newStrategy;
                            // The busy key must match the one set above so that this call clears
                            // the same busy state.
                            BusyWaiter.SetBusyState("ChangeAreaShiftType", false);
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            BusyWaiter.SetBusyState("ChangeAreaShiftType", false);
                            // Change UI WorkShiftStrategy value back to oldStrategy
                            CurrentAssignmentAreaForUnit.WorkShiftStrategy = oldStrategy;
                            CommonDialogHelpers.ShowInformationDialog(
                                () => "Server error",
                                () => "Could not switch shift type!",
                                ModalDialogIconType.Error);
                        });
                    }
                });
        }

        /// <summary>
        /// Only edits to these three area properties are sent to the server; other property changes
        /// on the area are ignored here.
        /// </summary>
        private void CurrentAssignmentAreaPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AssignmentAreaModel.MaxEscalationLevels)
                || e.PropertyName == nameof(AssignmentAreaModel.UsesFunctionalDeviceAddresses)
                || e.PropertyName == nameof(AssignmentAreaModel.UsesAutomaticShiftStart))
            {
                if (sender is AssignmentAreaModel area)
                {
                    UpdateAssignmentArea(area);
                }
            }
        }

        /// <summary>
        /// The continuation is scheduled on the synchronization context captured at call time, so
        /// this must be called from the UI thread for the result handling to touch bindings safely.
        /// </summary>
        private void UpdateAssignmentArea(AssignmentAreaModel area, Action errorAction = null)
        {
            UserAssignmentFacade.Instance.UpdateAssignmentArea(area)
                .ContinueWith(task => UpdateAssignmentAreaFromTaskResult(task, area, errorAction),
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Refreshes everything whose state depends on automatic shift start: the edit flag and
        /// both scheduler commands.
        /// </summary>
        private void RaiseAutoStartChanged()
        {
            OnPropertyChanged(() => ShiftEditEnabled);
            StartShiftSchedulerCommand.RaiseCanExecuteChanged();
            StopShiftSchedulerCommand.RaiseCanExecuteChanged();
        }

        private bool CanSaveTeam()
        {
            return CurrentTeamIcon != null && OkTeamName();
        }

        /// <summary>
        /// A name made only of spaces fails here. In the React strategies, though, the result is
        /// replaced by the duplicate check alone.
        /// </summary>
        private bool OkTeamName()
        {
            var okTeamName = !string.IsNullOrWhiteSpace(CurrentTeamName);

            if (strategy.OneOf(WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact))
            {
                // Because zonebased don't need the team to be unique
                okTeamName = !NameIsDuplicate;
            }

            return okTeamName;
        }

        /// <summary>
        /// Builds the drop-down of team kinds still free to choose: the nine built-in kinds minus
        /// any kind already in assignedTeams, matched by Kind only. For example, if PrimaryOnCall
        /// and Idle are assigned, seven kinds remain. Passing an empty list offers all nine.
        /// </summary>
        private void ResetAllTeams(IEnumerable<TeamWithOptionalIconModel> assignedTeams)
        {
            var remainingTeams = new List<TeamWithOptionalIconModel>
            {
                new TeamWithOptionalIconModel { Kind = TeamKind.PrimaryOnCall },
                new TeamWithOptionalIconModel { Kind = TeamKind.SecondaryOnCall },
                new TeamWithOptionalIconModel { Kind = TeamKind.Idle },
                new TeamWithOptionalIconModel { Kind = TeamKind.Unavailable },
                new TeamWithOptionalIconModel { Kind = TeamKind.Extra },
                new TeamWithOptionalIconModel { Kind = TeamKind.Calls },
                new TeamWithOptionalIconModel { Kind = TeamKind.BureauOfMissingPersons },
                new TeamWithOptionalIconModel { Kind = TeamKind.Radio },
                new TeamWithOptionalIconModel { Kind = TeamKind.HisGod }
            }
                .Except(assignedTeams, Equality.With<TeamWithOptionalIconModel>(
                    (t1, t2) => t1.Kind == t2.Kind,
                    t => t.Kind.GetHashCode()));
            // Clear then AddRange replaces the contents of the bound collection instead of
            // assigning a new one.
            AllTeams.Clear();
            AllTeams.AddRange(remainingTeams);
        }

        private void TryDeleteTeam(TeamWithOptionalIconModel team)
        {
            // The flag is what DeleteTeam checks; the confirmation path sets it only when the user
            // answers yes.
            deleteTeamsIsAllowed = true;
            if (deleteTeamsIsAllowed == false)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    "Organizations.Confirmation.DeleteTeam.Title",
                    "Organizations.Confirmation.DeleteTeam.Statement",
                    "Organizations.Confirmation.DeleteTeam.Question",
                    result =>
                    {
                        if (result != null && result.Value)
                        {
                            deleteTeamsIsAllowed = true;
                            DeleteTeam(team);
                        }
                    },
                    ConfirmationViewModel.DefaultButton.No);
            }
            else
            {
                DeleteTeam(team);
            }
        }

        /// <summary>
        /// The server delete runs only while deleteTeamsIsAllowed is true; the continuation runs on
        /// the caller's synchronization context so teams and AllTeams change on the UI thread.
        /// </summary>
        private void DeleteTeam(TeamWithOptionalIconModel team)
        {
            if (deleteTeamsIsAllowed)
            {
                UserAssignmentFacade.Instance.DeleteTeam(team.Id)
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            // If removed before worksift start restore team in drop down
                            if (!strategy.OneOf(WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact))
                            {
                                // Non-React strategies allow each kind once, so the deleted team's
                                // kind is offered again in AllTeams.
                                AllTeams.Add(new TeamWithOptionalIconModel { Kind = team.Kind });
                            }

                            teams.Remove(team);
                        }
                        else
                        {
                            var error = task.Exception.InnerException;
                            // Only a team-in-use fault produces a dialog; other faults leave the
                            // team in the list without a message.
                            if (task.Exception.InnerException is FaultException<TeamInUseServiceFault>)
                            {
                                var detail = task.Exception.InnerException as
                                    FaultException<TeamInUseServiceFault>
                                ;
                                var workshifts = detail.Detail.WorkShifts;

                                var msg = new StringBuilder();
                                msg.AppendLine("The team has members or assignments in Unite Assign.");
                                msg.AppendLine();
                                if (workshifts.NullAsEmpty().Any())
                                {
                                    msg.AppendLine("In the following shift(s):");
                                    // At most ten shifts are listed. For example, with 13 shifts,
                                    // ten lines are written followed by "and 3 more.".
                                    foreach (var shift in detail.Detail.WorkShifts.Take(10))
                                    {
                                        // Start times are shown only for None and WebReact
                                        // strategies; other strategies list names alone.
                                        if (strategy.OneOf(WorkShiftStrategy.None, WorkShiftStrategy.WebReact))
                                        {
                                            msg.AppendLine($"- {shift.Name} {shift.Start:g}");
                                        }
                                        else
                                        {
                                            msg.AppendLine($"- {shift.Name}");
                                        }
                                    }

                                    if (workshifts.Count() > 10)
                                    {
                                        msg.AppendLine($"and {workshifts.Count() - 10} more.");
                                    }

                                    // The blank line only separates the shift list from the
                                    // activated-shift line that follows.
                                    if (detail.Detail.TeamIsUsedInActivatedShift)
                                    {
                                        msg.AppendLine();
                                    }
                                }

                                if (detail.Detail.TeamIsUsedInActivatedShift)
                                {
                                    msg.AppendLine("In the activated shift.");
                                }

                                CommonDialogHelpers.ShowErrorDialog(resourceManager,
                                    "Organizations.Confirmation.DeleteTeam.Error.Title",
                                    msg.ToString());
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Deletes every team one by one, awaiting each server call in turn.
        /// </summary>
        private async Task RemoveAllRoleV2Teams()
        {
            deleteTeamsIsAllowed = true;
            // Iterates over a copy because teams is modified inside the loop.
            var teamsToDelete = new List<TeamWithOptionalIconModel>(teams);
            foreach (var team in teamsToDelete)
            {
                try
                {
                    await UserAssignmentFacade.Instance.DeleteTeam(team.Id);
                    // A team is removed locally only after its server delete succeeds, so teams
                    // that fail to delete stay in the list.
                    teams.Remove(team);
                }
                catch
                {
                    //No matter the error, ignore
                }
            }
        }

        private void LoadTeams()
        {
            if (this.CurrentAssignmentAreaForUnit != null)
            {
                // Any team edit in progress is cancelled before the list is reloaded.
                this.CancelEditTeam();
                UserAssignmentFacade.Instance.GetTeamsWithOptionalIconsByAssignmentArea(
                        this.CurrentAssignmentAreaForUnit.Id)
                    .ContinueWith(task =>
                        {
                            // Teams are cleared even on a fault, so a failed load shows an empty
                            // list rather than another area's teams.
                            this.teams.Clear();
                            if (!task.IsFaulted)
                            {
                                // Teams of kind None are excluded from the list.
                                this.teams.AddRange(task.Result.Where(t => t.Kind != TeamKind.None));
                            }
                            if (!this.strategy.OneOf(WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact))
                            {
                                // Non-React strategies hide kinds already in use; React strategies
                                // pass an empty set, so all nine kinds stay selectable.
                                this.ResetAllTeams(
                                    this.teams.ToArray());
                            }
                            else
                            {
                                this.ResetAllTeams(new TeamWithOptionalIconModel[] { });
                            }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Locations are only loaded while an area is shown, and the result is used only if a zone
        /// view model exists; otherwise the fetched locations are dropped.
        /// </summary>
        private void LoadLocationsForSelectedOrganization()
        {
            if (this.CurrentAssignmentAreaForUnit != null)
            {
                SystemSetupFacade.Instance.GetLocationsByOrganization(this.selectedOrganization.Id,
                        this.SelectedSite)
                    .ContinueWith(
                        task =>
                        {
                            if (!task.IsFaulted)
                            {
                                if (this.ZoneSettings != null) // Update zone settings view model if needed
                                {
                                    this.ZoneSettings.Locations = task.Result
                                        .ToList();
                                }
                            }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void AddTeam()
        {
            // The name check here lets a name of only spaces through, while CanSaveTeam rejects
            // it.
            if (CurrentTeamIcon != null && !string.IsNullOrEmpty(CurrentTeamName))
            {
                var newTeam = new TeamWithOptionalIconModel
                {
                    Kind = CurrentTeamIcon.Kind,
                    UploadedIcon = CurrentTeamIcon.UploadedIcon,
                    UseRoles = CurrentTeam.UseRoles,
                    Name = CurrentTeamName,
                    AssignmentArea = CurrentAssignmentAreaForUnit
                };

                // React strategies create a messaging group named after the team, taking its call
                // id and chat options from the team being edited.
                if (strategy.OneOf(WorkShiftStrategy.WebReact,
                    WorkShiftStrategy.TemplateBasedReact))
                {
                    newTeam.MessagingGroup = new MessagingGroupModel
                    {
                        Name = newTeam.Name,
                        Site = SelectedSite,
                        CallId = currentTeam.MessagingGroup.CallId,
                        EnableInternalTeamChat = currentTeam.MessagingGroup.EnableInternalTeamChat,
                        EnableExternalTeamChat = currentTeam.MessagingGroup.EnableExternalTeamChat
                    };
                }

                UserAssignmentFacade.Instance.AddTeamWithOptionalIcon(newTeam, MessagingGroupExceptionHandler)
                    .ContinueWith(task =>
                        {
                            if (!task.IsFaulted)
                            {
                                teams.Add(task.Result);
                                // The input fields are reset after a successful add so the next
                                // team starts empty.
                                CurrentTeamName = null;
                                if (strategy.OneOf(WorkShiftStrategy.WebReact,
                                    WorkShiftStrategy.TemplateBasedReact))
                                {
                                    // A fresh messaging group with an empty call id replaces the
                                    // one just used, so the next team does not reuse its call id.
                                    currentTeam.MessagingGroup = new MessagingGroupModel()
                                    {
                                        CallId = String.Empty
                                    };
                                }

                                if (strategy.OneOf(WorkShiftStrategy.WebReact, WorkShiftStrategy.TemplateBasedReact))
                                {
                                    CurrentTeamIcon = null;
                                    RemoveAnyUploadedIconFromAllTeams();
                                }
                                else
                                {
                                    // CurrentTeamIcon is still set in this branch, so its kind
                                    // finds the used entry, which is removed so the kind cannot be
                                    // chosen twice. First throws if AllTeams has no entry of that
                                    // kind.
                                    var addedTeam =
                                        AllTeams.First(t => t.Kind == CurrentTeamIcon.Kind);
                                    AllTeams.Remove(addedTeam);
                                }
                            }
                        }
                        , TaskScheduler.FromCurrentSynchronizationContext()
                    );
            }
        }
    }
}
