namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;

    using Ascom.Unite.Presentation.Common.ViewModels;
    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.Users.CompositeEvents;
    using Ascom.Unite.Presentation.Users.Events;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Regions;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// Provides the services of search competence Titles functionality.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SearchTitlesViewModel : SearchViewModel<CompetenceTitleModel, InvalidPagingServiceFault>, INotifyServiceFaultInfo, INavigationAware
    {
        private readonly SortableCollectionView<CompetenceTitleModel> titleCollectionView = new SortableCollectionView<CompetenceTitleModel>();
        private readonly IEventAggregator eventAggregator;
        private CompetenceTitleModel currentTitle;
        private bool needsResearch;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTitlesViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="regionManager">
        /// The <see cref="IRegionManager"/>.
        /// </param>
        [ImportingConstructor]
        public SearchTitlesViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
            : this(eventAggregator, regionManager, new[] { 10, 20, 50, 100 }, 1)
        {
            // Only the MEF constructor forces a search on first navigation. Code using the other
            // constructor directly starts with needsResearch false.
            this.needsResearch = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTitlesViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="regionManager">
        /// The <see cref="IRegionManager"/>.
        /// </param>
        /// <param name="batches">The load batch sizes.</param>
        /// <param name="defaultIndex">The default index in <paramref name="batches"/>.</param>
        public SearchTitlesViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, IEnumerable<int> batches, int defaultIndex)
            : base(batches, defaultIndex)
        {
            // The handler must exist before any subscription below can deliver a fault.
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // subscribe to titles added locally
            eventAggregator.GetEvent<AddedTitleEvent>().Subscribe(this.OnTitleAdded);

            this.eventAggregator = eventAggregator;
            // The starting order matches the ascending Name sort description added below. The
            // first search and the column header therefore agree.
            this.OrderBy = "orderby:name";
            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleAdded 41EEF492-D524-4BA7-9E4F-88245C4B95D5",
                (data) =>
                    {
                        this.needsResearch = true;
                        // An add made anywhere triggers a full new search, because the position of
                        // the new title in the current page and sort order is not known.
                        this.ReSearchCommand.Execute();
                    },
                    false);

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleUpdated 557C2F52-1A09-4A07-980E-62B158311AAF",
                (data) =>
                    {
                        this.RefreshTitleIfInList(CompetenceTitleNotification.Parse(data).CompetenceTitleId);
                    },
                    false);

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleDeleted DA2FDC8B-ABD2-4C49-A1E3-169172A61A2D",
                (data) =>
                    {
                        var titleId = CompetenceTitleNotification.Parse(data).CompetenceTitleId;
                        // A title that is not on the current page is ignored. Paging and counts
                        // are not searched again after a removal, so the page can show one row
                        // fewer until the next search.
                        var title = this.titleCollectionView.SingleOrDefault(item => item.Id == titleId);
                        if (title != null)
                        {
                            this.titleCollectionView.Remove(title);
                        }
                    },
                    false);

            this.EditTitleCommand = new DelegateCommand(
                () => UserFacade.Instance.GetCompetenceTitle(this.CurrentTitle.Id, this.CurrentTitle.ServerEndpoint, (ex) => false).ContinueWith(
                        task =>
                        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(
                            () =>
                            {
                                // A faulted fetch does nothing here, since the error handler
                                // passed to GetCompetenceTitle has already dealt with it. Reading
                                // task.Result on a faulted task would throw on the UI thread.
                                if (!task.IsFaulted)
                                {
                                    // publish the current editing model (because of commad engine suppress)
                                    var competenceTitleModel = new CompetenceTitleModel();
                                    Ascom.Unite.Presentation.Facades.Converters.CompetenceTitleConverter.Project(task.Result, competenceTitleModel);
                                    // Handing on a fresh model, not CurrentTitle, means the editor
                                    // never holds the row shown in the list. Edits stay out of the
                                    // list until a CompetenceTitleUpdated notice projects the
                                    // saved record onto the row.
                                    eventAggregator.GetEvent<CompetenceTitleSelectedEvent>().Publish(competenceTitleModel);
                                    // navigate to title details
                                    regionManager.RequestNavigate("UserContentRegion", new Uri("TitleDetails", UriKind.Relative));
                                }

                                // possible problems have been already handled
                            })), () => this.CurrentTitle != null);

            this.DeleteCommand = new DelegateCommand(
                () =>
                UserFacade.Instance.DeleteCompetenceTitle(this.CurrentTitle.Id, this.CurrentTitle.Site).ContinueWith(
                    completed => Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                    {
                        // The search runs again whether or not the delete succeeded, because the
                        // continuation does not look at the task. The list therefore always shows
                        // the server state afterwards.
                        this.SearchCommand.Execute();
                    })));

            // Each delete is started without waiting for it and without searching again. The list
            // relies on a CompetenceTitleDeleted notice for each title removed. The list is copied
            // with ToList so that changes to the passed collection during the loop do not break
            // the enumeration.
            this.DeleteAllCommand = new DelegateCommand<IList<CompetenceTitleModel>>(
                titles => titles.ToList().ForEach(
                    title => UserFacade.Instance.DeleteCompetenceTitle(title.Id, title.Site)),
                    titles => titles != null && titles.Any());

            this.titleCollectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));
            this.titleCollectionView.OnRefresh += (object o, RefreshEventArgs eventArgs) =>
            {
                // Only a single sort column drives a server query. With zero or several sort
                // descriptions the refresh is ignored, and no new search is started.
                if (this.titleCollectionView.SortDescriptions.Count == 1)
                {
                    var sortDesc = this.titleCollectionView.SortDescriptions[0];
                    bool isDesc = (sortDesc.Direction == System.ComponentModel.ListSortDirection.Descending);
                    // Only Name, Abbreviation and Level map to an order clause. Sorting by any
                    // other column keeps the previous OrderBy but still searches again, so the
                    // rows come back in the old order.
                    string orderByProperty = (sortDesc.PropertyName == "Name" || sortDesc.PropertyName == "Abbreviation"
                                              || sortDesc.PropertyName == "Level")
                                                 ? sortDesc.PropertyName
                                                 : null;
                    if (!String.IsNullOrEmpty(orderByProperty))
                    {
                        string orderByString = isDesc ? "orderby|desc:" : "orderby:";
                        // With a descending sort on Level this gives "orderby|desc: Level". The
                        // space after the colon comes from the format string.
                        this.OrderBy = String.Format("{0} {1}", orderByString, orderByProperty);
                    }
                    this.ReSearchCommand.Execute();
                }
            };
        }

        /// <summary>
        /// Gets the service fault info handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        /// Gets or sets stating what are the consequences of deletion of element (category).
        /// </summary>
        public string DeleteStatement { get; set; }

        /// <summary>
        /// Gets a value indicating whether current title can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                return this.CurrentTitle != null;
            }
        }

        /// <summary>
        /// Gets the delete all command.
        /// </summary>
        public DelegateCommand<IList<CompetenceTitleModel>> DeleteAllCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the delete command.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the edit category command.
        /// </summary>
        public DelegateCommand EditTitleCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Titles.
        /// </summary>
        public IEnumerable<CompetenceTitleModel> Titles
        {
            get
            {
                return this.titleCollectionView;
            }
        }

        /// <summary>
        /// Gets or sets the current Title.
        /// </summary>
        public CompetenceTitleModel CurrentTitle
        {
            get
            {
                return this.currentTitle;
            }

            set
            {
                this.currentTitle = value;
                this.OnPropertyChanged(() => this.CurrentTitle);
                this.OnPropertyChanged(() => this.CanDelete);
                // DeleteCommand has no can-execute check, so only EditTitleCommand is re-evaluated
                // here. Views use CanDelete to guard deletion.
                this.EditTitleCommand.RaiseCanExecuteChanged();

                // Clearing the selection publishes nothing, so listeners keep the last title they
                // were given.
                if (value != null)
                {
                    // publish the current Title
                    this.eventAggregator.GetEvent<CompetenceTitleSelectedEvent>().Publish(value);
                }
            }
        }

        public void OnTitleAdded(CompetenceTitleModel obj)
        {
            this.needsResearch = true;
        }

        /// <summary>
        /// Called when view is navigated to this view-model; repeats the search if needed.
        /// </summary>
        /// <param name="navigationContext">The navigation information.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Returning to the view searches again only after a local add, a remote add, or on
            // first use. Remote updates and deletions are already applied to the list in place.
            if (this.needsResearch)
            {
                this.ReSearchCommand.Execute();
            }
        }

        /// <summary>
        /// Checks whether navigation target call return new instance or existing one.
        /// </summary>
        /// <param name="navigationContext">The navigation information.</param>
        /// <returns>A value indicating that shell is navigation target.</returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this single instance for every navigation to the
            // view, which keeps the search state and the subscriptions.
            return true;
        }

        /// <summary>
        /// Called when view is navigated from this view-model.
        /// </summary>
        /// <param name="navigationContext">The navigation information.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Gets whether the provided competence Title is in use.
        /// </summary>
        /// <param name="competenceTitleId">The identifier of the competence Title.</param>
        /// <returns>A value indicating whether the title is in use.</returns>
        public bool GetCompetenceTitleIdsInUse(int competenceTitleId)
        {
            // This blocks the calling thread until the service answers. Calling it on the UI
            // thread freezes the screen for that time, and a faulted call rethrows as an
            // AggregateException.
            return UserFacade.Instance.GetCompetenceTitleIdsInUse(competenceTitleId).Result;
        }

        protected override Task<Tuple<IEnumerable<CompetenceTitleModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Clearing the selection before each search disables edit and delete until a row from
            // the new result is picked. No event is published for the cleared value.
            this.CurrentTitle = null;
            // The flag is reset as soon as a search starts. A title added while that search is
            // running can still be missed until the next notice.
            this.needsResearch = false;
            return UserFacade.Instance.SearchCompetenceTitles(pattern, searchState, null);
        }

        protected override void Refresh(IEnumerable<CompetenceTitleModel> items, SearchStateModel state)
        {
            // The list is replaced as a whole rather than merged. Rows updated in place before
            // this call are discarded.
            this.titleCollectionView.Clear();
            this.titleCollectionView.AddRange(items);
        }

        /// <summary>
        /// Gets and updates a title based on the provided Id if the entry is currently in the seach result.
        /// </summary>
        /// <param name="titleId">The id of case that has been changed.</param>
        private void RefreshTitleIfInList(int titleId)
        {
            // SingleOrDefault throws if two rows share an Id. Refresh must therefore never leave
            // the same title in the list twice.
            var title = this.titleCollectionView.SingleOrDefault(item => item.Id == titleId);
            if (title != null)
            {
                UserFacade.Instance.GetCompetenceTitle(titleId, title.ServerEndpoint).ContinueWith(
                    task =>
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(
                    () =>
                    {
                        // Only a fetch that ran to completion is projected onto the row. A faulted
                        // or cancelled fetch leaves the row as it was, and the row object is
                        // updated in place rather than replaced.
                        if (task.Status == TaskStatus.RanToCompletion)
                        {
                            Ascom.Unite.Presentation.Facades.Converters.CompetenceTitleConverter.Project(task.Result, title);
                        }
                    }));
            }
        }
    }
}
