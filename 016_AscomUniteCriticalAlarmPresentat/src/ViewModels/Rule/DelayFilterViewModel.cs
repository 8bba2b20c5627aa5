namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using AutoMapper;

    using Prism.Events;

    /// <summary>
    /// The DelayFilterViewModel class.
    /// Extend the functionality of the RouteNodeViewModel class to handle
    /// the delayfilter specifc data.
    /// </summary>
    public class DelayFilterViewModel : RouteNodeViewModel
    {
        /// <summary>
        /// Initialised here because the FilterEntries setter clears this instance rather than
        /// replacing it, so it must never be null.
        /// </summary>
        private ObservableCollection<DelayFilterEntryViewModel> filterEntries = new ObservableCollection<DelayFilterEntryViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayFilterViewModel"/> class.
        /// </summary>
        public DelayFilterViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayFilterViewModel"/> class.
        /// The copy constructor.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public DelayFilterViewModel(DelayFilterViewModel model)
            : this()
        {
            // Copy used as the cancel snapshot; entries and conditions are rebuilt as new objects
            // so later edits to the live node do not change the snapshot.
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

            // The trailing empty entry added by Edit is copied too if present, so a snapshot can
            // hold empty entries.
            foreach (var item in model.FilterEntries)
            {
                this.FilterEntries.Add(new DelayFilterEntryViewModel()
                {
                    FilterText = item.FilterText,
                    Delay = item.Delay
                });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayFilterViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="ruleManagementFacade">
        /// The rule management facade.
        /// </param>
        public DelayFilterViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
            : base(eventAggregator, ruleManagementFacade)
        {
            // The setter copies into the existing collection, so a binding to FilterEntries keeps
            // seeing the same instance.
            this.FilterEntries = new ObservableCollection<DelayFilterEntryViewModel>();
            // Resource key for the success dialog text shown after save.
            RouteNodeSaveCompletedStatement = "DelayFilter.Save.Completed.Statement";

            // AutoMapper configurations
            Mapper.CreateMap<RouteNodeViewModel, RouteNodeViewModel>();
            // Inaccessible setters such as the commands are skipped so the mapping does not try to
            // assign them; the base map supplies the shared node properties.
            Mapper.CreateMap<DelayFilterViewModel, DelayFilterViewModel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .IncludeBase<RouteNodeViewModel, RouteNodeViewModel>();
            // Entry maps skip ClearCommand, whose setter is private, for the same reason.
            Mapper.CreateMap<DelayFilterEntryViewModel, DelayFilterEntryViewModel>()
                            .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }

        /// <summary>
        /// Gets or sets the filter entries.
        /// </summary>
        public ObservableCollection<DelayFilterEntryViewModel> FilterEntries
        {
            get
            {
                return this.filterEntries;
            }

            set
            {
                // Assigning the same collection would clear it before copying from it and leave it
                // empty, so that case returns early.
                if (Equals(value, this.filterEntries))
                {
                    return;
                }

                // Contents are replaced in place; the collection object itself is never swapped.
                this.filterEntries.Clear();
                foreach (DelayFilterEntryViewModel delayFilterEntryViewModel in value)
                {
                    this.filterEntries.Add(delayFilterEntryViewModel);
                }

                this.OnPropertyChanged(() => this.FilterEntries);
            }
        }

        /// <summary>
        /// Update the delayfilter count
        /// </summary>
        public override void UpdateCount()
        {
            // Shown as the entry count in brackets, for example three entries give "(3)".
            this.Count = "(" + this.FilterEntries.Count.ToString() + ")";
        }

        /// <summary>
        /// Restore/reverts the current viewmodel with new data
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public override void Restore(RouteNodeViewModel viewModel)
        {
            // Base first, so CanEdit and Count are reset before the entries are mapped back.
            base.Restore(viewModel);

            // return the data changed and not saved with the save button
            Mapper.Map(((DelayFilterViewModel)viewModel).FilterEntries, this.FilterEntries);
        }

        /// <summary>
        /// Check if the delayfilter viewmodel can be edited, and in that case make
        /// a copy of the current viewmodel, enable edit for the node, and add a new empty tag entry
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected override void Edit(RouteNodeViewModel node)
        {
            // Base first leaves edit mode on; the snapshot is taken before the blank entry is
            // added so it does not include that entry.
            base.Edit(node);

            // keep a copy of the viewmodel in case of cancel + preserve the underlying model in an unedited state
            this.OriginalModel = new DelayFilterViewModel((DelayFilterViewModel)node);
            // A blank trailing row gives the user somewhere to type a new entry.
            this.FilterEntries.Add(new DelayFilterEntryViewModel());
        }

        /// <summary>
        /// Check the supplied delay filter entry and add a new entry
        /// for the last entry in the filterentry collection
        /// </summary>
        /// <param name="delayFilterEntry">
        /// The delay filter entry.
        /// </param>
        /// <returns>
        /// True if an entry was added
        /// </returns>
        public bool CheckAddNewEntry(DelayFilterEntryViewModel delayFilterEntry)
        {
            // Only editing the last row grows the list, keeping exactly one trailing blank row; an
            // entry not in the list gives -1 and adds nothing unless the list is empty.
            if (this.FilterEntries.IndexOf(delayFilterEntry) == this.FilterEntries.Count - 1)
            {
                this.FilterEntries.Add(new DelayFilterEntryViewModel());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cleanup before save
        /// </summary>
        protected override void CleanUp()
        {
            // Remove all empty entries
            foreach (var entry in this.FilterEntries.Where(entry => string.IsNullOrEmpty(entry.FilterText)).ToList())
            {
                // ToList takes a copy first because removing while enumerating the live collection
                // would throw.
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
            // Maps onto a new model instance so the saved object is separate from the viewmodel.
            return Mapper.Map(this, new DelayFilterModel());
        }
    }
}
