/*
 * Provides the editable view model for a stop-filter route node, which holds a list of filter text
 * entries. Editing keeps a deep copy of the node in OriginalModel and adds a blank trailing entry
 * for typing. CheckAddNewEntry adds another blank entry whenever the last one is used. CleanUp
 * drops empty entries, Restore copies the saved entries back, and Convert maps the node to a
 * StopFilterModel with AutoMapper.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Prism.Events;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    public class StopFilterViewModel : RouteNodeViewModel
    {
        private ObservableCollection<FilterEntryViewModel> filterEntries = new ObservableCollection<FilterEntryViewModel>();

        /// <summary>
        /// Chains to the main constructor with a fresh EventAggregator and the shared facade
        /// instance.
        /// </summary>
        public StopFilterViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Builds a snapshot of another node. New condition and filter-entry objects are created,
        /// so later edits to the source do not change this copy.
        /// </summary>
        public StopFilterViewModel(StopFilterViewModel model)
            : this()
        {
            Id = model.Id;
            Name = model.Name;
            Description = model.Description;
            Count = model.Count;
            foreach (var condition in model.Conditions)
            {
                Conditions.Add(new RouteNodeConditionModel()
                {
                    Id = condition.Id,
                    Condition = condition.Condition
                });
            }
            foreach (var filter in model.FilterEntries)
            {
                FilterEntries.Add(new FilterEntryViewModel()
                {
                    FilterText = filter.FilterText
                });
            }
        }

        public StopFilterViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
            : base(eventAggregator, ruleManagementFacade)
        {
            FilterEntries = new ObservableCollection<FilterEntryViewModel>();
            RouteNodeSaveCompletedStatement = "StopFilter.Save.Completed.Statement";
            // These self-maps let Restore copy the saved filter entries onto the live collection.
            Mapper.CreateMap<StopFilterViewModel, StopFilterViewModel>();
            Mapper.CreateMap<FilterEntryViewModel, FilterEntryViewModel>();
        }

        public ObservableCollection<FilterEntryViewModel> FilterEntries
        {
            get => filterEntries;
            set
            {
                // This check matters because the setter clears its own collection first. Passing
                // the same instance back would otherwise empty it.
                if (Equals(value, filterEntries))
                {
                    return;
                }
                // Items are copied into the existing collection, so anything already bound to it
                // keeps the same instance.
                this.filterEntries.Clear();
                foreach (var filterEntryViewModel in value)
                {
                    this.filterEntries.Add(filterEntryViewModel);
                }

                OnPropertyChanged(() => FilterEntries);
            }
        }

        public override void UpdateCount()
        {
            // For example, three entries give "(3)". A blank trailing entry added by editing is
            // counted too.
            Count = "(" + FilterEntries.Count.ToString() + ")";
        }

        public bool CheckAddNewEntry(FilterEntryViewModel stopFilterEntry)
        {
            // Given 2 entries, editing the one at index 1 appends a third, blank entry. IndexOf
            // returns -1 for an entry that is not in the list, so with an empty list it still
            // matches Count - 1 (-1) and adds one.
            if (FilterEntries.IndexOf(stopFilterEntry) == FilterEntries.Count - 1)
            {
                FilterEntries.Add(new FilterEntryViewModel());
                return true;
            }
            return false;
        }

        public override void Restore(RouteNodeViewModel viewModel)
        {
            base.Restore(viewModel);
            Mapper.Map(((StopFilterViewModel)viewModel).FilterEntries, FilterEntries);
        }

        protected override void Edit(RouteNodeViewModel node)
        {
            base.Edit(node);

            // The snapshot is taken before the blank entry is added, so OriginalModel holds only
            // the real entries.
            this.OriginalModel = new StopFilterViewModel((StopFilterViewModel)node);
            this.FilterEntries.Add(new FilterEntryViewModel());
        }

        protected override void CleanUp()
        {
            // ToList materializes the matches first, so entries can be removed without changing
            // the collection while it is being enumerated.
            foreach (var entry in FilterEntries.Where(entry => string.IsNullOrEmpty(entry.FilterText)).ToList())
            {
                FilterEntries.Remove(entry);
            }
        }

        protected override RouteNodeModel Convert()
        {
            return Mapper.Map(this, new StopFilterModel());
        }
    }
}
