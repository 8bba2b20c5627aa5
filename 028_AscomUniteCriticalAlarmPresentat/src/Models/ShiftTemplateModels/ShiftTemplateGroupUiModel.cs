/*
 * Models one shift rule in the work shift settings screen: its name, the weekdays it claims and
 * its list of shift items, where a creator row always sits last. Each weekday setter edits the
 * local day list, asks the parent view model to persist the group, and then tells the shared
 * coordinator to refresh every sibling group. Sibling groups then re-read their CanSelect flags,
 * so a day owned by one rule shows as unavailable in the others. Item creation, update and removal
 * all go through the parent's TrySaveWorkShiftTemplateItem and then revalidate the items. The two
 * asynchronous loads mark BusyWaiter as busy and finish on the calling synchronization context.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels.ExtensionMethods;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Commands;
    using System.Globalization;

    public class ShiftTemplateGroupUiModel : ValidationObject
    {
        /// <summary>
        /// Shared with the sibling groups; the constructor registers this group with it through
        /// AddChild.
        /// </summary>
        private readonly WeekdaySelectionCoordinator weekdayCoordinator;
        private readonly int assignmentAreaId;
        private readonly WorkShiftSettingsShellViewModel parentViewModel;
        private string group;
        /// <summary>
        /// Days appear in the order they were ticked, or from Monday to Sunday after
        /// SetWeekdayFlags.
        /// </summary>
        private List<DayOfWeek> selectedWeekdays = new List<DayOfWeek>();
        private string itemName;
        private DateTime? time;

        private ObservableCollection<ShiftTemplateItemUiModel> templateItems = new ObservableCollection<ShiftTemplateItemUiModel>();

        public ShiftTemplateGroupUiModel(WorkShiftSettingsShellViewModel parentViewModel, WeekdaySelectionCoordinator coordinator, int assignmentAreaId, string group)
        {
            this.parentViewModel = parentViewModel;
            this.weekdayCoordinator = coordinator;
            this.assignmentAreaId = assignmentAreaId;
            this.group = group;
            // Starts as DateTime's default value rather than null.
            this.time = new DateTime();
            this.DeleteGroupCommand = new DelegateCommand(() => parentViewModel.DeleteShiftTemplateGroup(this));
            this.AddItem = new DelegateCommand(this.CreateNewTemplateItem);

            // The creator's model takes the area id and strategy from the parent's current area,
            // not from the assignmentAreaId argument.
            this.CreatorItem = new ShiftTemplateItemCreatorUiModel(this, new WorkShiftTemplateItemModel { AssignmentAreaId = parentViewModel.CurrentAssignmentAreaForUnit.Id, Name = null, Start = null, ShiftOverlapTimeInMinutes = 0 }, parentViewModel.CurrentAssignmentAreaForUnit.WorkShiftStrategy);
            // The creator is the first and only entry at this point. Load and
            // CreateNewTemplateItem insert at Count - 1, so it stays last.
            this.templateItems.Add(this.CreatorItem);

            // Registration lets the coordinator's UpdateChildren reach this group when any sibling
            // changes its days.
            coordinator.AddChild(this);
        }

        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        public WorkShiftSettingsShellViewModel ParentViewModel
        {
            get
            {
                return this.parentViewModel;
            }
        }

        /// <summary>
        /// Returns the live list, so callers see later changes.
        /// </summary>
        public IEnumerable<DayOfWeek> SelectedWeekdays
        {
            get
            {
                return this.selectedWeekdays;
            }
        }

        #region Properties

        public string Group
        {
            get
            {
                return this.group;
            }

            set
            {
                this.group = value;
                // The name is stored even when it clashes. Only a unique name raises the change
                // and is pushed to the parent.
                if (this.Validate())
                {
                    this.OnPropertyChanged(() => this.Group);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
            }
        }

        public bool Monday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Monday);
            }

            set
            {
                // Ticking a day persists the group. Unticking passes true as the second argument
                // instead.
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Monday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Monday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                // Runs after the list changes, so siblings see this day as taken or free when they
                // re-evaluate.
                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectMonday
        {
            get
            {
                // A day stays selectable if this group already holds it, or if the coordinator
                // reports that no group holds it.
                return this.selectedWeekdays.Contains(DayOfWeek.Monday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Monday);
            }
        }

        /// <summary>
        /// The remaining day pairs follow the same pattern as Monday.
        /// </summary>
        public bool Tuesday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Tuesday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Tuesday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Tuesday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectTuesday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Tuesday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Tuesday);
            }
        }

        public bool Wednesday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Wednesday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Wednesday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Wednesday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectWednesday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Wednesday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Wednesday);
            }
        }

        public bool Thursday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Thursday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Thursday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Thursday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectThursday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Thursday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Thursday);
            }
        }

        public bool Friday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Friday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Friday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Friday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectFriday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Friday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Friday);
            }
        }

        public bool Saturday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Saturday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Saturday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Saturday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectSaturday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Saturday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Saturday);
            }
        }

        public bool Sunday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Sunday);
            }

            set
            {
                if (value)
                {
                    this.selectedWeekdays.Add(DayOfWeek.Sunday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this);
                }
                else
                {
                    this.selectedWeekdays.Remove(DayOfWeek.Sunday);
                    this.parentViewModel.UpdateShiftTemplateGroup(this, true);
                }

                this.weekdayCoordinator.UpdateChildren();
            }
        }

        public bool CanSelectSunday
        {
            get
            {
                return this.selectedWeekdays.Contains(DayOfWeek.Sunday) || this.weekdayCoordinator.IsWeekdayFree(DayOfWeek.Sunday);
            }
        }

        public ShiftTemplateItemCreatorUiModel CreatorItem { get; private set; }

        /// <summary>
        /// Static, so every group shares one role list. LoadAssignmentRoles replaces it.
        /// </summary>
        public static IEnumerable<AssignmentRoleModel> AllRoles { get; set; }

        public string ItemName
        {
            get
            {
                return this.itemName;
            }

            set
            {
                // Ordinal comparison; an unchanged value raises no notification.
                if (string.CompareOrdinal(this.itemName, value) != 0)
                {
                    this.itemName = value;
                    this.OnPropertyChanged(() => this.ItemName);
                }
            }
        }

        public DateTime? Time
        {
            get
            {
                return this.time;
            }

            set
            {
                // It counts as a change when only one side is null, or when both have values that
                // differ.
                if ((this.time.HasValue != value.HasValue) || (this.time.HasValue && value.HasValue && (!this.time.Value.Equals(value.Value))))
                {
                    this.time = value;
                    this.OnPropertyChanged(() => this.Time);
                }
            }
        }

        /// <summary>
        /// Busy states are keyed by method name, so the two asynchronous loads are tracked
        /// separately.
        /// </summary>
        public BusyWaiter BusyWaiter { get; } = new BusyWaiter(false);

        /// <summary>
        /// Gets a command to remove the shift rule.
        /// </summary>
        public DelegateCommand DeleteGroupCommand { get; private set; }

        /// <summary>
        /// Gets a command to add a shift in a certain shift rule.
        /// </summary>
        /// <value>The add item.</value>
        public DelegateCommand AddItem { get; private set; }

        #endregion Properties

        #region Collections

        public ObservableCollection<ShiftTemplateItemUiModel> TemplateItems
        {
            get
            {
                return this.templateItems;
            }
        }
        #endregion

        /// <summary>
        /// Refreshes the sibling groups but does not ask the parent to persist the cleared days.
        /// </summary>
        public void ClearWeekdays()
        {
            this.selectedWeekdays.Clear();
            this.weekdayCoordinator.UpdateChildren();
        }

        public void Load(IEnumerable<ShiftTemplateItemUiModel> items)
        {
            foreach (ShiftTemplateItemUiModel item in items)
            {
                // Inserting before the last entry keeps the creator row at the end.
                this.templateItems.Insert(this.templateItems.Count - 1, item);
                item.Validate();
            }
            // Runs after the items are added, so the overlap reset also reaches the loaded items.
            this.HideWorkShiftOverlapTimeIfOldIntegrations();
        }

        public void CreateNewTemplateItem()
        {
            // Copies the creator's inputs into a new item. The time text is parsed with the
            // "hh\:mm" format, so "07:30" becomes 7 h 30 min, and a null time stays null.
            ShiftTemplateItemUiModel newItem = new ShiftTemplateItemUiModel(this, new WorkShiftTemplateItemModel { AssignmentAreaId = this.assignmentAreaId, Name = this.CreatorItem.Name, Start = this.CreatorItem.Time?.ToTimeSpan("hh\\:mm"), ShiftOverlapTimeInMinutes = this.CreatorItem.ShiftOverlapTimeInMinutes }, this.parentViewModel.Strategy);
            int i = this.templateItems.Count;
            this.templateItems.Insert(i - 1, newItem);

            // The creator's inputs are cleared only after they have been copied, so the row is
            // blank for the next entry.
            this.Time = null;
            this.ItemName = null;
            this.CreatorItem.Name = null;
            this.CreatorItem.Time = null;
            this.CreatorItem.ShiftOverlapTimeInMinutes = 0;

            // Populate runs before Validate, so validation and saving see the final model. An
            // invalid item stays in the list but is not saved.
            newItem.Populate();
            if (newItem.Validate())
            {
                this.parentViewModel.TrySaveWorkShiftTemplateItem(newItem.WorkshiftTemplateItem, WorkShiftSettingsShellViewModel.SaveOperation.Add);
            }

            this.parentViewModel.UpdateStartStopCommands();
            // New items must also lose the overlap field when the organization uses old
            // integration.
            this.HideWorkShiftOverlapTimeIfOldIntegrations();
        }
        public void UpdateTemplateItem(ShiftTemplateItemUiModel item)
        {
            item.Populate();
            // An Id above 0 is treated as already stored and saved as Update. An Id of 0 or less
            // is saved as Add.
            WorkShiftSettingsShellViewModel.SaveOperation operation = item.WorkshiftTemplateItem.Id > 0 ? WorkShiftSettingsShellViewModel.SaveOperation.Update : WorkShiftSettingsShellViewModel.SaveOperation.Add;
            this.parentViewModel.TrySaveWorkShiftTemplateItem(item.WorkshiftTemplateItem, operation);
            // Uniqueness rules depend on sibling items, so a change to one item can change whether
            // the others are valid.
            this.RevalidateTemplateItems();
        }

        public void RemoveTemplateItem(ShiftTemplateItemUiModel item)
        {
            // The item leaves the UI list before the delete is saved; the save result does not
            // restore it.
            this.templateItems.Remove(item);
            this.parentViewModel.TrySaveWorkShiftTemplateItem(item.WorkshiftTemplateItem, WorkShiftSettingsShellViewModel.SaveOperation.Delete);
            this.RevalidateTemplateItems();
        }

        /// <summary>
        /// Raises all fourteen day and CanSelect properties so the bindings re-read them after a
        /// sibling changes.
        /// </summary>
        public void UpdateViewState()
        {
            this.OnPropertyChanged(() => this.CanSelectMonday);
            this.OnPropertyChanged(() => this.Monday);
            this.OnPropertyChanged(() => this.CanSelectTuesday);
            this.OnPropertyChanged(() => this.Tuesday);
            this.OnPropertyChanged(() => this.CanSelectWednesday);
            this.OnPropertyChanged(() => this.Wednesday);
            this.OnPropertyChanged(() => this.CanSelectThursday);
            this.OnPropertyChanged(() => this.Thursday);
            this.OnPropertyChanged(() => this.CanSelectFriday);
            this.OnPropertyChanged(() => this.Friday);
            this.OnPropertyChanged(() => this.CanSelectSaturday);
            this.OnPropertyChanged(() => this.Saturday);
            this.OnPropertyChanged(() => this.CanSelectSunday);
            this.OnPropertyChanged(() => this.Sunday);
        }

        public IEnumerable<WorkShiftTemplateItemModel> GetWorkshiftTemplateItems()
        {
            List<WorkShiftTemplateItemModel> result = new List<WorkShiftTemplateItemModel>();

            // The creator row is excluded. ToList takes a snapshot before the loop.
            foreach (ShiftTemplateItemUiModel item in this.templateItems.Where(item => !(item is ShiftTemplateItemCreatorUiModel)).ToList())
            {
                // Populate makes each model reflect the current UI values before it is returned.
                item.Populate();
                result.Add(item.WorkshiftTemplateItem);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the day list only. It raises no notifications and calls neither the parent nor
        /// the coordinator.
        /// </summary>
        public void SetWeekdayFlags(bool mon, bool tue, bool wed, bool thu, bool fri, bool sat, bool sun)
        {
            this.selectedWeekdays.Clear();

            if (mon)
            {
                this.selectedWeekdays.Add(DayOfWeek.Monday);
            }

            if (tue)
            {
                this.selectedWeekdays.Add(DayOfWeek.Tuesday);
            }

            if (wed)
            {
                this.selectedWeekdays.Add(DayOfWeek.Wednesday);
            }

            if (thu)
            {
                this.selectedWeekdays.Add(DayOfWeek.Thursday);
            }

            if (fri)
            {
                this.selectedWeekdays.Add(DayOfWeek.Friday);
            }

            if (sat)
            {
                this.selectedWeekdays.Add(DayOfWeek.Saturday);
            }

            if (sun)
            {
                this.selectedWeekdays.Add(DayOfWeek.Sunday);
            }
        }

        public bool Validate()
        {
            // Returns true when another group in the parent has the same name. The names are
            // upper-cased with the current UI culture and null is treated as empty, so "Day"
            // clashes with "DAY" and two unnamed groups clash.
            Func<bool> validationFunc = () =>
            {
                var otherGroups = this.parentViewModel.ShiftGroups.Where(grp => grp != this);

                string uppercaseName = (this.Group ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture);

                return otherGroups.Any(grp => string.CompareOrdinal(uppercaseName, (grp.Group ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture)) == 0);
            };

            // The clash function reports an error, so the result is negated: true means the name
            // is unique.
            return !this.ValidateCondition(validationFunc, () => this.Group, "Rule name must be unique");
        }

        public void RevalidateTemplateItems()
        {
            foreach (var item in this.templateItems)
            {
                item.Validate();
            }
        }

        public void LoadAssignmentRoles()
        {
            this.BusyWaiter.SetBusyState(nameof(this.LoadAssignmentRoles), true);
            // The continuation uses TaskScheduler.FromCurrentSynchronizationContext, which throws
            // when the calling thread has no synchronization context.
            UserAssignmentFacade.Instance.GetAssignmentRolesByAssignmentArea(this.assignmentAreaId).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    try
                    {
                        // If any role has SortOrder 0, the roles are renumbered and saved through
                        // OrderAssignmentRoles. Otherwise they are used as they came. A faulted
                        // task leaves AllRoles unchanged.
                        ShiftTemplateGroupUiModel.AllRoles = task.Result.Any(role => role.SortOrder == 0) ? ShiftTemplateGroupUiModel.OrderAssignmentRoles(task.Result) : task.Result;
                    }
                    catch (AggregateException)
                    {
                        // The role update failed, so the previous roles are kept.
                    }
                }

                // The busy flag is cleared after both the success path and the faulted path.
                this.BusyWaiter.SetBusyState(nameof(this.LoadAssignmentRoles), false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void HideWorkShiftOverlapTimeIfOldIntegrations()
{
    this.BusyWaiter.SetBusyState(nameof(this.HideWorkShiftOverlapTimeIfOldIntegrations), true);
    // When the organization uses old integration, every entry, including the creator row, gets its
    // overlap set to 0 and the overlap field hidden.
    AlarmManagementFacade.Instance.DoesOrganizationUseOldIntegration(this.parentViewModel.SelectedOrganization.Id).ContinueWith(task =>
    {
        if (!task.IsFaulted && task.Result)
        {
            foreach (var item in this.templateItems)
            {
                item.ShiftOverlapTimeInMinutes = 0;
                item.ShowShiftOverlapTimeInMinutes = false;
            }
        }

        this.BusyWaiter.SetBusyState(nameof(this.HideWorkShiftOverlapTimeIfOldIntegrations), false);
    }, TaskScheduler.FromCurrentSynchronizationContext());
}


        /// <summary>
        /// Gives roles with SortOrder 0 numbers after the highest existing one, saves only those
        /// roles, and returns them together with the already-numbered ones. For example, existing
        /// orders 1 and 4 plus two zero roles gives the zero roles 5 and 6; with no numbered roles,
        /// numbering starts at 1.
        /// </summary>
        private static IEnumerable<AssignmentRoleModel> OrderAssignmentRoles(IEnumerable<AssignmentRoleModel> collection)
        {
            // Reuses the collection when it is already a list, so it is enumerated only once.
            IList<AssignmentRoleModel> roles = collection as IList<AssignmentRoleModel> ?? collection.ToList();

            List<AssignmentRoleModel> withSortOrder = roles.Where(role => role.SortOrder != 0).ToList();
            List<AssignmentRoleModel> updatedRoles = new List<AssignmentRoleModel>();

            int newOrder = withSortOrder.Any() ? withSortOrder.Select(role => role.SortOrder).Max() + 1 : 1;
            foreach (AssignmentRoleModel role in roles.Where(r => r.SortOrder == 0))
            {
                // Writes the new order directly onto the role objects that were passed in.
                role.SortOrder = newOrder;
                updatedRoles.Add(role);
                newOrder++;
            }

            // .Result blocks the calling thread until the update finishes. A failure is wrapped in
            // an AggregateException, which LoadAssignmentRoles catches.
            withSortOrder.AddRange(UserAssignmentFacade.Instance.UpdateAssignmentRoles(updatedRoles, null).Result);
            return withSortOrder;
        }
    }
}
