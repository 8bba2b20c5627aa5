using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Common.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Common.ViewModels
{
    /// <summary>
    /// View model of the search view.
    /// </summary>
    public abstract class SearchViewModel<TModel, TInvalidPagingServiceFault> : BindableBase
    {
        private readonly ResourceManager resourceManager =
            new ResourceManager("Ascom.Unite.Presentation.Common.Resources.LocalizationResource",
                Assembly.GetExecutingAssembly());

        #region Fields

        private int currentPageIndex;
        private IEnumerable<PageModel> pages = Enumerable.Empty<PageModel>();

        /// <summary>
        /// Is the server paging algorithm failing.
        /// </summary>
        private bool invalidPaging;

        private bool isBusy;
        private readonly CollectionViewSource batchCounts = new CollectionViewSource();

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected SearchViewModel(IEnumerable<int> batches, int defaultIndex = 0)
        {
            // The batch sizes become the source of a collection view whose current item is the
            // active page size.
            this.batchCounts.Source = batches;
            // Must run before BatchCount is read below, since BatchCount casts the current item to
            // int and would fail with no current item.
            this.batchCounts.View.MoveCurrentToPosition(defaultIndex);
            // Choosing another page size restarts the search from the first page with the new
            // size.
            this.batchCounts.View.CurrentChanged += (sender, args) => this.BatchCountChangedCommand.Execute();

            // Starts with an empty state so the navigation commands' can-execute checks have a
            // state to read before any search has run.
            this.SearchState = SearchStateModel.Empty(this.BatchCount);

            this.SearchText = string.Empty;
            this.SearchCommand =
                new DelegateCommand(
                    () => Search(this.SearchState == null
                        ? SearchStateModel.Empty(this.BatchCount)
                        : this.SearchState.Refresh()));
            this.SearchQueryCommand =
                new DelegateCommand<string>((searchText) =>
                {
                    this.SearchText = searchText;
                    Search(SearchStateModel.Empty(this.BatchCount));
                });

            this.ReSearchCommand = new DelegateCommand(() => Search(SearchStateModel.Empty(this.BatchCount)));
            this.BatchCountChangedCommand = new DelegateCommand(() => Search(SearchStateModel.Empty(this.BatchCount)));

            // First and Previous are enabled only while the state reports Less; Last and Next only
            // while it reports More.
            this.FirstCommand = new DelegateCommand(() => { Search(this.SearchState.FirstModel); }, () => this.SearchState != null && this.SearchState.Less);
            // Next passes the current state itself, which describes where the following page
            // starts.
            this.NextCommand = new DelegateCommand(() => { Search(this.SearchState); }, () => this.SearchState != null && this.SearchState.More);
            this.PreviousCommand =
                new DelegateCommand(() => { Search(this.SearchState.Previous); }, () => this.SearchState != null && this.SearchState.Less);
            this.LastCommand = new DelegateCommand(() => { Search(this.SearchState.LastModel); }, () => this.SearchState != null && this.SearchState.More);
        }

        #region Commands

        /// <summary>
        /// Command to be raised for a search.
        /// </summary>
        public DelegateCommand SearchCommand { get; private set; }

        /// <summary>
        /// Command raised for executing a search of the specified pattern
        /// </summary>
        public DelegateCommand<string> SearchQueryCommand { get; private set; }

        /// <summary>
        /// Command to search again from the first page.
        /// </summary>
        public DelegateCommand ReSearchCommand { get; private set; }

        /// <summary>
        /// Command to search again from an item id.
        /// </summary>
        public DelegateCommand<int?> ReSearchFromIdCommand { get; private set; }

        /// <summary>
        /// Command to be raised when the batch count changes.
        /// </summary>
        public DelegateCommand BatchCountChangedCommand { get; protected set; }

        /// <summary>
        /// Command to go to first page.
        /// </summary>
        public DelegateCommand FirstCommand { get; private set; }

        /// <summary>
        /// Command to go to last page.
        /// </summary>
        public DelegateCommand LastCommand { get; private set; }

        /// <summary>
        /// Command to go to next N page.
        /// </summary>
        public DelegateCommand NextCommand { get; private set; }

        /// <summary>
        /// Command to go to previous N page.
        /// </summary>
        public DelegateCommand PreviousCommand { get; private set; }

        #endregion

        #region Properties
        public SearchStateModel SearchState { get; private set; }

        /// <summary>
        /// Text of the search.
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// Text of requested order by.
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets the pages shown in the pager.
        /// </summary>
        public IEnumerable<PageModel> Pages
        {
            // Shows at most 10 page buttons around the current page.
            get { return Pager.Page(this.pages, this.CurrentPageIndex, 10); }
        }

        /// <summary>
        /// All possible batch counts.
        /// </summary>
        public ICollectionView BatchCounts
        {
            get { return this.batchCounts.View; }
        }

        /// <summary>
        /// Currently displayed no of items on the dialog.
        /// </summary>
        public int BatchCount
        {
            // Throws if the view has no current item, for example when the batch list is empty or
            // defaultIndex is out of range.
            get { return (int)this.batchCounts.View.CurrentItem; }
        }

        /// <summary>
        /// The index of the current page in the pager.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return this.currentPageIndex; }
            set
            {
                this.currentPageIndex = value;
                this.OnPropertyChanged(() => this.CurrentPageIndex);
            }
        }

        /// <summary>
        /// Is the view locked for any interaction.
        /// </summary>
        public bool IsBusy
        {
            get { return this.isBusy; }

            protected set
            {
                this.isBusy = value;
                this.OnPropertyChanged(() => this.IsBusy);
            }
        }

        /// <summary>
        /// True only after a search fails with the paging fault, and cleared again by the next
        /// search that completes.
        /// </summary>
        public bool InvalidPaging
        {
            get { return this.invalidPaging; }

            set
            {
                this.invalidPaging = value;
                this.OnPropertyChanged(() => this.InvalidPaging);
            }
        }

        #endregion

        #region Abstracts

        /// <summary>
        /// Search method. Has to be specified in all implementations of the search.
        /// </summary>
        /// <param name="searchState">State of search</param>
        /// <param name="pattern">Pattern of the search.</param>
        /// <returns>Tuple of collection for display and position state of the dialog.</returns>
        protected abstract Task<Tuple<IEnumerable<TModel>, SearchStateModel>> Search(string pattern,
            SearchStateModel searchState);

        /// <summary>
        /// Refreshes the displayed search result.
        /// </summary>
        /// <param name="items">Items fetched to be displayed.</param>
        /// <param name="state">State of search</param>
        protected abstract void Refresh(IEnumerable<TModel> items, SearchStateModel state);

        #endregion

        #region Privates

        /// <summary>
        /// Refreshes the paging of the dialog
        /// </summary>
        /// <param name="state"></param>
        protected void RefreshCore(SearchStateModel state)
        {
            // Called after Refresh, once the derived class has taken the new items, so the pager
            // and commands follow the state the server returned.
            this.SearchState = state;
            this.pages = PageModel.Create(this.SearchState, (page, index) =>
            {
                // Page numbers count from 1 and CurrentPageIndex from 0, so page 3 selects index
                // 2.
                this.CurrentPageIndex = page.Number - 1;
                // A numbered page starts a new state at that page's item index and keeps the
                // current page size.
                Search(new SearchStateModel {Index = index, BatchCount = this.BatchCount});
            });
            this.OnPropertyChanged(() => this.SearchState);
            this.OnPropertyChanged(() => this.CurrentPageIndex);
            this.OnPropertyChanged(() => this.Pages);

            // Can-execute depends on the new SearchState, so every navigation command is told to
            // re-query it.
            this.SearchCommand.RaiseCanExecuteChanged();
            this.FirstCommand.RaiseCanExecuteChanged();
            this.LastCommand.RaiseCanExecuteChanged();
            this.NextCommand.RaiseCanExecuteChanged();
            this.PreviousCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Executes the search.
        /// </summary>
        private void Search(SearchStateModel searchState)
        {
            // OrderBy is appended to the search text after a space, so text "abc" with order "name
            // desc" becomes "abc name desc".
            Search(!string.IsNullOrWhiteSpace(this.OrderBy)
                ? string.Format("{0} {1}", this.SearchText, this.OrderBy)
                : this.SearchText, searchState, () => { });
        }

        /// <summary>
        /// Executes the search.
        /// </summary>
        private void Search(string pattern, SearchStateModel searchState, Action action)
        {
            // Lock the view.
            this.IsBusy = true;

            // Derives the page from the starting item index; for example, with index 50 and a
            // batch count of 25 this gives page 2. Negative results are clamped to 0.
            this.CurrentPageIndex = Math.Max(0, searchState.Index / this.BatchCount);
            this.OnPropertyChanged(() => this.CurrentPageIndex);

            // The continuation runs on the captured UI context, so bound properties and dialogs
            // are updated on the UI thread; Search must be called from that thread.
            this.Search(pattern, searchState).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    this.IsBusy = false;
                    // The paging fault type decides which notice is shown; any other failure shows
                    // the generic search failure notice.
                    this.InvalidPaging = task.Exception.InnerException is FaultException<TInvalidPagingServiceFault>;

                    if (this.InvalidPaging)
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager,
                            "Common.Search.Information.NoPaging.Title", "Common.Search.Information.NoPaging.Statement",
                            ModalDialogIconType.Information);
                    }
                    else
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager,
                            "Common.Search.Information.SearchFailed.Title",
                            "Common.Search.Information.SearchFailed.Statement",
                            ModalDialogIconType.Information);
                    }
                }
                else
                {
                    // A failure while reading the result or refreshing the view shows a notice
                    // instead of leaving the view locked.
                    try
                    {
                        var items = task.Result.Item1.ToList();
                        var searchStateModel = task.Result.Item2;

                        this.Refresh(items, searchStateModel);
                        this.RefreshCore(searchStateModel);
                    }
                    catch (Exception)
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager,
                            "Common.Search.Information.SearchFailed.Title",
                            "Common.Search.Information.SearchFailed.Statement",
                            ModalDialogIconType.Information);
                    }

                    // Runs whether or not the refresh succeeded, before the view is unlocked.
                    action();

                    // Unlock the view.
                    this.IsBusy = false;
                    this.InvalidPaging = false;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
