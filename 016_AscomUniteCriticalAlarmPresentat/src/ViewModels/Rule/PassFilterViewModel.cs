namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using AutoMapper;

    using Prism.Events;

    /// <summary>
    /// The PassFilterViewModel class.
    /// Extend the functionality of the RouteNodeViewModel and perform pass filter data handling
    /// </summary>
    public class PassFilterViewModel : RouteNodeViewModel
    {
        /// <summary>
        /// Initialised here because the setter clears and refills this collection instead of
        /// replacing it.
        /// </summary>
        private ObservableCollection<FilterEntryViewModel> filterEntries = new ObservableCollection<FilterEntryViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PassFilterViewModel"/> class.
        /// </summary>
        public PassFilterViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PassFilterViewModel"/> class.
        /// Copy constructor.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public PassFilterViewModel(PassFilterViewModel model)
            : this()
        {
            // Cancel snapshot; entries are recreated so edits to the live node do not affect it.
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

            foreach (var item in model.FilterEntries)
            {
                this.FilterEntries.Add(new FilterEntryViewModel() { FilterText = item.FilterText });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PassFilterViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="ruleManagementFacade">
        /// The rule management facade.
        /// </param>
        public PassFilterViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
            : base(eventAggregator, ruleManagementFacade)
        {
            // Keeps the field's instance, since the setter copies the contents in.
            this.FilterEntries = new ObservableCollection<FilterEntryViewModel>();
            RouteNodeSaveCompletedStatement = "PassFilter.Save.Completed.Statement";

            // Unlike the other nodes, this map does not ignore inaccessible setters and has no
            // IncludeBase.
            Mapper.CreateMap<PassFilterViewModel, PassFilterViewModel>();
            Mapper.CreateMap<FilterEntryViewModel, FilterEntryViewModel>();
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
                // Assigning the same collection returns early; otherwise Clear would empty it
                // before the copy.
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
        /// Update the pass filter count
        /// </summary>
        public override void UpdateCount()
        {
            // The count comes out as, for example, "(0)" after every entry is removed.
            this.Count = "(" + this.FilterEntries.Count.ToString() + ")";
        }

        /// <summary>
        /// Restore/revert the view model when a node is in cancel mode
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public override void Restore(RouteNodeViewModel viewModel)
        {
            // Base restore resets CanEdit and Count before the filter entries are restored.
            base.Restore(viewModel);

            // return the data changed and not saved with the save button
            Mapper.Map(((PassFilterViewModel)viewModel).FilterEntries, this.FilterEntries);
        }

        /// <summary>
        /// Copy the current viewmodel if user enters cancel mode and enable view for editing
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected override void Edit(RouteNodeViewModel node)
        {
            // The snapshot is taken before the blank row is appended, so that row is left out.
            base.Edit(node);

            // keep a copy of the viewmodel in case cancel is pressed
            this.OriginalModel = new PassFilterViewModel((PassFilterViewModel)node);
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
            // Adds a new blank row only when the edited entry is the last one in the list.
            if (this.FilterEntries.IndexOf(filterEntry) == this.FilterEntries.Count - 1)
            {
                this.FilterEntries.Add(new FilterEntryViewModel());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cleanup the current view mode for empty collection entries
        /// </summary>
        protected override void CleanUp()
        {
            // Remove all empty entries
            foreach (var entry in this.FilterEntries.Where(entry => string.IsNullOrEmpty(entry.FilterText)).ToList())
            {
                // Works on a ToList copy so the collection can be changed safely during the loop.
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
            return Mapper.Map(this, new PassFilterModel());
        }
    }
}
