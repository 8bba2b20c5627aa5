/*
 * Loads the current location's shift template groups that fall inside the visible timeline, and
 * saves or deletes whole template groups and single template items. Each save runs its checks in a
 * fixed order: event or location conflicts, then overlapping repeatables, then role and
 * worker-count checks, and finally directive priorities before the save command is sent. Whenever
 * a check needs the user's answer, the method returns and the dialog callback calls the same save
 * method again. Before that call, the callback sets a permission field such as
 * deactivatingShiftRuleDaysIsAllowed, and that field changes how the next pass validates. A
 * successful save, a failed save and most refusals all end by reloading the template items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using System.ComponentModel.Composition;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.Presentation.Facades;
using Unite.Services;
using Prism.Regions;
using System.Threading.Tasks;
using System.Security;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;
using System.Windows.Input;
using Prism.Commands;
using Ascom.Unite.Services.Commands.Commands.Events;
using CommonServiceLocator;
using CommonValidators;
using Prism.Ioc;
using Ascom.Unite.Presentation.Facades.Contracts;
using Ascom.Unite.Services;
using Ascom.Unite.Services.Commands.Commands.CompoundCommands;
using Ascom.Unite.Services.Commands.Commands.Teams;
using Microsoft.Win32;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Contracts.WorkShifts;
using Ascom.Unite.Presentation.Facades.NewModels.Locations;
using Ascom.Unite.Presentation.Facades.WorkShifts;
using Ascom.Unite.Services.Commands.Commands.MessagingGroups;
using Ascom.Unite.Services.Commands.Commands.UserRoles;
using Ascom.Unite.Services.Commands.Commands.WorkShifts;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;
using Ascom.Unite.Services.Commands.DataContracts.Organization;
using Ascom.Unite.Presentation.Facades.Models.Resources;
using Ascom.Unite.Services.Commands.Commands.Organizations;
using Ascom.Unite.Services.Commands.Commands.Resources;
using Ascom.Unite.Services.Commands.DataContracts.Events;
using Ascom.Unite.Services.Commands.DataContracts.UserRoles;
using Ascom.Unite.Services.Commands.DataContracts.Users;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Services.Commands.DataContracts.WorkShifts;
using Ascom.Unite.Presentation.CommonPopups.Managers;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.Presentation;
using System.Media;
using System.Windows;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel: ValidationObject
    {
        #region Db

        /// <summary>
        /// Builds the visible group list from a fresh ShiftTemplateMangers for the current
        /// location. A group is kept only if at least one of its items overlaps the current
        /// timeline, and the kept groups are appended to StiTemplateGroups. Passing
        /// refreshFromBackoffice is forwarded to the manager's load. When addNewTemplateGroup is
        /// true, an empty group in editing state is registered with the manager before the groups
        /// are read back.
        /// </summary>
        private void LoadShiftTemplateItems(bool refreshFromBackoffice = false, bool addNewTemplateGroup = false)
        {
            var locationIdForLoad = CurrentLocationUiModel.Location.Id;
            var manager = new ShiftTemplateMangers(locationIdForLoad);
            manager.LoadShiftTemplateGroups(refreshFromBackoffice);

            if (addNewTemplateGroup)
            {
                // The new group is added to the manager before GetShiftTemplateGroups is called,
                // so it becomes part of the list that the range filter below works on.
                var templateGroupNew = new ShiftTemplateGroupUiModel();

                templateGroupNew.IsEditing = true;

                manager.AddShiftTemplateGroup(templateGroupNew);
            }

            // Timeline bounds are converted into the manager's relative frame so they can be
            // compared directly with each item's RepeatableStart and RepeatableEnd.
            var timelinStart = manager.ToRelative(StiTimelineStart);
            var timelineEnd = manager.ToRelative(StiTimelineEnd);

            // The span between the timeline bounds, for example midnight on one Monday to midnight
            // on the next gives seven days.
            LoadingTimeframe = StiTimelineEnd - StiTimelineStart;

            var templateGroups = manager.GetShiftTemplateGroups();
            // Flattens every group into item and group-id pairs, so the items can be filtered one
            // by one and then regrouped by their owning group.
            var templateItems = templateGroups.SelectMany(group => group.ShiftTemplateItems.Select(item => new ShiftTemplateGroupItemPair { Item = item, GroupId = group.WorkShiftTemplateGroup.WorkShiftTemplateGroupId }));

            // Keeps items that strictly overlap the timeline. An item whose RepeatableEnd equals
            // the timeline start, or whose RepeatableStart equals the timeline end, is dropped.
            var templateItemsWithinRange = templateItems.Where(item => item.Item.RepeatableStart < timelineEnd && item.Item.RepeatableEnd > timelinStart);
            var templateGroupsToReturn = templateItemsWithinRange.GroupBy(x => x.GroupId);
            // Maps each surviving group id back to its group object. Every key comes from
            // templateGroups, so First always finds a match, and the groups keep the order in
            // which their first in-range item appeared.
            var visibleGroups = templateGroupsToReturn.Select(group => templateGroups.First(x => x.WorkShiftTemplateGroup.WorkShiftTemplateGroupId == group.Key)).ToList();

            StiTemplateGroups.AddRange(visibleGroups);
        }

        /// <summary>
        /// Validates a template group and, when every check passes, sends a
        /// SaveShiftTemplateGroupCommand. Blocking conflicts show an error dialog and nothing is
        /// saved. Warnings and role or worker-count conflicts show a confirmation dialog whose
        /// callback either calls this method again or reloads the items.
        /// </summary>
        private void SaveWorkShiftTemplateGroup(ShiftTemplateGroupUiModel templateGroup)
        {
            var locationId = CurrentLocationUiModel.Location.Id;
            var manager = new ShiftTemplateMangers(locationId);
            // A true Result means at least one item clashes with an event or a location. The
            // clashing names are joined with " & " into the localized statement, and any extra
            // Message is added on a new line.
            var validationResult = manager.IsEventOrLocationConflict(templateGroup.ShiftTemplateItems);
            if (validationResult.Result)
            {
                var message = string.Format(resourceManager.GetString("Organizations.Confirmation.TaskError.Statement"), string.Join(" & ", validationResult.Conflicts));
                if (!string.IsNullOrWhiteSpace(validationResult.Message))
                    message += Environment.NewLine + validationResult.Message;
                // Playing the sound sits inside an empty catch, so an audio failure cannot stop
                // the error dialog from appearing.
                try
                {
                    SystemSounds.Asterisk.Play();
                }
                catch { }
                CommonDialogHelpers.ShowErrorDialog(resourceManager, resourceManager.GetString("Organizations.Common.ErrorMessage"), message);
                return;
            }
            // The result is tested directly as a condition, so its type converts to bool. True
            // means the overlap is a hard error, shown with the resource named by KeyMessage. The
            // current deactivatingShiftRuleDaysIsAllowed value is passed in, so a pass that runs
            // after the user has agreed is judged with that permission.
            var validationRepToleranceResult = manager.RepeatablesOverlaping(templateGroup.ShiftTemplateItems, deactivatingShiftRuleDaysIsAllowed);

            if (validationRepToleranceResult)
            {
                var message = resourceManager.GetString(validationRepToleranceResult.KeyMessage);
                try
                {
                    SystemSounds.Asterisk.Play();
                }
                catch { }
                CommonDialogHelpers.ShowErrorDialog(resourceManager, resourceManager.GetString("Organizations.Common.ErrorMessage"), message);
                return;
            }

            // A warning is handled asynchronously. The sound plays on a task, and the continuation
            // posts the confirmation dialog through the dispatcher. Yes sets
            // deactivatingShiftRuleDaysIsAllowed and runs this save again, while No reloads the
            // items.
            if (validationRepToleranceResult.ShouldWarn)
            {
                Task<bool>.Factory.StartNew(() =>
                {
                    try
                    {
                        SystemSounds.Asterisk.Play();
                    }
                    catch { }
                    return true;
                }).ContinueWith(task =>
                {
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!task.IsFaulted && task.Result)
                        {
                            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.UpdateRule.Title", "Organizations.Confirmation.DeactivateDayOfRule.Statement", "Organizations.Confirmation.UpdateRule.Question", result =>
                           {
                               if (result ?? false)
                               {
                                   deactivatingShiftRuleDaysIsAllowed = true;
                                   SaveWorkShiftTemplateGroup(templateGroup);
                               }
                               else
                               {
                                   LoadShiftTemplateItems();
                               }
                           });
                        }
                        else
                        {
                            if (!task.IsFaulted)
                            {
                                deactivatingShiftRuleDaysIsAllowed = true;
                                SaveWorkShiftTemplateGroup(templateGroup);
                            }
                        }
                    }));
                });
                // Saving continues only from the dialog callback, so this call has to stop here.
                return;
            }
            // The role-uniqueness pass runs only when no non-null item that requires a role is
            // missing one. An item is counted when more than one non-null required-role item
            // shares its UserRoleId. For example, roles A, A and B give a count of 2, which
            // selects the plural statement.
            if (!templateGroup.ShiftTemplateItems.Where(r => !r.IsNull && r.Kind.UserRoleIsRequired == true && r.UserRole == null).Any())
            {
                var countConflicts = 0;
                string countConflictsString = "";

                var nonNullTemplateItems = templateGroup.ShiftTemplateItems.Where(i => !i.IsNull).ToList();

                foreach (var shiftTemplateItem in nonNullTemplateItems)
                {
                    if (templateGroup.ShiftTemplateItems.Where(i => (!i.IsNull && i.Kind.UserRoleIsRequired == true && i.UserRoleId == shiftTemplateItem.UserRoleId)).Count() > 1)
                        countConflicts++;

                    shiftTemplateItem.UserRole = null;
                }

                if (countConflicts == 1)
                    countConflictsString = "Organizations.Confirmation.Conflict.Statement";
                else
                    if (countConflicts > 1)
                    countConflictsString = "Organizations.Confirmation.Conflicts.Statement";


                // The dialog defaults to Cancel. Yes calls this save again, while No reloads the
                // items unless the UI is in the Adding state, where the unsaved group is kept.
                if (!string.IsNullOrEmpty(countConflictsString))
                {
                    CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.Conflict.Title", countConflictsString,
                   "Organizations.Confirmation.Conflict.Question", result =>
                   {
                       if (result ?? false)
                       {
                           SaveWorkShiftTemplateGroup(templateGroup);
                       }
                       else
                           if (currentUiState != UiState.Adding)
                       {
                           LoadShiftTemplateItems();
                       }
                   }, Ascom.Unite.Presentation.ViewModels.ConfirmationViewModel.DefaultButton.Cancel);
                    return;
                }
            }
            // The worker-count pass runs only when every non-null item's kind defines
            // NumberOfRequiredWorkersForShift. A nonzero required count above the kind's maximum
            // is lowered to that maximum, so 5 with a maximum of 3 becomes 3 and counts as one
            // conflict. Items with a count of 0 are never clamped.
            if (!templateGroup.ShiftTemplateItems.Where(r => !r.IsNull && r.Kind.NumberOfRequiredWorkersForShift == null).Any())
            {
                var countConflicts = 0;

                string countConflictsString = "";

                foreach (var shiftTemplateItem in templateGroup.ShiftTemplateItems)
                {
                    if (shiftTemplateItem.NumberOfRequiredWorkers != 0
                    && shiftTemplateItem.NumberOfRequiredWorkers
                           > shiftTemplateItem.Kind.MaxNumberOfRequiredWorkersForShift)
                    {
                        countConflicts++;
                        shiftTemplateItem.NumberOfRequiredWorkers = shiftTemplateItem.Kind.MaxNumberOfRequiredWorkersForShift;
                    }
                }

                if (countConflicts == 1)
                    countConflictsString = "Organizations.Confirmation.ConflictMaxNumberOfWorkers.Statement";
                else
                    if (countConflicts > 1)
                    countConflictsString = "Organizations.Confirmation.ConflictsMaxNumberOfWorkers.Statement";

                // If the user accepts, the next pass finds the clamped counts no longer above the
                // maximum, so this dialog is not raised again for the same values.
                if (!string.IsNullOrEmpty(countConflictsString))
                {
                    CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.Conflict.Title", countConflictsString,
                   "Organizations.Confirmation.Conflict.Question", result =>
                   {
                       if (result ?? false)
                       {
                           SaveWorkShiftTemplateGroup(templateGroup);
                       }
                       else
                           if (currentUiState != UiState.Adding)
                       {
                           LoadShiftTemplateItems();
                       }
                   }, Ascom.Unite.Presentation.ViewModels.ConfirmationViewModel.DefaultButton.Cancel);
                    return;
                }
            }
            // The area id is the same location id. Each item is wrapped with a null priority, the
            // manager assigns directive priorities, and the result is turned into a map from item
            // id to priority for the command. ToDictionary throws if two items share an id.
            var locationIdForLoad = CurrentLocationUiModel.Location.Id;
            var shiftTemplateMangers = new ShiftTemplateMangers(locationIdForLoad);
            var areaId = CurrentLocationUiModel.Location.Id;
            var params_ = new IssueDirectivePriorityParams(areaId, null);
            var shiftTemplateItems = templateGroup.ShiftTemplateItems.Select(i => new ShiftTemplateItemModelWithDirectivePriority(i.WorkShiftTemplateItem, null)).ToList();
            var model = shiftTemplateMangers.IssueDirectivePriorities(shiftTemplateItems, params_);
            var shiftTemplateItemsForSync = model.ShiftTemplateItems.ToDictionary(item => item.WorkShiftTemplateItemId, item => item.DirectivePriority);
            var command = new SaveShiftTemplateGroupCommand(RunWorkspace.Instance.CurrentLogin, locationIdForLoad, templateGroup.WorkShiftTemplateGroup, shiftTemplateItemsForSync);
            // On success the group leaves edit mode, the UI state resets and the items reload. On
            // error the items reload and the group name is logged with the error.
            SaveCommand(command, response =>
                 {
                     templateGroup.IsEditing = false;
                     UpdateUiState(UiState.None);

                     LoadShiftTemplateItems();
                 }, error =>
                 {
                     LoadShiftTemplateItems();

                     LogService.Error($"SaveWorkShiftTemplateGroup {templateGroup.WorkShiftTemplateGroup.Name} {error}");
                 });
        }

        /// <summary>
        /// Asks the user to confirm deleting a rule. It does not delete anything itself: on
        /// confirmation it sets deletingShiftRuleIsAllowed and passes the group to
        /// SaveWorkShiftTemplateGroup. Declining reloads the items.
        /// </summary>
        private void DeleteWorkShiftTemplateGroup(ShiftTemplateGroupUiModel templateGroup)
        {
            // The sound plays on a background task whose body catches its own exceptions and
            // returns true.
            var soundTask = Task<bool>.Factory.StartNew(() =>
            {
                try
                {
                    SystemSounds.Asterisk.Play();
                }
                catch { }
                return true;
            });

            // The continuation is not bound to the UI thread, so the dialog is posted through
            // Dispatcher.BeginInvoke. If the task faulted, neither the dialog nor the save runs.
            soundTask.ContinueWith(task =>
            {
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (task.IsFaulted == false && task.Result == true)
                    {
                        CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.DeleteRule.Title", "Organizations.Confirmation.DeleteRule.Statement", "Organizations.Confirmation.DeleteRule.Question", result =>
                        {
                            if (result ?? false)
                            {
                                deletingShiftRuleIsAllowed = true;

                                SaveWorkShiftTemplateGroup(templateGroup);
                            }
                            else
                            {
                                LoadShiftTemplateItems();
                            }
                        });
                    }
                    else
                    {
                        if (task.IsFaulted == false)
                        {
                            deletingShiftRuleIsAllowed = true;

                            SaveWorkShiftTemplateGroup(templateGroup);
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// Follows the same sound-then-confirm pattern for deleting template items. Confirming sets
        /// deletingShiftTemplatesIsAllowed and saves the item again with the same operation, while
        /// declining reloads the items.
        /// </summary>
        private void VerificateDeleteShiftTemplates(Ascom.Unite.Presentation.Facades.Models.WorkShiftTemplateItemModel templateItem, SaveOperation operation)
        {
            var soundTask = Task<bool>.Factory.StartNew(() =>
            {
                try
                {
                    SystemSounds.Asterisk.Play();
                }
                catch { }
                return true;
            });

            soundTask.ContinueWith(task =>
            {
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (task.IsFaulted == false && task.Result == true)
                    {
                        CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.DeleteTemplate.Title", "Organizations.Confirmation.DeleteTemplate.Statement", "Organizations.Confirmation.DeleteTemplate.Question", result =>
                        {
                            if (result ?? false)
                            {
                                deletingShiftTemplatesIsAllowed = true;
                                SaveWorkShiftTemplateItem(templateItem, operation);
                            }
                            else
                            {
                                LoadShiftTemplateItems();
                            }
                        });
                    }
                    else
                    {
                        if (task.IsFaulted == false)
                        {
                            deletingShiftTemplatesIsAllowed = true;

                            SaveWorkShiftTemplateItem(templateItem, operation);
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// Selects what SaveWorkShiftTemplateItem does once validation passes. Add and Edit send
        /// their matching command. Refresh only reloads, and it also skips the role-conflict
        /// branch.
        /// </summary>
        enum SaveOperation
        {
            Add,
            Edit,
            Refresh
        }

        /// <summary>
        /// Validates one template item and then either saves it or, when its kind requires a role
        /// that is not set, works through the role-conflict handling. The item is converted to a UI
        /// model so the manager's checks, which take arrays, can run on a single-element array.
        /// </summary>
        private void SaveWorkShiftTemplateItem(Ascom.Unite.Presentation.Facades.Models.WorkShiftTemplateItemModel templateItem, SaveOperation operation)
        {
            var locationIdForLoad = CurrentLocationUiModel.Location.Id;
            var shiftTemplateMangers = new ShiftTemplateMangers(locationIdForLoad);
            var uiModel = shiftTemplateMangers.GetShiftTemplateItemUiModel(templateItem);

            var validationResult = shiftTemplateMangers.IsEventOrLocationConflict(new ShiftTemplateItemUiModel[] { uiModel });

            if (validationResult.Result)
            {
                var message = string.Format(resourceManager.GetString("Organizations.Confirmation.TaskError.Statement"), string.Join(" & ", validationResult.Conflicts));
                if (!string.IsNullOrWhiteSpace(validationResult.Message))
                    message += Environment.NewLine + validationResult.Message;
                try
                {
                    SystemSounds.Asterisk.Play();
                }
                catch { }
                CommonDialogHelpers.ShowErrorDialog(resourceManager, resourceManager.GetString("Organizations.Common.ErrorMessage"), message);
                return;
            }
            // When ForceShiftDirectives is set, the overlap check and its warning dialog are
            // skipped entirely.
            if (!ForceShiftDirectives)
            {
                var validationRepToleranceResult = shiftTemplateMangers.RepeatablesOverlaping(new ShiftTemplateItemUiModel[] { uiModel }, deactivatingShiftRuleDaysIsAllowed);

                if (validationRepToleranceResult)
                {
                    var message = resourceManager.GetString(validationRepToleranceResult.KeyMessage);
                    try
                    {
                        SystemSounds.Asterisk.Play();
                    }
                    catch { }
                    CommonDialogHelpers.ShowErrorDialog(resourceManager, resourceManager.GetString("Organizations.Common.ErrorMessage"), message);
                    return;
                }

                // Same asynchronous warning flow as for groups. Confirming sets
                // deactivatingShiftRuleDaysIsAllowed and runs this save again with the same
                // operation.
                if (validationRepToleranceResult.ShouldWarn)
                {
                    Task<bool>.Factory.StartNew(() =>
                    {
                        try
                        {
                            SystemSounds.Asterisk.Play();
                        }
                        catch { }
                        return true;
                    }).ContinueWith(task =>
                    {
                        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                        {
                        if (!task.IsFaulted && task.Result)
                        {
                            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Organizations.Confirmation.UpdateRule.Title", "Organizations.Confirmation.DeactivateDayOfRule.Statement", "Organizations.Confirmation.UpdateRule.Question", result =>
                           {
                               if (result ?? false)
                               {
                                   deactivatingShiftRuleDaysIsAllowed = true;
                                   SaveWorkShiftTemplateItem(templateItem, operation);
                               }
                               else
                               {
                                   LoadShiftTemplateItems();
                               }
                           });
                        }
                        else
                        {
                            if (!task.IsFaulted)
                            {
                                deactivatingShiftRuleDaysIsAllowed = true;
                                SaveWorkShiftTemplateItem(templateItem, operation);
                            }
                        }
                        }));
                    });
                    return;
                }
            }
            // The normal save path runs when there is no UI model, when the kind needs no role, or
            // when a required role is present. Any stored conflict candidates are cleared first.
            if (uiModel == null || uiModel.Kind.UserRoleIsRequired == false || (uiModel.Kind.UserRoleIsRequired == true && uiModel.UserRole != null))
            {
                shiftTemplateItemsToCheckConflict = null;
                if (operation == SaveOperation.Add || operation == SaveOperation.Edit)
                {
                    var timeline = GetTimeline();

                    // Only items overlapping the visible range, with inclusive bounds here, are
                    // trimmed to the drawing timeline before saving.
                    if ((templateItem.RepeatableStart <= StiTimelineEnd && templateItem.RepeatableEnd >= StiTimelineStart))
                    {
                        var drawingTimeline = shiftTemplateMangers.ToDrawing(timeline);

                        // The start moves forward by whole days only, keeping its time of day. A
                        // start of day 1 at 10:00 with a drawing start of day 4 at 00:00 is 2 days
                        // 14 hours apart; Days gives 2, so the new start is day 3 at 10:00.
                        if (drawingTimeline.Start > templateItem.RepeatableStart)
                            templateItem.RepeatableStart = templateItem.RepeatableStart.AddDays(drawingTimeline.Start.Subtract(templateItem.RepeatableStart).Days);

                        // The difference is negative, and Days truncates toward zero before 1 is
                        // added. An end of day 10 at 18:00 with a drawing end of day 7 at 00:00
                        // gives -3 days 18 hours, so -3 + 1 = -2 and the new end is day 8 at
                        // 18:00.
                        if (drawingTimeline.End < templateItem.RepeatableEnd)
                            templateItem.RepeatableEnd = templateItem.RepeatableEnd.AddDays((drawingTimeline.End - templateItem.RepeatableEnd).Days + 1);
                    }
                }
                var areaId = CurrentLocationUiModel.Location.Id;
                var params_ = new IssueDirectivePriorityParams(areaId, null);
                // Priorities are issued for just this item, and the resulting map is handed to
                // whichever command is sent.
                var item = new ShiftTemplateItemModelWithDirectivePriority(templateItem, null);
                var model = shiftTemplateMangers.IssueDirectivePriorities(new[] { item }, params_);
                var shiftTemplateItems = model.ShiftTemplateItems.ToDictionary(arrayItem => arrayItem.WorkShiftTemplateItemId, arrayItem => arrayItem.DirectivePriority);

                // Add and Edit differ only in the command type. Both end editing, reset the UI
                // state and reload the items once the command succeeds.
                if (operation == SaveOperation.Add)
                {
                    var addCommand = new AddShiftTemplateItemCommand(RunWorkspace.Instance.CurrentLogin, locationIdForLoad, templateItem, shiftTemplateItems);
                    SaveCommand(addCommand, response =>
                    {
                        templateItem.IsEditing = false;
                        UpdateUiState(UiState.None);

                        LoadShiftTemplateItems();
                    });
                }
                else if (operation == SaveOperation.Edit)
                {
                    var editCommand = new EditShiftTemplateItemCommand(RunWorkspace.Instance.CurrentLogin, locationIdForLoad, templateItem, shiftTemplateItems);
                    SaveCommand(editCommand, response =>
                    {
                        templateItem.IsEditing = false;
                        UpdateUiState(UiState.None);

                        LoadShiftTemplateItems();
                    });
                }
                else if (operation == SaveOperation.Refresh)
                {
                    LoadShiftTemplateItems();
                }

                return;
            }
            else
            {
                // Reached when a required role is missing. The first list slot holds the UI model
                // for a new item, one with an empty Id, and null for an existing item. The
                // previously stored conflict candidate and the operation are kept for the checks
                // below.
                if (operation != SaveOperation.Refresh)
                {
                    List<ShiftTemplateItemUiModel> listItems = new List<ShiftTemplateItemUiModel>();
                    listItems.Add(templateItem.Id == Guid.Empty ? uiModel : null);

                    ShiftTemplateItemUiModel shiftTemplepubli = shiftTemplateItemsToCheckConflict == null ? null : shiftTemplateItemsToCheckConflict[0];

                    SaveOperation operationpupli = operation;

                    if (shiftTemplateItemsToCheckConflict != null)
                    {
                        var counter = 0;

                        if (listItems != null)
                        {
                            // Walks each day from the stored candidate's RepeatableStart to its
                            // RepeatableEnd inclusive. A day is counted when its DayOfWeek index
                            // is set in RepeatDays, where index 0 is Sunday, and an override is
                            // counted only when its RepeatableDate equals the day exactly, time
                            // included.
                            for (var timeCounter = shiftTemplateItemsToCheckConflict[0].RepeatableStart; timeCounter <= shiftTemplateItemsToCheckConflict[0].RepeatableEnd; timeCounter = timeCounter + TimeSpan.FromDays(1))
                            {
                                for (int i = 0; i < shiftTemplateItemsToCheckConflict[0].RepeatDays.LongLength; i++)
                                {
                                    if (timeCounter.DayOfWeek == (DayOfWeek)i && shiftTemplateItemsToCheckConflict[0].RepeatDays[i] == true)
                                        counter++;
                                }

                                for (int b = 0; b < shiftTemplateItemsToCheckConflict[0].RepeatDaysOverride.LongLength; b++)
                                {
                                    if (shiftTemplateItemsToCheckConflict[0].RepeatDaysOverride[b].RepeatableDate == timeCounter)
                                        counter++;
                                }
                            }
                        }
                        // A count of zero means the candidate has no occurrences left, so the list
                        // is rebuilt from the stored candidates. For an existing item, the item
                        // being saved is filtered out of that list.
                        if (counter == 0)
                        {
                            listItems.Clear();

                            if (templateItem.Id != Guid.Empty && shiftTemplateItemsToCheckConflict.LongLength > 0)
                            {
                                listItems.AddRange(shiftTemplateItemsToCheckConflict); //Edit or Refresh when events are cleared
                                listItems = templateItem.Id == Guid.Empty ? listItems.Where(e => e != uiModel).ToList() : listItems.Where(e => e.WorkShiftTemplateItemId != uiModel.WorkShiftTemplateItemId).ToList();
                            }
                            else if (templateItem.Id == Guid.Empty && shiftTemplateItemsToCheckConflict.LongLength > 0)
                            {
                                listItems.Add(shiftTemplateItemsToCheckConflict.LongLength > 0 ? shiftTemplateItemsToCheckConflict[0] : null); //Add when a new ST is edited
                            }
                        }
                    }

                    // For a new item this needs at least two entries and a span longer than the
                    // second entry's; for an existing item, a span that differs from the first
                    // entry's. The role checks must also pass, and only then are the candidates
                    // stored for the next pass instead of being resolved now.
                    if ((templateItem.Id == Guid.Empty ? (listItems.Count > 1 && (uiModel.RepeatableEnd - uiModel.RepeatableStart) > listItems[1].RepeatableEnd - listItems[1].RepeatableStart) : (listItems.Count > 0 && (uiModel.RepeatableEnd - uiModel.RepeatableStart) != (listItems[0].RepeatableEnd - listItems[0].RepeatableStart))) && (listItems.Count == 0 || uiModel.RoleIsSpendable || uiModel.AssignmentRoleTypeEnumModel != AssignmentRoleTypeEnumModel.Location)
                        && (listItems.Count == 0 || !listItems[0].RoleIsSpendable || mappingStates || (!mappingStates && conflictedShiftRooleMessageIsAllowed)))
                    {
                        if (templateItem.Id == Guid.Empty)
                        {
                            shiftTemplateItemsToCheckConflict = new ShiftTemplateItemUiModel[1] { listItems[1] };
                        }
                        else
                        {
                            shiftTemplateItemsToCheckConflict = listItems.ToArray();
                        }
                    }
                    else
                    {
                        // From here the conflict warning may be shown again later. The stored
                        // candidates are dropped when nothing earlier was stored, when only one
                        // entry remains, when the item is new, or when the first entry still has
                        // the same bounds as the earlier candidate.
                        conflictedShiftRooleMessageIsAllowed = true;

                        if (shiftTemplepubli == null || listItems.Count == 1 || templateItem.Id == Guid.Empty || (templateItem.Id != Guid.Empty && listItems[0].RepeatableStart == shiftTemplepubli.RepeatableStart && listItems[0].RepeatableEnd == shiftTemplepubli.RepeatableEnd))
                        {
                            shiftTemplateItemsToCheckConflict = null;
                        }

                        ShiftTemplateItemUiModel shiftTemplateItemNotAllySelect = listItems.Count == 0 ? null : ((listItems[0].UserRoleAssignedType != AssignmentRoleTypeEnumModel.AllOnShift))
                        && ((uiModel.RoleIsSpendable && listItems[0].AssignmentRoleTypeEnumModel == AssignmentRoleTypeEnumModel.Location) || (listItems[0].AssignmentRoleTypeEnumModel != AssignmentRoleTypeEnumModel.Location && !listItems[0].RoleIsSpendable)) ? shiftTemplateItemsToCheckConflict[0] : null;

                        // The comparison with General relies on the declared order of the
                        // assignment role enum. All-on-shift entries never qualify, and they fall
                        // through to the warning message box below.
                        if (listItems == null || listItems.Count == 0 || ((listItems[0].UserRoleAssignedType != AssignmentRoleTypeEnumModel.AllOnShift) && ((uiModel.RoleIsSpendable && listItems[0].AssignmentRoleTypeEnumModel < AssignmentRoleTypeEnumModel.General) || (listItems[0].AssignmentRoleTypeEnumModel != AssignmentRoleTypeEnumModel.Location && !listItems[0].RoleIsSpendable))))
                        {
                            // With no entries, or when the earlier candidate is unchanged and has
                            // the same assignment type, the method resets state and reloads. After
                            // an Add, that reload also creates a new editing group.
                            if (listItems.Count == 0 || (shiftTemplepubli != null && (listItems[0].RepeatableStart == shiftTemplepubli.RepeatableStart && listItems[0].RepeatableEnd
                                == shiftTemplepubli.RepeatableEnd) && shiftTemplateItemNotAllySelect.AssignmentRoleTypeEnumModel == (listItems == null || listItems.Count == 0 ? AssignmentRoleTypeEnumModel.Location : listItems[0].AssignmentRoleTypeEnumModel))
                            )
                            {
                                UpdateUiState(UiState.None);
                                LoadShiftTemplateItems(false, operationpupli == SaveOperation.Add);
                                return;
                            }
                            // New items take the first list entry and existing items take the
                            // second, and the resulting command is stored before GoToRolesCommand
                            // runs with Role.
                            rolesCommandShiftTemplate = new RolesShiftTemplateCommand(templateItem.Id == Guid.Empty ? listItems[0] : listItems[1], shiftTemplateItemNotAllySelect, operationpupli);
                            GoToRolesCommand.Execute(Role);
                        }
                        else
                        {
                            // The warning clears conflictedShiftRooleMessageIsAllowed, and the
                            // items are reloaded after it is closed.
                            MessageBox.Show(SettingsString("Organizations.Rule.AllItemIsConflectWithShiftRoolsMessage.Statement"), SettingsString("Organizations.Rule.AllItemIsConflectWithShiftRoolsMessage.Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                            conflictedShiftRooleMessageIsAllowed = false;
                            LoadShiftTemplateItems();
                        }
                    }
                }

                // Every role-conflict path that does not return earlier ends with the UI state
                // reset, including Refresh, which skips the conflict handling.
                UpdateUiState(UiState.None);
                return;
            }
        }
        #endregion

    }
}
