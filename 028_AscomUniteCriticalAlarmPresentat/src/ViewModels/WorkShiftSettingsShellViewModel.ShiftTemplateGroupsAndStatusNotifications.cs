/*
 * Runs the work-shift settings screen for the selected organization. It loads that organization's
 * assignment area and the data that depends on it, creates, saves and deletes shift rule groups
 * and template items, shows rule-count feedback, and saves status notification settings. Loading
 * is a chain of task continuations that run in a fixed order after the assignment area arrives,
 * most of them on the captured UI synchronization context. Deletions and day deactivations first
 * ask the server whether the area has work shifts and, if it does, ask the user to confirm; a
 * stored flag lets later calls skip the dialog. Status notification saves write only the settings
 * the caller marks dirty, then bring each assignment role's receiver flags in line with the
 * current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Windows;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        #region public methods

        /// <summary>
        /// Loads the assignment area for an organization, then loads in turn teams, locations,
        /// shift templates, auto-start state, copy-target units, and events with assignment roles.
        /// A null organization clears the current area instead of loading anything.
        /// </summary>
        public void GetAssignmentAreaForUnit(OrganizationUiModel organization)
        {
            if (organization != null)
            {
                // Computed before the chain replaces CurrentAssignmentAreaForUnit, so it compares
                // against the old area. For example, switching from organization 4 to 7 gives true
                // and reloading 4 gives false. With no current area the null-conditional yields
                // null, so any organization counts as a change.
                var isOrganizationChange = organization.Id != CurrentAssignmentAreaForUnit?.Organization?.Id;

                // Paired with the false call at the end of the chain; both calls must use the same
                // key string.
                BusyWaiter.SetBusyState(nameof(GetAssignmentAreaForUnit), true);

                // Captured on the calling thread, so each continuation that is given this
                // scheduler runs back on that context and can update bound properties.
                var scheduler = TaskScheduler.FromCurrentSynchronizationContext();

                // No continuation options are passed, so each step runs once the previous one
                // ends, whether it faulted or not. This lets the final step reset the busy state
                // even when an earlier load fails.
                UserAssignmentFacade.Instance.GetAssignmentAreaByOrganization(organization.Id)
                    .ContinueWith(SetCurrentAssignmentAreaFromTaskResult, scheduler)
                    .ContinueWith(task=>LoadTeams(), scheduler)
                    .ContinueWith(task => LoadLocationsForSelectedOrganization(), scheduler)
                    .ContinueWith(task => LoadShiftTemplateItems(isOrganizationChange: isOrganizationChange), scheduler)
                    .ContinueWith(task => CheckAssignmentAreaAutoStartActive(), scheduler)
                    .ContinueWith(task => ReloadUnitsToCopyCollections(), scheduler)
                    .ContinueWith(task => LoadEventsAndAssignmentRoles(organization.Id))
                    .ContinueWith(task => BusyWaiter.SetBusyState(nameof(GetAssignmentAreaForUnit), false), scheduler);
            }
            else
            {
                // The change is raised explicitly and the clear-past-shifts command is re-queried,
                // so bound controls show that no area is selected.
                CurrentAssignmentAreaForUnit = null;
                OnPropertyChanged(() => CurrentAssignmentAreaForUnit);
                ClearPastShiftsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Creates an empty rule group for the current area, named from the pending group name, and
        /// puts it at the top of the list. CurrentAssignmentAreaForUnit must be set, because its Id
        /// is read without a null check.
        /// </summary>
        public void AddShiftTemplateGroup()
        {
            var newGroup = new ShiftTemplateGroupUiModel(this, weekdaySelectionCoordinator, CurrentAssignmentAreaForUnit.Id, currentGroupTemplateName);

            // Each day is set from the matching CanSelect value, so the new group starts with only
            // the days it is allowed to take.
            newGroup.Monday = newGroup.CanSelectMonday;
            newGroup.Tuesday = newGroup.CanSelectTuesday;
            newGroup.Wednesday = newGroup.CanSelectWednesday;
            newGroup.Thursday = newGroup.CanSelectThursday;
            newGroup.Friday = newGroup.CanSelectFriday;
            newGroup.Saturday = newGroup.CanSelectSaturday;
            newGroup.Sunday = newGroup.CanSelectSunday;

            // Loaded with an empty sequence, so the group starts with no template items.
            newGroup.Load(Enumerable.Empty<ShiftTemplateItemUiModel>());

            // Inserted at index 0, so the newest group comes first; UpdateGroupFeedback counts
            // items only in the first group.
            ShiftGroups.Insert(0, newGroup);
        }

        /// <summary>
        /// Turning off a rule day goes through the confirming save, which may ask about existing
        /// shifts; any other change is saved directly.
        /// </summary>
        public void UpdateShiftTemplateGroup(ShiftTemplateGroupUiModel group, bool deactivatingDayOfRule = false)
        {
            if (deactivatingDayOfRule)
                TrySaveWorkShiftTemplateGroup(group);
            else 
                SaveWorkShiftTemplateGroup(group);
        }

        /// <summary>
        /// The group is removed from the list and from the coordinator before its weekdays are
        /// cleared. The emptied group is then passed to the confirming save.
        /// </summary>
        public void DeleteShiftTemplateGroup(ShiftTemplateGroupUiModel group)
        {
            ShiftGroups.Remove(group);
            weekdaySelectionCoordinator.RemoveChild(group);
            group.ClearWeekdays();
            TrySaveWorkShiftTemplateGroup(group);
        }

        /// <summary>
        /// Saves at once if deactivating rule days was already allowed. Otherwise it asks the
        /// server whether the area has work shifts as of DateTime.Now and shows a confirmation
        /// dialog if it does.
        /// </summary>
        public void TrySaveWorkShiftTemplateGroup(ShiftTemplateGroupUiModel group)
        {
            if (deactivatingShiftRuleDaysIsAllowed)
            {
                SaveWorkShiftTemplateGroup(group);
                return;
            }

            WorkShiftFacade.Instance
                .CheckAssignmentAreaHasWorkShifts(CurrentAssignmentAreaForUnit.Id, DateTime.Now)
                .ContinueWith(task =>
                {
                    // A faulted check is treated like having no shifts, so the group is saved
                    // without asking.
                    if (!task.IsFaulted && task.Result)
                    {
                        CommonDialogHelpers.ShowConfirmationDialog(
                           resourceManager,
                           "Organizations.Confirmation.RemoveShift.DeactivateDayRule",
                              "Organizations.Confirmation.RemoveShift.DeactivateDayRule2",
                           "Organizations.Confirmation.RemoveShift.DeactivateDayRule3",
                           isOk =>
                           {
                               // GuardNull throws if the dialog returns no answer. Otherwise the
                               // answer is stored, so after a yes later calls skip the dialog. The
                               // group is saved after either answer; only the stored flag differs.
                               isOk.GuardNull(nameof(isOk)).Inspect(
                                   yes =>
                                   {
                                       deactivatingShiftRuleDaysIsAllowed = yes;

                                       SaveWorkShiftTemplateGroup(group);
                                   });
                           });
                    }
                    else
                        SaveWorkShiftTemplateGroup(group);
                }, TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here
        }

        /// <summary>
        /// Follows the same confirm-once pattern as TrySaveWorkShiftTemplateGroup, but is keyed on
        /// deletingShiftRuleIsAllowed and uses the before-remove texts.
        /// </summary>
        public void TryDeleteWorkShiftTemplateGroup(ShiftTemplateGroupUiModel group)
        {
            if (deletingShiftRuleIsAllowed)
            {
                SaveWorkShiftTemplateGroup(group);
                return;
            }

            WorkShiftFacade.Instance
                .CheckAssignmentAreaHasWorkShifts(CurrentAssignmentAreaForUnit.Id, DateTime.Now)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted && task.Result)
                    {
                        CommonDialogHelpers.ShowConfirmationDialog(
                            resourceManager,
                            "Organizations.Confirmation.RemoveShift.BeforeRemove",
                            "Organizations.Confirmation.RemoveShift.BeforeRemove2",
                            "Organizations.Confirmation.RemoveShift.BeforeRemove3",
                            isOk =>
                            {
                                isOk.GuardNull(nameof(isOk)).Inspect(
                                    yes =>
                                    {
                                        // A no answer is stored as well, and the save still
                                        // follows.
                                        deletingShiftRuleIsAllowed = yes;


                                        SaveWorkShiftTemplateGroup(group);
                                    });
                            });
                    }
                    else
                        SaveWorkShiftTemplateGroup(group);
                });
        }

        /// <summary>
        /// Non-delete operations, and deletes after an earlier yes, are saved straight away. Any
        /// other delete takes a path that depends on the area's work shift strategy.
        /// </summary>
        public void TrySaveWorkShiftTemplateItem(WorkShiftTemplateItemModel templateItem, SaveOperation operation)
        {
            BusyWaiter.SetBusyState(nameof(TrySaveWorkShiftTemplateItem), true);

            if (deletingShiftTemplatesIsAllowed || operation != SaveOperation.Delete)
                SaveWorkShiftTemplateItem(templateItem, operation);
            else
            {
                // The default strategy value is grouped with ShiftRulesPossibleOverlap, so an area
                // whose strategy was never set takes this path: check for existing work shifts,
                // then confirm once and store the flag.
                if (CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(default(WorkShiftStrategy), WorkShiftStrategy.ShiftRulesPossibleOverlap))
                {
                    WorkShiftFacade.Instance
                        .CheckAssignmentAreaHasWorkShifts(CurrentAssignmentAreaForUnit.Id, DateTime.Now)
                        .ContinueWith(task =>
                        {
                            if (!task.IsFaulted && task.Result)
                            {
                                CommonDialogHelpers.ShowConfirmationDialog(this.resourceManager,
                                    "Organizations.Confirmation.RemoveShift.BeforeRemove",
                                    "Organizations.Confirmation.RemoveShift.BeforeRemove2",
                                    "Organizations.Confirmation.RemoveShift.BeforeRemove3",
                                    isOk =>
                                    {
                                        isOk.GuardNull(nameof(isOk)).Inspect(yes =>
                                        {
                                            // Stored for either answer, and the item is saved
                                            // after either answer.
                                            deletingShiftTemplatesIsAllowed = yes;


                                            SaveWorkShiftTemplateItem(templateItem, operation);
                                        });
                                    });
                            }
                            else
                                SaveWorkShiftTemplateItem(templateItem, operation);
                        });
                }
                else if (CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.AdHoc, WorkShiftStrategy.FreeScheduleNoOverlaps))
                {
                    // For ad hoc and free schedule without overlaps, nothing is stored, so the
                    // user is asked on every delete, and only a yes saves the item.
                    CommonDialogHelpers.ShowConfirmationDialog(this.resourceManager,
                    "Organizations.Confirmation.DeleteTemplate.Static.Title",
                    "Organizations.Confirmation.DeleteTemplate.Static.Statement",
                    "Organizations.Confirmation.DeleteTemplate.Static.Question",
                    isOk =>
                    {
                        isOk.GuardNull(nameof(isOk)).Inspect(yes =>
                        {
                            if (yes)
                            {

                                SaveWorkShiftTemplateItem(templateItem, operation);
                            }
                        });
                    });
                }
                else
                    SaveWorkShiftTemplateItem(templateItem, operation);
            }

            BusyWaiter.SetBusyState(nameof(TrySaveWorkShiftTemplateItem), false);
        }

        public void UpdateGroupFeedback()
        {
            // Each strategy has its own limit. The warning appears only when the count is above
            // the limit, so with 11 ad hoc items the warning is shown and with 10 it is not. Only
            // the first group is looked at; with none yet (a group registers before it is added)
            // there is no warning.
            if (Strategy == WorkShiftStrategy.AdHoc)
            {
                if (ShiftGroups.FirstOrDefault()?.TemplateItems.Count > 10)
                {
                    AddRuleFeedbackType = FeedbackType.Warning;
                    AddRuleFeedbackMessage = "No more than 10 shifts can be created";
                }
                else
                {
                    AddRuleFeedbackType = FeedbackType.None;
                    AddRuleFeedbackMessage = string.Empty;
                }
            }

            else if (Strategy.OneOf(WorkShiftStrategy.FreeScheduleNoOverlaps, WorkShiftStrategy.FreeSchedulePossibleOverlap))
            {
                if (ShiftGroups.FirstOrDefault()?.TemplateItems.Count > 20)
                {
                    AddRuleFeedbackType = FeedbackType.Warning;
                    AddRuleFeedbackMessage = "No more than 20 shifts can be created";
                }
                else
                {
                    AddRuleFeedbackType = FeedbackType.None;
                    AddRuleFeedbackMessage = string.Empty;
                }
            }

            else if (!weekdaySelectionCoordinator.IsEmpty)
            {
                // For rule-based strategies the message depends on weekday coverage: information
                // while any day is still free, and a warning once no day is free.
                if (weekdaySelectionCoordinator.IsAnyWeekDayFree())
                {
                    AddRuleFeedbackType = FeedbackType.Information;
                    AddRuleFeedbackMessage = "There are one or more days with no rules";
                }
                else
                {
                    AddRuleFeedbackType = FeedbackType.Warning;
                    AddRuleFeedbackMessage = "All weekdays are currently covered by existing shift rule(s)";
                }
            }
            else
            {
                // No strategy limit applies and no group is registered with the coordinator, so
                // any earlier message is cleared.
                AddRuleFeedbackType = FeedbackType.None;
                AddRuleFeedbackMessage = string.Empty;
            }

            // Raised on every branch, so bound views re-read the coverage state and the add-rule
            // command re-evaluates whether a new group may be added.
            OnPropertyChanged(() => AllDaysAreCoveredByShifts);
            AddGroupTemplateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Re-queries the scheduler start and stop commands only when an area is selected and it
        /// uses automatic shift start; otherwise the commands keep their current state.
        /// </summary>
        public void UpdateStartStopCommands()
        {
            if (CurrentAssignmentAreaForUnit != null && CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart)
            {
                StartShiftSchedulerCommand.RaiseCanExecuteChanged();
                StopShiftSchedulerCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Builds a condition that is true when the pending name matches an existing group name.
        /// ValidateCondition receives it together with the property to flag and the message, and
        /// its result is negated.
        /// </summary>
        public bool Validate()
        {
            Func<bool> uniqueGroupNameCondition = () =>
            {
                // Both sides are upper-cased with the current UI culture and then compared
                // ordinally, so "Night" and "NIGHT" clash. Null names on either side become empty,
                // so an unnamed group clashes with an empty pending name.
                var uppercaseName = (currentGroupTemplateName ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture);
                return ShiftGroups.Any(grp => string.CompareOrdinal(uppercaseName, (grp.Group ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture)) == 0);
            };
            return !ValidateCondition(uniqueGroupNameCondition, () => CurrentGroupTemplateName, "Rule name must be unique");
        }

        /// <summary>
        /// Replaces the area's zone list with a new list built from the models, then saves the
        /// whole area; errorAction is passed on to UpdateAssignmentArea. A current area must be
        /// selected.
        /// </summary>
        public void SaveZones(IEnumerable<ZoneModel> zoneModels, Action errorAction)
        {
            this.CurrentAssignmentAreaForUnit.Zones = zoneModels.ToList();
            UpdateAssignmentArea(this.CurrentAssignmentAreaForUnit, errorAction);
        }

        /// <summary>
        /// Choosing a site clears the selected organization, so no organization from the previous
        /// site stays selected.
        /// </summary>
        public void OnSiteSelected(SiteModel site)
        {
            SelectedSite = site;
            SelectedOrganization = null;
        }

        /// <summary>
        /// Writes only the dirty system settings, then brings each assignment role's system-status
        /// receiver flag in line with the selection.
        /// </summary>
        public async Task SaveSystemStatusNotifications(bool isDirtyUseMobileDevicesForSystemStatusNotifications,
            bool isDirtyNotifyIfLessThan,
            bool isDirtyMinAssignedReceivers)
        {
            BusyWaiter.SetBusyState(nameof(SaveSystemStatusNotifications), true);
            try
            {
                //whether to use mobile devices for system status notifications
                if (isDirtyUseMobileDevicesForSystemStatusNotifications)
                {
                    // When the mobile-device switch changed, both counts are written along with
                    // it, dirty or not. The two checks below skip them in that case, so nothing is
                    // written twice.
                    await this.TrySaveBoolSetting("StatusNotifications.UseMobileDevicesForSystemStatusNotifications",
                        StatusNotifications.System.UseMobileDevicesForSystemStatusNotifications,
                        StatusNotifications.System.UseMobileDevicesForSystemStatusNotifications);

                    await this.TrySaveIntSetting("StatusNotifications.NotifyIfLessThan",
                        StatusNotifications.System.NotifyIfLessThan,
                        StatusNotifications.System.NotifyIfLessThan);

                    await this.TrySaveIntSetting("StatusNotifications.MinAssignedReceivers",
                        StatusNotifications.System.MinAssignedReceivers,
                        StatusNotifications.System.MinAssignedReceivers);
                }

                //not mobile device status notifications 
                if (isDirtyNotifyIfLessThan && !isDirtyUseMobileDevicesForSystemStatusNotifications)
                {
                    await this.TrySaveIntSetting("StatusNotifications.NotifyIfLessThan",
                        StatusNotifications.System.NotifyIfLessThan,
                        StatusNotifications.System.NotifyIfLessThan);
                }
                if (isDirtyMinAssignedReceivers && !isDirtyUseMobileDevicesForSystemStatusNotifications)
                {
                    await this.TrySaveIntSetting("StatusNotifications.MinAssignedReceivers",
                        StatusNotifications.System.MinAssignedReceivers,
                        StatusNotifications.System.MinAssignedReceivers);
                }

                // With mobile devices switched off the selection is emptied, so every role's
                // system-status receiver flag ends up cleared.
                if (!StatusNotifications.System.UseMobileDevicesForSystemStatusNotifications)
                {
                    StatusNotifications.System.SelectedSystemStatusReceivers.Clear();
                }
                var selectedIds = StatusNotifications.System.SelectedSystemStatusReceivers.ToHashSet();
                var localIds = AssignmentRoles.Where(a=>a.AssignmentRole.IsSystemStatusNotificationReceiver).Select(a=>a.AssignmentRole.Id);
                // Roles are rewritten and saved only when the selected ids differ as a set from
                // the ids currently flagged. For example, selection {2,5} against flagged {5,2}
                // saves nothing, while {2} against {2,5} clears role 5.
                if (!selectedIds.SetEquals(localIds))
                {
                    AssignmentRoles.ForEach(a=>a.AssignmentRole.IsSystemStatusNotificationReceiver = selectedIds.Contains(a.AssignmentRole.Id));
                    // The system notification model is reloaded from the updated roles before the
                    // roles are saved.
                    StatusNotifications.System.LoadAssignmentRoles(AssignmentRoles.Select(ar => ar.AssignmentRole).ToList());
                    SaveEditedAssignmentRoles();
                }
            }
            finally
            {
                // Reset in finally, so a failing save does not leave the screen busy.
                BusyWaiter.SetBusyState(nameof(SaveSystemStatusNotifications), false);
            }
        }

        /// <summary>
        /// Unlike the system save, the receiver sync runs first, and the dirty settings are written
        /// after it.
        /// </summary>
        public async Task SaveShiftStatusNotifications(bool isDirtyMessagePriority, bool isDirtyMessageTemplate)
        {
            BusyWaiter.SetBusyState(nameof(SaveShiftStatusNotifications), true);
            try
            {
                //pick from check boxes, edit list in place then reset the boxes in case of change
                var selectedIds = new HashSet<int>(StatusNotifications.Shift.SelectedShiftStatusReceivers);
                var localIds = AssignmentRoles.Where(a=>a.AssignmentRole.IsShiftStatusNotificationReceiver).Select(a=>a.AssignmentRole.Id);
                // Uses the same set comparison as the system save, applied to the shift-status
                // receiver flag.
                if (!selectedIds.SetEquals(localIds))
                {
                    AssignmentRoles.ForEach(a=>a.AssignmentRole.IsShiftStatusNotificationReceiver = selectedIds.Contains(a.AssignmentRole.Id));
                    StatusNotifications.Shift.LoadAssignmentRoles(AssignmentRoles.Select(ar => ar.AssignmentRole).ToList());
                    SaveEditedAssignmentRoles();
                }
                //priority
                if (isDirtyMessagePriority)
                {
                    await this.TrySaveIntSetting("StatusNotifications.ShiftStatusMessagePriority",
                        StatusNotifications.Shift.MessagePriority,
                        StatusNotifications.Shift.MessagePriority);
                }
                //message template
                if (isDirtyMessageTemplate)
                {
                    await this.TrySaveStringSetting("StatusNotifications.ShiftStatusMessageTemplate",
                        StatusNotifications.Shift.StatusMessageTemplate,
                        StatusNotifications.Shift.StatusMessageTemplate);
                }
            }
            finally
            {
                BusyWaiter.SetBusyState(nameof(SaveShiftStatusNotifications), false);
            }
        }

        /// <summary>
        /// Writes each of the three role notification settings only when its dirty flag is set;
        /// with all three false, only the busy state toggles.
        /// </summary>
        public async Task SaveRoleStatusNotifications(bool isDirtyAssignmentMessagePriority, bool isDirtyGetRoleMessageTemplate, bool isDirtyLoseRoleMessageTemplate)
        {
            BusyWaiter.SetBusyState(nameof(SaveRoleStatusNotifications), true);
            try
            {
                if (isDirtyAssignmentMessagePriority)
                {
                    await this.TrySaveIntSetting("StatusNotifications.RoleAssignmentMessagePriorityKey",
                        StatusNotifications.Role.AssignmentMessagePriority,
                        StatusNotifications.Role.AssignmentMessagePriority);
                }
                if (isDirtyGetRoleMessageTemplate)
                {
                    await this.TrySaveStringSetting("StatusNotifications.GetRoleStatusMessageTemplate",
                        StatusNotifications.Role.GettingAssignmentMessageTemplate,
                        StatusNotifications.Role.GettingAssignmentMessageTemplate);
                }
                if (isDirtyLoseRoleMessageTemplate)
                {
                    await this.TrySaveStringSetting("StatusNotifications.LoseRoleStatusMessageTemplate",
                        StatusNotifications.Role.LosingAssignmentMessageTemplate,
                        StatusNotifications.Role.LosingAssignmentMessageTemplate);
                }
            }
            finally
            {
                BusyWaiter.SetBusyState(nameof(SaveRoleStatusNotifications), false);
            }
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Deletes the given areas. On success, if the current area was among them, it clears the
        /// selection and calls GetAssignmentAreaForUnit with SelectedOrganization, which was just
        /// set to null.
        /// </summary>
        private void DeleteAssignmentAreas(List<int> assignmentAreaIds, TaskScheduler scheduler)
        {
            BusyWaiter.SetBusyState("DeleteAssignmentAreaUserInteraction", true);

            UserAssignmentFacade.Instance.DeleteAssignmentAreas(assignmentAreaIds)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        if (CurrentAssignmentAreaForUnit != null && assignmentAreaIds.Contains(CurrentAssignmentAreaForUnit.Id))
                        {
                            CurrentAssignmentAreaForUnit = null;
                            SelectedOrganization = null;
                            GetAssignmentAreaForUnit(SelectedOrganization);
                        }
                    }
                    else
                    {
                        // On failure a warning dialog is shown, and the area and the organization
                        // list for the selected site are reloaded through the dispatcher.
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, "Organizations.Confirmation.RemoveAlarm.Title", "Organizations.Confirmation.RemoveAlarm.ErrorMessage", ModalDialogIconType.Warning);
                        Dispatcher.BeginInvoke(() =>
                        {
                            GetAssignmentAreaForUnit(SelectedOrganization);
                            GetOrganizationsWithAssignmentAreaBySite(selectedSite);
                        });
                    }

                    // Reset after either outcome.
                    BusyWaiter.SetBusyState("DeleteAssignmentAreaUserInteraction", false);
                }, scheduler);
        }

        /// <summary>
        /// Makes the overlap field visible for every item in every group; stored overlap values are
        /// left as they are.
        /// </summary>
        private void ShowShiftOverlapUiElements()
        {
            foreach (var group in ShiftGroups)
            {
                foreach (var item in group.TemplateItems)
                {
                    item.ShowShiftOverlapTimeInMinutes = true;
                }
            }
        }

        /// <summary>
        /// Only organization map notifications trigger a refresh. The refresh is called without
        /// data, so its topic and organization filter is skipped.
        /// </summary>
        private void CheckMapNotification(NotificationData data)
        {
            var mapNotification = RelationalMapNotification.Parse(data);
            if (mapNotification?.MapKind == MapKind.Organization)
            {
                RefreshShiftOverlapWhenOrganizationIsUpdatedInAnIntegration();
            }
        }
        /// <summary>
        /// Does nothing when no organization is selected. When data is given, the notification must
        /// carry this exact topic string and include the selected organization's id; otherwise it
        /// is ignored.
        /// </summary>
        private void RefreshShiftOverlapWhenOrganizationIsUpdatedInAnIntegration(NotificationData data = null)
        {
            if (selectedOrganization == null)
            {
                return;
            }

            if (data != null)
            {
                var notification = OrganizationsNotification.Parse(data);
                if (notification.Topic != "OrganizationsUpdated CFE13CAD-F0DA-492D-B664-7C13CF10A6BA" || !notification.OrganizationIds.Contains(selectedOrganization.Id))
                {
                    return;
                }
            }

            // If the organization uses the old integration, every item with an overlap of 0 or
            // more is reset to 0 and the field is hidden. Otherwise the field is shown for all
            // items. A faulted query changes nothing. The continuation runs on the UI context.
            AlarmManagementFacade.Instance.DoesOrganizationUseOldIntegration(selectedOrganization.Id)
                .ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        return;
                    }
                    else if (task.Result)
                    {
                        foreach (var group in ShiftGroups)
                        {
                            foreach (var item in group.TemplateItems.Where(ti => ti.ShiftOverlapTimeInMinutes >= 0))
                            {
                                item.ShiftOverlapTimeInMinutes = 0;
                                item.ShowShiftOverlapTimeInMinutes = false;
                            }
                        }
                    }
                    else
                    {
                        ShowShiftOverlapUiElements();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion private methods
    }
}

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    using System;

    /// <summary>
    /// Takes a dialog's answer: GuardNull refuses a missing answer, Inspect hands the answer on.
    /// </summary>
    internal static class DialogResultExtensions
    {
        /// <summary>
        /// Unwraps a nullable value and throws ArgumentNullException with the given name when it
        /// has no value.
        /// </summary>
        public static T GuardNull<T>(this T? value, string name) where T : struct
        {
            return value ?? throw new ArgumentNullException(name);
        }

        /// <summary>
        /// Calls the action with the value, so an unwrapped dialog answer can go straight into a
        /// lambda, as in the confirmation callbacks above.
        /// </summary>
        public static void Inspect<T>(this T value, Action<T> action)
        {
            action(value);
        }
    }
}
