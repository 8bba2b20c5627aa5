namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using AutoMapper;

    using Prism.Events;

    /// <summary>
    /// The GroupFilterViewModel class.
    /// Extend the functionality of the RouteNodeViewModel for the grouping data.
    /// </summary>
    public class GroupFilterViewModel : RouteNodeViewModel
    {
        /// <summary>
        /// Must be non-null from the start because the setter clears and refills it instead of
        /// replacing it.
        /// </summary>
        private ObservableCollection<FilterEntryViewModel> filterEntries = new ObservableCollection<FilterEntryViewModel>();

        private bool restartOnAlarmTextChange;

        private bool restartOnHigherPriority;
        private int numberOfTextRowsInAlarm;
        private int groupFilterTimeLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupFilterViewModel"/> class.
        /// </summary>
        public GroupFilterViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupFilterViewModel"/> class.
        /// This is the copy constructor.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public GroupFilterViewModel(GroupFilterViewModel model)
            : this()
        {
            // Builds fresh entries so the cancel snapshot does not share objects with the node
            // being edited.
            foreach (var item in model.FilterEntries)
            {
                this.FilterEntries.Add(new FilterEntryViewModel() { FilterText = item.FilterText });
            }

            this.Id = model.Id;
            this.Name = model.Name;
            this.Description = model.Description;
            this.Count = model.Count;

            foreach (var condition in model.Conditions)
            {
                this.Conditions.Add(new RouteNodeConditionModel()
                {
                    Id = condition.Id,
                    Condition = condition.Condition
                });
            }

            // The scalar group settings are copied so Restore can put them back after cancel.
            this.GroupFilterTimeLimit = model.GroupFilterTimeLimit;
            this.NumberOfTextRowsInAlarm = model.NumberOfTextRowsInAlarm;
            this.RestartOnAlarmTextChange = model.RestartOnAlarmTextChange;
            this.RestartOnHigherPriority = model.RestartOnHigherPriority;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupFilterViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="ruleManagementFacade">
        /// The rule management facade.
        /// </param>
        public GroupFilterViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
            : base(eventAggregator, ruleManagementFacade)
        {
            // Leaves the same collection instance in place, so views bound to it stay attached.
            this.FilterEntries = new ObservableCollection<FilterEntryViewModel>();
            // Resource key for the text of the dialog shown after a successful save.
            RouteNodeSaveCompletedStatement = "GroupFilter.Save.Completed.Statement";

            // AutoMapper configurations
            Mapper.CreateMap<RouteNodeViewModel, RouteNodeViewModel>();

            // Commands have private setters and are ignored; base properties come through
            // IncludeBase.
            Mapper.CreateMap<GroupFilterViewModel, GroupFilterViewModel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .IncludeBase<RouteNodeViewModel, RouteNodeViewModel>();
            // This map does not ignore inaccessible setters, unlike the delay entry map.
            Mapper.CreateMap<FilterEntryViewModel, FilterEntryViewModel>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether restart on alarm text change.
        /// </summary>
        public bool RestartOnAlarmTextChange
        {
            get
            {
                return this.restartOnAlarmTextChange;
            }

            set
            {
                // Notifies only on a real change, so restoring an equal value raises no event.
                if (!this.restartOnAlarmTextChange.Equals(value))
                {
                    this.restartOnAlarmTextChange = value;
                    this.OnPropertyChanged(() => this.RestartOnAlarmTextChange);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether restart on higher priority.
        /// </summary>
        public bool RestartOnHigherPriority
        {
            get
            {
                return this.restartOnHigherPriority;
            }

            set
            {
                if (!this.restartOnHigherPriority.Equals(value))
                {
                    this.restartOnHigherPriority = value;
                    this.OnPropertyChanged(() => this.RestartOnHigherPriority);
                }
            }
        }

        /// <summary>
        /// Gets or sets the time limit for group filter.
        /// </summary>
        public int GroupFilterTimeLimit
        {
            get
            {
                return this.groupFilterTimeLimit;
            }
            set
            {
                // Same change guard as the other scalar properties, so restoring an equal value
                // stays silent.
                if (!this.groupFilterTimeLimit.Equals(value))
                {
                    this.groupFilterTimeLimit = value;
                    this.OnPropertyChanged(() => this.GroupFilterTimeLimit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of text rows in alarm.
        /// </summary>
        public int NumberOfTextRowsInAlarm
        {
            get
            {
                return this.numberOfTextRowsInAlarm;
            }
            set
            {
                if (!numberOfTextRowsInAlarm.Equals(value))
                {
                    this.numberOfTextRowsInAlarm = value;
                    this.OnPropertyChanged(() => this.NumberOfTextRowsInAlarm);
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter entries.
        /// </summary>
        public ObservableCollection<FilterEntryViewModel> FilterEntries
        {
            get
            {
                return this.filterEntries;
            }

            set
            {
                // An early return prevents clearing the collection when it is assigned to itself,
                // which would empty it.
                if (Equals(value, this.filterEntries))
                {
                    return;
                }

                this.filterEntries.Clear();
                foreach (FilterEntryViewModel filterEntryViewModel in value)
                {
                    this.filterEntries.Add(filterEntryViewModel);
                }

                this.OnPropertyChanged(() => this.FilterEntries);
            }
        }

        /// <summary>
        /// Update the grouping filter count
        /// </summary>
        public override void UpdateCount()
        {
            // The count comes out as, for example, "(2)" for two entries.
            this.Count = "(" + this.FilterEntries.Count.ToString() + ")";
        }

        /// <summary>
        /// Restore/revert the viewmodel data if view cancel mode is entered
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public override void Restore(RouteNodeViewModel viewModel)
        {
            // Base restore resets CanEdit and Count before the group fields are copied back from
            // the snapshot.
            base.Restore(viewModel);

            // return the data changed and not saved with the save button
            var vm = (GroupFilterViewModel)viewModel;
            this.GroupFilterTimeLimit = vm.GroupFilterTimeLimit;
            this.NumberOfTextRowsInAlarm = vm.NumberOfTextRowsInAlarm;
            this.RestartOnAlarmTextChange = vm.RestartOnAlarmTextChange;
            this.RestartOnHigherPriority = vm.RestartOnHigherPriority;
            // Puts the snapshot entries back into the live collection through the AutoMapper entry
            // map.
            Mapper.Map(vm.FilterEntries, this.FilterEntries);
        }

        /// <summary>
        /// Check if the viewmodel can be edited, and in that case make
        /// a copy of the current viewmodel, enable edit for the node, and add a new empty filter entry
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected override void Edit(RouteNodeViewModel node)
        {
            // The snapshot is taken after base.Edit but before the blank row is added, so the
            // blank row is not captured.
            base.Edit(node);

            // keep a copy of the viewmodel if edit is cancelled
            this.OriginalModel = new GroupFilterViewModel((GroupFilterViewModel)node);
            // Adds the trailing blank row used to type a new entry.
            this.FilterEntries.Add(new FilterEntryViewModel());
        }

        /// <summary>
        /// Check the supplied filter entry and add a new entry
        /// for the last entry in the filterentry collection
        /// </summary>
        /// <param name="filterEntry">
        /// The filter entry.
        /// </param>
        /// <returns>
        /// True if an entry was added
        /// </returns>
        public bool CheckAddNewEntry(FilterEntryViewModel filterEntry)
        {
            // Grows the list only when the last row is edited, so one blank row always stays at
            // the end.
            if (this.FilterEntries.IndexOf(filterEntry) == this.FilterEntries.Count - 1)
            {
                this.FilterEntries.Add(new FilterEntryViewModel());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cleanup the collection before saving
        /// </summary>
        protected override void CleanUp()
        {
            // Remove all empty entries
            foreach (var entry in this.FilterEntries.Where(entry => string.IsNullOrEmpty(entry.FilterText)).ToList())
            {
                // Removing from a ToList copy avoids changing the collection while it is being
                // enumerated.
                this.FilterEntries.Remove(entry);
            }
        }

        /// <summary>
        /// Convert the current viewmodel to a model used when saving the node
        /// </summary>
        /// <returns>
        /// The RouteNodeModel
        /// </returns>
        protected override RouteNodeModel Convert()
        {
            return Mapper.Map(this, new GroupFilterModel());
        }
    }
}
