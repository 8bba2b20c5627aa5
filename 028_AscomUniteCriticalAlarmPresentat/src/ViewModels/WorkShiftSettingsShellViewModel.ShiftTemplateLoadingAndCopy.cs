/*
 * Loads, saves and copies the shift templates of the assignment area that belongs to the selected
 * unit, and keeps the copy-source lists and static assignments in step with server changes. Each
 * server call goes through a facade singleton and returns a task. Its continuation writes results
 * to bound collections and properties on the UI thread, either through the facade dispatcher or
 * through a scheduler captured from the current synchronization context. Failed tasks simply end
 * the continuation, and no error is shown here. Loading rebuilds the groups from the area's
 * strategy, and copying checks for existing shifts, may ask the user, copies on the server and
 * then reloads.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Configuration;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Resources;
    using System.Threading.Tasks;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using CommonDialogHelpers = Ascom.Unite.Presentation.CommonDialogHelpers;

    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// Fetches the assignment areas for the selected site and publishes them twice. The full
        /// list is kept in activeAssignmentAreas, which later feeds the copy-source lists, and the
        /// areas' organizations become ActiveOrganizations. The WaitingForOrganizations busy state
        /// is raised before the call and lowered on both the success path and the failure path.
        /// </summary>
        private void GetOrganizationsWithAssignmentAreaBySite(SiteModel site)
        {
            this.BusyWaiterOrganizationSelector.SetBusyState("WaitingForOrganizations", true);
            UserAssignmentFacade.Instance.GetAssignmentAreasBySite(this.SelectedSite.Id, false).ContinueWith(delegate(Task<IEnumerable<AssignmentAreaModel>> result)
            {
                // On failure the busy state set above is cleared on the UI thread.
                if (result.IsFaulted)
                {
                    global::Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                    {
                        this.BusyWaiterOrganizationSelector.SetBusyState("WaitingForOrganizations", false);
                    });
                    return;
                }

                // No scheduler is passed to this continuation, so it need not run on the UI
                // thread, and the collections the view binds to are therefore replaced through the
                // dispatcher.
                global::Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                {
                    this.activeAssignmentAreas = new ObservableCollection<AssignmentAreaModel>(result.Result);
                    // Organizations are taken in area order, one for each area returned.
                    this.ActiveOrganizations = new ObservableCollection<OrganizationModel>(result.Result.Select((AssignmentAreaModel item) => item.Organization));
                    this.BusyWaiterOrganizationSelector.SetBusyState("WaitingForOrganizations", false);
                });
            });
        }

        /// <summary>
        /// Pushes a whole shift group to the server. A group still present in ShiftGroups has its
        /// items updated, while a group no longer in that list is treated as removed and its items
        /// are deleted. The item list is materialized once, so the continuation stamps the same
        /// objects that were sent.
        /// </summary>
        private void SaveWorkShiftTemplateGroup(ShiftTemplateGroupUiModel group)
        {
            var templateItems = group.GetWorkshiftTemplateItems().ToList();

            if (ShiftGroups.Any(g => g == group))
            {
                WorkShiftFacade.Instance.UpdateWorkShiftTemplateItems(templateItems)
                    .ContinueWith(
                        task =>
                            {
                                if (task.IsFaulted)
                                {
                                    return;
                                }

                                foreach (var updatedItem in task.Result)
                                {
                                    // Each returned item is matched by Id to a sent item, and its
                                    // new Timestamp is copied back so the next update sends the
                                    // server's current value. Single throws if no sent item, or
                                    // more than one, has that Id.
                                    templateItems.Single(x => x.Id == updatedItem.Id).Timestamp = updatedItem.Timestamp;
                                }
                            },
                        TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here
            }
            else
            {
                // No continuation is attached, so the outcome of the delete is not read here.
                WorkShiftFacade.Instance.DeleteWorkShiftTemplateItems(templateItems);
            }
        }

        /// <summary>
        /// Saves a single template item according to the operation. Group feedback is refreshed
        /// before the server call, so it reflects the edit without waiting for the round trip.
        /// </summary>
        private void SaveWorkShiftTemplateItem(WorkShiftTemplateItemModel templateItem, SaveOperation operation)
        {
            this.UpdateGroupFeedback();
            
            switch (operation)
            {
                case SaveOperation.Add:
                    // A new item is added to the current unit's assignment area. The reply's
                    // single item carries the server Id and Timestamp, which are written back onto
                    // the same model so later updates and deletes address the stored item.
                    WorkShiftFacade.Instance.AddWorkshiftTemplateItemsToAssignmentArea(this.CurrentAssignmentAreaForUnit.Id, new[] { templateItem })
                        .ContinueWith(task =>
                                          {
                                              if (task.IsFaulted)
                                              {
                                                  return;
                                              }

                                              var addedItem = task.Result.Single();
                                              templateItem.Id = addedItem.Id;
                                              templateItem.Timestamp = addedItem.Timestamp;
                                          },
                                      TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here
                    break;

                case SaveOperation.Update:
                    WorkShiftFacade.Instance.UpdateWorkShiftTemplateItems(new[] { templateItem })
                        .ContinueWith(task =>
                                          {
                                              if (task.IsFaulted)
                                              {
                                                  return;
                                              }

                                              // Only the timestamp changes on update. Keeping it
                                              // current lets the next update of this item send the
                                              // latest value.
                                              templateItem.Timestamp = task.Result.Single().Timestamp;
                                          }, 
                                      TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here
                    break;

                case SaveOperation.Delete:
                    WorkShiftFacade.Instance.DeleteWorkShiftTemplateItems(new[] { templateItem });
                    break;

                default:
                    // Any value other than Add, Update or Delete throws, naming the parameter.
                    throw new ArgumentOutOfRangeException("operation");
            }
        }

        /// <summary>
        /// Reloads the template items of the current unit's assignment area and rebuilds
        /// ShiftGroups from them. Nothing happens when no area is selected.
        /// </summary>
        private void LoadShiftTemplateItems(bool isOrganizationChange = false, bool isShiftCopy = false)
        {
            if (this.CurrentAssignmentAreaForUnit == null)
            {
                return;
            }

            // The strategy is set before the asynchronous load, so the reset is chosen, and its
            // template items are created, with this area's strategy.
            this.strategy = this.CurrentAssignmentAreaForUnit.WorkShiftStrategy;

            WorkShiftFacade.Instance.GetWorkshiftTemplateItemsByAssignmentArea(this.CurrentAssignmentAreaForUnit.Id)
                .ContinueWith(task =>
                    {
                        if (task.IsFaulted)
                        {
                            return;
                        }

                        // Loaded items are rebuilt as the single static group for the predefined-shift
                        // strategies and as weekday groups otherwise; the two flag parameters are not
                        // read in this method.
                        if (this.strategy.OneOf(WorkShiftStrategy.Static, WorkShiftStrategy.RoleV2Static))
                        {
                            this.ResetStaticShiftGroup(task.Result);
                        }
                        else
                        {
                            this.ResetDynamicShiftGroups(task.Result);
                        }
                    },
                TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here

            // This is raised synchronously, before the load completes, so listeners see the new
            // strategy before the templates arrive.
            this.OnPropertyChanged(() => this.Strategy);
        }

        /// <summary>
        /// Asks the server whether the current area has active shift jobs and stores the answer in
        /// AutoStartActivated on the UI thread. A failed call leaves the previous value in place.
        /// </summary>
        private void CheckAssignmentAreaAutoStartActive()
        {
            if (this.CurrentAssignmentAreaForUnit == null)
            {
                return;
            }

            UserAssignmentFacade.Instance.AssignmentAreaHasActiveShiftJobs(this.CurrentAssignmentAreaForUnit.Id)
                .ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    this.AutoStartActivated = task.Result;
                },
                TaskScheduler.FromCurrentSynchronizationContext()); // we're on UI thread here
        }

        /// <summary>
        /// Rebuilds ShiftGroups with one group for each distinct Group value among the items. A
        /// fresh WeekdaySelectionCoordinator is shared by all the new groups, and its
        /// ChildrenUpdated event refreshes the group feedback.
        /// </summary>
        private void ResetDynamicShiftGroups(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItemModels)
        {
            this.ShiftGroups.Clear();
            this.weekdaySelectionCoordinator = new WeekdaySelectionCoordinator();
            this.weekdaySelectionCoordinator.ChildrenUpdated += (sender, args) => this.UpdateGroupFeedback();

            foreach (var group in workShiftTemplateItemModels.GroupBy(item => item.Group))
            {
                var newGroupUiModel = new ShiftTemplateGroupUiModel(this, this.weekdaySelectionCoordinator, this.CurrentAssignmentAreaForUnit.Id, group.Key);
                var templateItem = group.First();
                // Weekday flags are read from the first item of each group only, so the items
                // within a group are taken to share their weekdays.
                newGroupUiModel.SetWeekdayFlags(templateItem.Monday, templateItem.Tuesday, templateItem.Wednesday, templateItem.Thursday, templateItem.Friday, templateItem.Saturday, templateItem.Sunday);

                // Items within a group are ordered by the string form of Start through
                // NaturalSortComparer, and each is wrapped with the current Strategy.
                var templateItemUiModels = group.OrderBy(item => item.Start.ToString(), new NaturalSortComparer()).Select(item => new ShiftTemplateItemUiModel(newGroupUiModel, item, this.Strategy));
                newGroupUiModel.Load(templateItemUiModels);

                this.ShiftGroups.Add(newGroupUiModel);
            }

            // Refreshed after the rebuild, which also covers an empty input that leaves
            // ShiftGroups empty.
            this.UpdateGroupFeedback();
        }

        /// <summary>
        /// Rebuilds ShiftGroups as a single group with an empty name. It is active on all seven
        /// weekdays and holds every item. Unlike the weekday groups, no ChildrenUpdated handler is
        /// attached to this coordinator.
        /// </summary>
        private void ResetStaticShiftGroup(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItemModels)
        {
            this.ShiftGroups.Clear();
            this.weekdaySelectionCoordinator = new WeekdaySelectionCoordinator();

            var staticGroupModel = new ShiftTemplateGroupUiModel(this, this.weekdaySelectionCoordinator, this.CurrentAssignmentAreaForUnit.Id, string.Empty);
            staticGroupModel.SetWeekdayFlags(true, true, true, true, true, true, true);
            
            // With automatic shift start the shifts are ordered by Start; otherwise they are
            // ordered by Name with NaturalSortComparer. ToList fixes the sequence, so the same
            // objects are counted and loaded.
            var templateItemUiModels = (this.CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart ? 
                workShiftTemplateItemModels.OrderBy(item => item.Start) :
                workShiftTemplateItemModels.OrderBy(item => item.Name, new NaturalSortComparer()))
                .Select(item => new ShiftTemplateItemUiModel(staticGroupModel, item, this.Strategy)).ToList();

            // Zero or one shift gives false, and two or more give true. The change is raised by
            // property name because the field is set directly.
            this.hasMultipleShifts = templateItemUiModels.Count > 1;
            this.OnPropertyChanged("HasMultipleShifts");

            staticGroupModel.Load(templateItemUiModels);
            this.ShiftGroups.Add(staticGroupModel);

            this.UpdateGroupFeedback();
        }

        /// <summary>
        /// Asks the server whether the current area has work shifts as of DateTime.Now. If it does,
        /// the user must confirm before copying. If it has none, or the check fails, copying starts
        /// without asking.
        /// </summary>
        private void TryCopyShiftTemplates()
        {
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            WorkShiftFacade.Instance.CheckAssignmentAreaHasWorkShifts(
                this.CurrentAssignmentAreaForUnit.Id,
                DateTime.Now)
                .ContinueWith(t =>
                                  {
                                      if (!t.IsFaulted && t.Result)
                                      {
                                          CommonDialogHelpers.ShowConfirmationDialog(
                                              this.resourceManager,
                                              "Organizations.Confirmation.CopyTemplate.Title",
                                              "Organizations.Confirmation.CopyTemplate.Statement",
                                              "Organizations.Confirmation.CopyTemplate.Question",
                                              result =>
                                                  {
                                                      // The dialog result is nullable, and only an
                                                      // explicit true copies, so declining or closing the
                                                      // dialog leaves the templates unchanged.
                                                      if (result.HasValue && result.Value)
                                                      {
                                                          this.CopyShiftTemplates();
                                                      }
                                                  });
                                      }
                                      else
                                      {
                                          this.CopyShiftTemplates();
                                      }
                                  },
                scheduler);
        }

        /// <summary>
        /// Copies in two server steps. First the source unit's assignment area is looked up from
        /// currentUnitToCopy, and then the server copies its template items into the current area.
        /// The scheduler is captured up front, on the UI thread, so both nested continuations
        /// return to it.
        /// </summary>
        private void CopyShiftTemplates()
        {
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            UserAssignmentFacade.Instance.GetAssignmentAreaByOrganization(this.currentUnitToCopy.Id).ContinueWith(
                task =>
                    {
                        if (task.IsFaulted)
                        {
                            return;
                        }

                        WorkShiftFacade.Instance.CopyWorkshiftTemplateItemsByAssignmentArea(task.Result.Id, this.CurrentAssignmentAreaForUnit.Id).ContinueWith(
                        task2 =>
                                               {
                                                   if (task2.IsFaulted)
                                                   {
                                                       return;
                                                   }

                                                   // After a successful copy, the templates are
                                                   // reloaded from the server so the groups show the
                                                   // copied items. A failure in either step ends the
                                                   // chain without a reload.
                                                   this.LoadShiftTemplateItems(isShiftCopy: true);
                                               },
                                           scheduler);
                    },
                scheduler);
        }

        /// <summary>
        /// Rebuilds the copy-source lists from the areas last loaded for the site, and only when an
        /// organization is selected.
        /// </summary>
        private void ReloadUnitsToCopyCollections()
        {
            if (this.SelectedOrganization == null)
            {
                return;
            }

            this.BuildUnitsToCopyCollections(this.activeAssignmentAreas);
        }

        /// <summary>
        /// Fills three copy-source lists from areas, each excluding the selected organization.
        /// Shift templates can be copied only between compatible strategies: Dynamic and Day with
        /// each other, and Base and Ext with each other. For example, a Day area may copy from a
        /// Dynamic area but not from a Base area.
        /// </summary>
        private void BuildUnitsToCopyCollections(IEnumerable<AssignmentAreaModel> areas)
        {
            if (this.CurrentAssignmentAreaForUnit == null)
            {
                return;
            }

            // Organizations to copy shifts from
            var organizations =
                areas.Where(
                        area => area.WorkShiftStrategy.OneOf(WorkShiftStrategy.Dynamic, WorkShiftStrategy.Day) && this.CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.Dynamic, WorkShiftStrategy.Day)
                        || area.WorkShiftStrategy.OneOf(WorkShiftStrategy.Base, WorkShiftStrategy.Ext) && this.CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.Base, WorkShiftStrategy.Ext))
                    .Select(area => area.Organization)
                    .Where(unit => this.SelectedOrganization == null || this.SelectedOrganization.Id != unit.Id);

            // Each list is replaced by a new collection and announced, so bindings pick up the new
            // instance. The lazy query above is evaluated at this point.
            this.UnitsToCopyShiftsFrom = new ObservableCollection<OrganizationModel>(organizations);
            this.OnPropertyChanged(() => this.UnitsToCopyShiftsFrom);

            // Organizations to copy unit and location roles from
            var copyUnitAndLocationRolesUnits =
                areas.Where(this.IsUnitAndLocationRolesCopySource).Select(area => area.Organization).Where(unit => this.SelectedOrganization == null || this.SelectedOrganization.Id != unit.Id);

            this.UnitsToCopyUnitAndLocationRolesFrom = new ObservableCollection<OrganizationModel>(copyUnitAndLocationRolesUnits);
            this.OnPropertyChanged(() => this.UnitsToCopyUnitAndLocationRolesFrom);

            // Organizations to copy general roles from
            var copyGeneralRolesUnits =
                areas.Where(area => area.WorkShiftStrategy.OneOf(WorkShiftStrategy.Full))
                    .Select(area => area.Organization)
                    .Where(organization => this.SelectedOrganization == null || this.SelectedOrganization.Id != organization.Id);

            this.OrganizationsToCopyGeneralRolesFrom = new ObservableCollection<OrganizationModel>(copyGeneralRolesUnits);
            this.OnPropertyChanged(() => this.OrganizationsToCopyGeneralRolesFrom);
        }

        private void OnEventLocationRelationsForOrganizationsUpdated(NotificationData data)
        {
            // Only the organization ids carried by the notification are used to decide whether a
            // reload is needed.
            var affectedOrganizations = OrganizationsNotification.Parse(data).OrganizationIds;
            this.ReloadStaticAssignEventsAndAssignmentRolesIfNecessary(affectedOrganizations);
        }

        /// <summary>
        /// Acts only when the selected organization is among the affected ids and an assignment
        /// area is loaded. The user is informed first, and the reload runs in the callback passed
        /// to the dialog.
        /// </summary>
        private void ReloadStaticAssignEventsAndAssignmentRolesIfNecessary(IEnumerable<int> orgIds)
        {
            if (this.SelectedOrganization != null && orgIds.Contains(this.SelectedOrganization.Id) && this.CurrentAssignmentAreaForUnit != null)
            {
                var title = "Event changes";
                var statement = "Assignments for no longer used events will be removed. Newly added events will cause new assignments to be made!";

                CommonDialogHelpers.ShowInformationDialog(
                    () => title, () => statement,
                    ModalDialogIconType.Info, () =>
                    {
                        this.StaticAssign.Reload(this.SelectedOrganization.Id, this.CurrentAssignmentAreaForUnit);
                        // Events and assignment roles are also reloaded unless the
                        // UseInProcessService app setting is true. bool.Parse throws if the
                        // setting is missing or is not a boolean.
                        if (!bool.Parse(ConfigurationManager.AppSettings["UseInProcessService"]))
                        {
                            this.LoadEventsAndAssignmentRoles(this.SelectedOrganization.Id);
                        }
                    });
            }
        }

        private void OnEventNotification(NotificationData data)
        {
            // Event notifications lead to the same check and reload as location relation changes,
            // keyed by their organization ids.
            var affectedOrganizations = EventNotification.Parse(data).OrganizationIds;
            this.ReloadStaticAssignEventsAndAssignmentRolesIfNecessary(affectedOrganizations);
        }
    }
}
