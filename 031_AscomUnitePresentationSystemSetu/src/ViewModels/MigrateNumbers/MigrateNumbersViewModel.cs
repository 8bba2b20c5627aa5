/*
 * Moves device addresses (numbers) from one device type with category to a matching one in another
 * module of the selected site. A site selection loads the naturally sorted device types into one
 * collection that two filtered views share: a "from" view and a "to" view, whose filter depends on
 * the "from" selection. If the view is not shown yet, that load waits until it is navigated to.
 * Choosing a "from" type builds a search filter for that type and re-runs the search, whose
 * results are loaded batch by batch into the address list. The migrate command sends one migrate
 * command per listed address, removing successes and flagging failures, while publish/subscribe
 * notifications keep the type list current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using LocalizationResource = Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.MigrateNumbers
{
    /// <summary>
    /// Exported as a shared part, so importers get one instance whose subscriptions, selections and
    /// flags live on across navigations away and back.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MigrateNumbersViewModel :
        SearchViewModel<DeviceAddressModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Validation messages per property name; a key whose list is empty still counts toward
        /// HasErrors.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Addresses found by the current search, bound through DeviceAddresses; the migration loop
        /// walks this list and shrinks it as addresses succeed.
        /// </summary>
        private readonly ObservableCollection<DeviceAddressWithMigrationStatusUiModel> deviceAddressCollection =
            new ObservableCollection<DeviceAddressWithMigrationStatusUiModel>();

        /// <summary>
        /// One list of device types with categories, kept naturally sorted by name, that both the
        /// "from" and "to" views filter.
        /// </summary>
        private readonly ObservableCollection<DeviceTypeWithCategoryModel> deviceTypesWithCategories =
            new ObservableCollection<DeviceTypeWithCategoryModel>();

        /// <summary>
        /// Two view sources over the same list give the source and target selectors independent
        /// filters and current items.
        /// </summary>
        private readonly CollectionViewSource fromDeviceTypesWithCategoriesViewSource = new CollectionViewSource();
        private readonly CollectionViewSource toDeviceTypesWithCategoriesViewSource = new CollectionViewSource();
        /// <summary>
        /// Fallback filter used until a "from" type is chosen; Search changes this instance
        /// directly instead of copying it.
        /// </summary>
        private readonly DeviceAddressSearchFilterModel defaultSearchFilter =
            new DeviceAddressSearchFilterModel { IncludePersonalDevicesWhenFilteringByOrganization = true };

        private SiteModel site;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom; site changes that arrive while it is
        /// false are deferred through needsSiteRefresh.
        /// </summary>
        private bool isNavigatedTo;
        private bool needsSiteRefresh;
        private bool needsRefresh;
        private bool isMigrating;
        /// <summary>
        /// Set by the stop command and checked once per address by the migration loop, so the
        /// address already being sent still completes.
        /// </summary>
        private bool stopMigration;
        /// <summary>
        /// Number of listed addresses when a migration starts; migrationCurrentCount counts
        /// processed ones, failures included.
        /// </summary>
        private int migrationStartCount;
        private int migrationCurrentCount;
        private DeviceMigrationKindModel migrationKind;
        private FeedbackType migrateNumbersFeedbackType;
        private string migrateNumbersFeedbackText;
        private string delayedSearchInfo;
        /// <summary>
        /// Filter for the chosen "from" type, reused by every later batch fetch in GetAllAsync;
        /// null until the first search or selection.
        /// </summary>
        private DeviceAddressSearchFilterModel currentSearchFilter;
        private bool subscribeUpdating;

        public CollectionViewSource DeviceAddresses { get; } = new CollectionViewSource();

        [ImportingConstructor]
        public MigrateNumbersViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(new[] { 10, 20, 50, 100 }, 1)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            // Starts from the last site already selected, so an instance created after that
            // selection still knows the site.
            site = lastSiteSelectedEvent.Payload;
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);

            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(OnSystemSetupNavigation);

            DeviceAddresses.Source = deviceAddressCollection;
            fromDeviceTypesWithCategoriesViewSource.Source = deviceTypesWithCategories;
            // A change of either selector's current item re-queries the migrate command; a change
            // on the "from" side also starts a new search.
            fromDeviceTypesWithCategoriesViewSource.View.CurrentChanged += FromDeviceTypesWithCategoriesChanged();
            toDeviceTypesWithCategoriesViewSource.Source = deviceTypesWithCategories;
            toDeviceTypesWithCategoriesViewSource.View.CurrentChanged += ToDeviceTypesWithCategoriesChanged();

            MigrateNumbersCommand = new DelegateCommand(MigrateNumbers, CanMigrateNumbers);
            // Stop is enabled only while a migration runs and no stop is pending; ObservesProperty
            // re-queries CanExecute whenever either property changes.
            StopMigrationCommand = new DelegateCommand(() => StopMigration = true, () => IsMigrating && !StopMigration)
                .ObservesProperty(() => StopMigration)
                .ObservesProperty(() => IsMigrating);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC",
                data =>
                {
                    // A deletion reloads the whole list, because the notification data is not
                    // parsed here.
                    RefreshDeviceTypeWithCategories();
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C",
                data =>
                {
                    var notification = DeviceTypeWithCategoryNotification.Parse(data);
                    // Additions for other sites are ignored; the single new item is fetched and
                    // merged on the UI thread.
                    if (site != null && site.Id == notification.SiteId)
                    {
                        SystemSetupFacade.Instance.GetDeviceTypeWithCategory(
                            notification.DeviceTypeWithCategoryId, site)
                            .ContinueWith(
                                task =>
                                {
                                    deviceTypesWithCategories.Add(task.Result);
                                    // Sorting a copy and then clearing and re-adding keeps the
                                    // same ObservableCollection instance that both views are bound
                                    // to.
                                    var items = deviceTypesWithCategories.OrderBy(dtwc => dtwc.Name, new NaturalSortComparer())
                                        .ToList();
                                    deviceTypesWithCategories.Clear();
                                    deviceTypesWithCategories.AddRange(items);
                                    // Re-filtering clears both selections and recomputes the
                                    // target candidates against the new list.
                                    FilterFromDeviceTypeWithCategories();
                                    FilterToDeviceTypeWithCategories();
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }, false);

            // Updates and shared-user changes both go through Updated, which refreshes the listed
            // model in place.
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
                Updated, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategorySharedUsersChanged B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
                Updated, false);

            // Applies the initial site; before navigation this only sets needsSiteRefresh.
            SiteSelected(site);
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }
        public DelegateCommand MigrateNumbersCommand { get; }
        public DelegateCommand StopMigrationCommand { get; }

        public DeviceMigrationKindModel MigrationKind
        {
            get => migrationKind;
            set
            {
                // SetProperty returns true only on a real change, so assigning the same kind again
                // does not reset the "from" selection.
                if (SetProperty(ref migrationKind, value))
                {
                    FilterFromDeviceTypeWithCategories();
                }
            }
        }

        public ICollectionView FromDeviceTypeWithCategoriesView => fromDeviceTypesWithCategoriesViewSource.View;
        public ICollectionView ToDeviceTypeWithCategoriesView => toDeviceTypesWithCategoriesViewSource.View;

        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType MigrateNumbersFeedbackType
        {
            get => migrateNumbersFeedbackType;
            set => SetProperty(ref migrateNumbersFeedbackType, value);
        }

        public string MigrateNumbersFeedbackText
        {
            get => migrateNumbersFeedbackText;
            set => SetProperty(ref migrateNumbersFeedbackText, value);
        }
        /// <summary>
        /// Unlike the flags below, IsMigrating and NeedsRefresh raise PropertyChanged even when the
        /// value is unchanged, which also makes StopMigrationCommand re-query.
        /// </summary>
        public bool IsMigrating { get => isMigrating; protected set { isMigrating = value; OnPropertyChanged(() => IsMigrating); } }
        public bool StopMigration { get => stopMigration; protected set => SetProperty(ref stopMigration, value); }
        public int MigrationStartCount { get => migrationStartCount; protected set => SetProperty(ref migrationStartCount, value); }
        public int MigrationCurrentCount { get => migrationCurrentCount; protected set => SetProperty(ref migrationCurrentCount, value); }

        public bool NeedsRefresh
        {
            get => needsRefresh;
            set { needsRefresh = value; OnPropertyChanged(() => NeedsRefresh); }
        }

        public void OnDeviceAddressSearch(string searchArgument)
        {
            SearchQueryCommand.Execute(searchArgument);
        }

        public void SiteSelected(SiteModel obj)
        {
            // The field takes the new value even when it is null, but a null site returns here
            // without clearing the lists.
            site = obj;
            if (site == null)
            {
                return;
            }

            // Work is skipped while the view is not shown; OnNavigatedTo replays this call with
            // the stored site.
            if (!isNavigatedTo)
            {
                needsSiteRefresh = true;
                return;
            }

            ClearFeedback();

            RefreshDeviceTypeWithCategories();
        }

        /// <summary>
        /// Reloads the types for the current site and re-applies both filters; it does nothing when
        /// no site is set.
        /// </summary>
        public void RefreshDeviceTypeWithCategories()
        {
            if (site != null)
            {
                SystemSetupFacade.Instance.GetDeviceTypeWithCategories(site)
                .ContinueWith(
                    task =>
                    {
                        // Id -1 marks "nothing selected", so the previous "from" choice can be
                        // looked up again in the reloaded list.
                        var selectedId = (FromDeviceTypeWithCategoriesView.CurrentItem as DeviceTypeWithCategoryModel)?.Id ?? -1;
                        deviceTypesWithCategories.Clear();
                        deviceTypesWithCategories.AddRange(
                            task.Result.OrderBy(dtwc => dtwc.Name, new NaturalSortComparer()));
                        if (selectedId != -1)
                        {
                            // The old selection is moved to only if an item with that id is still
                            // present.
                            if (deviceTypesWithCategories.FirstOrDefault(item => item.Id == selectedId) != null)
                            {
                                FromDeviceTypeWithCategoriesView.MoveCurrentTo(
                                    deviceTypesWithCategories.First(item => item.Id == selectedId));
                            }
                        }
                        // Re-applying the filters moves both views' current items to null again.
                        FilterFromDeviceTypeWithCategories();
                        FilterToDeviceTypeWithCategories();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(completed => Dispatcher.BeginInvoke(new Action(RaiseCanExecute)));
            }
        }

        private void RaiseCanExecute()
        {
            MigrateNumbersCommand.RaiseCanExecuteChanged();
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Null or unknown property names yield a new empty list rather than null.
            return propertyName != null && errors.ContainsKey(propertyName)
                       ? errors[propertyName]
                       : new List<string>();
        }

        /// <summary>
        /// Reads the property name from a lambda such as () =&gt; MigrationKind; any body that is
        /// not a member access returns false.
        /// </summary>
        public bool HasError<T>(System.Linq.Expressions.Expression<Func<T>> ex)
        {
            if (ex.Body is System.Linq.Expressions.MemberExpression expression)
            {
                string propertyName = expression.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }

            return false;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replays a site selection that arrived while the view was not shown.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;
            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                SiteSelected(site);
            }
        }

        /// <summary>
        /// Always true, so navigation reuses this instance instead of asking for another.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Clearing the flag defers later site changes until the next visit; displayed faults
            // are dropped.
            isNavigatedTo = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnSystemSetupNavigation(string obj)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        protected override Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Every new search resets the refresh flag, the faults and the feedback before
            // querying.
            NeedsRefresh = false;

            ServiceFaultInfoHandler.RemoveAllFaults();
            ClearFeedback();

            // The default filter is used until a "from" type exists; the personal-device flag is
            // forced on and the endpoint taken from the site on every search.
            currentSearchFilter = currentSearchFilter ?? defaultSearchFilter;
            currentSearchFilter.IncludePersonalDevicesWhenFilteringByOrganization = true;
            currentSearchFilter.ServerEndpoint = site.ServerEndpoint;
            // Requests batches of 500; GetAllAsync keeps requesting until the returned state
            // reports no more.
            searchState.BatchCount = 500;
            return SystemSetupFacade.Instance.SearchDeviceAddresses(pattern, searchState, new[] { currentSearchFilter });
        }

        /// <summary>
        /// Replaces the address list with the first batch and then chains the remaining batches;
        /// the pending search info is shown once and consumed.
        /// </summary>
        protected override async void Refresh(IEnumerable<DeviceAddressModel> items, SearchStateModel state)
        {
            UpdateSearchInfo(delayedSearchInfo);
            delayedSearchInfo = null;

            deviceAddressCollection.Clear();

            await GetAllAsync(items, state);
        }

        /// <summary>
        /// Re-fetches an updated type only if it is already listed, then projects the result onto
        /// the existing instance, so views and address rows referencing it keep the same object.
        /// </summary>
        private void Updated(NotificationData data)
        {
            var notification = DeviceTypeWithCategoryNotification.Parse(data);
            var models = deviceTypesWithCategories.OrderBy(dtwc => dtwc.Name, new NaturalSortComparer()).ToList();

            var model = models.SingleOrDefault(item => item.Id == notification.DeviceTypeWithCategoryId);
            if (model != null)
            {
                SystemSetupFacade.Instance.GetDeviceTypeWithCategory(
                        notification.DeviceTypeWithCategoryId, model.Category.Module.Site)
                    .ContinueWith(
                        task =>
                        {
                            // Project is given a callback that stores its flag in
                            // subscribeUpdating; both filters are then re-applied because module,
                            // share kind or service may have changed.
                            DeviceTypeWithCategoryConverter.Project(task.Result, model, protect => subscribeUpdating = protect);
                            FilterFromDeviceTypeWithCategories();
                            FilterToDeviceTypeWithCategories();
                        }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Appends one batch and recurses for the next until state.More is false; for example 1,200
        /// matches in batches of 500 take three calls, and IsBusy is cleared and the migrate
        /// command re-queried only after the last.
        /// </summary>
        private async Task GetAllAsync(IEnumerable<DeviceAddressModel> items, SearchStateModel state)
        {
            var convertedItems = items.Select(item => new DeviceAddressWithMigrationStatusUiModel
            {
                Id = item.Id,
                CallId = item.CallId,
                DeviceTypeWithCategory = deviceTypesWithCategories.FirstOrDefault(dtwc => dtwc.Id == item.DeviceTypeWithCategory.Id),
                IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
                Kind = item.Kind,
                InputNumber = item.InputNumber,
                NumberAddress = item.NumberAddress,
                LocalNumber = item.LocalNumber,
                Organization = item.Organization,
                Site = item.Site,
                User = item.User,
                DeviceId = item.DeviceId,
                PublicNumber = item.PublicNumber,
                Timestamp = item.Timestamp,
                ShowWarning = FeedbackType.None
            });

            deviceAddressCollection.AddRange(convertedItems);

            if (!state.More)
            {
                IsBusy = false;
                RaiseCanExecute();
                return;
            }

            // Later batches reuse SearchText and currentSearchFilter together with the returned
            // state, not the arguments of the first call.
            var nextAddressesWithState = await SystemSetupFacade.Instance.SearchDeviceAddresses(
                SearchText, state, new[] { currentSearchFilter });
            await GetAllAsync(nextAddressesWithState.Item1, nextAddressesWithState.Item2);
        }

        /// <summary>
        /// A non-empty message shows as an information fault under the "SearchInfo" key; null or
        /// empty removes that fault.
        /// </summary>
        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Information, message, true);
            }
            else
            {
                ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        /// <summary>
        /// Known exceptions get their facade statement, anything else a generic message naming the
        /// operation; either way the feedback is shown as an error.
        /// </summary>
        private void HandleTaskFaults(string operation, Exception exception)
        {
            var checkedForKnownExceptions = CommandFacade.Instance.CheckForKnownExceptions(exception);
            if (!checkedForKnownExceptions.IsKnown)
            {
                MigrateNumbersFeedbackText = string.Format(Ascom.Unite.Presentation.Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe(
                    "Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                MigrateNumbersFeedbackText = CommandFacade.Instance.GetFacadeExceptionStatement(checkedForKnownExceptions);
            }

            MigrateNumbersFeedbackType = FeedbackType.Error;
        }

        /// <summary>
        /// ErrorsChanged is raised only if the property had an entry to remove.
        /// </summary>
        private void RemoveError(string propertyName)
        {
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Errors go to the front of the list and raise ErrorsChanged; warnings go to the end
        /// without raising it; text already present is ignored.
        /// </summary>
        private void AddError(string propertyName, string error, bool isWarning)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }

            if (!errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    errors[propertyName].Add(error);
                }
                else
                {
                    errors[propertyName].Insert(0, error);
                    RaiseErrorsChanged(propertyName);
                }
            }
        }

        /// <summary>
        /// The reset is queued on the dispatcher, so feedback set synchronously right after this
        /// call is overwritten when the queued action runs.
        /// </summary>
        private void ClearFeedback()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                MigrateNumbersFeedbackType = FeedbackType.None;
                MigrateNumbersFeedbackText = string.Empty;
            }));
        }

        /// <summary>
        /// A change of target selection only re-queries the migrate command.
        /// </summary>
        private EventHandler ToDeviceTypesWithCategoriesChanged()
        {
            return ((sender, args) =>
            {
                MigrateNumbersCommand.RaiseCanExecuteChanged();
                if (toDeviceTypesWithCategoriesViewSource.View.CurrentItem is DeviceTypeWithCategoryModel item)
                {
                    var updating = item.Category.Service;
                }
            });
        }

        /// <summary>
        /// Choosing a source type replaces the search filter with one limited to that type's id and
        /// re-runs the search; the target list depends on the source, so it is refiltered. A
        /// cleared source selection starts no search.
        /// </summary>
        private EventHandler FromDeviceTypesWithCategoriesChanged()
        {
            return ((sender, args) =>
            {
                MigrateNumbersCommand.RaiseCanExecuteChanged();
                if (FromDeviceTypeWithCategoriesView.CurrentItem is DeviceTypeWithCategoryModel fromDeviceTypeWithCategory)
                {
                    currentSearchFilter = new DeviceAddressSearchFilterModel
                    {
                        Converter = DeviceAddressSearchFilterModel.ConverterKind.Pager,
                        DeviceTypeWithCategoryIds = new[] { fromDeviceTypeWithCategory.Id }
                    };

                    ReSearchCommand.Execute();

                    FilterToDeviceTypeWithCategories();
                }
            });
        }

        /// <summary>
        /// Clears the current item and then assigns the filter, which makes the view refilter.
        /// </summary>
        private void FilterFromDeviceTypeWithCategories()
        {
            if (FromDeviceTypeWithCategoriesView != null)
            {
                FromDeviceTypeWithCategoriesView.MoveCurrentTo(null);
                FromDeviceTypeWithCategoriesView.Filter = FilterFromDeviceTypeWithCategoriesCallback;
            }
        }

        /// <summary>
        /// Source candidates are types in modules the user can access, excluding those whose share
        /// kind is Shared.
        /// </summary>
        private bool FilterFromDeviceTypeWithCategoriesCallback(object obj)
        {
            return obj is DeviceTypeWithCategoryModel deviceTypeWithCategory
                   && ClaimsIdentitySessionManager.Current.User.HasAccessToModule(deviceTypeWithCategory.Category.Module.Id)
                   && deviceTypeWithCategory.ShareKind != DeviceShareKindModel.Shared;
        }

        /// <summary>
        /// The feedback check and auto-selection are queued so they run after the view has
        /// refiltered.
        /// </summary>
        private void FilterToDeviceTypeWithCategories()
        {
            if (ToDeviceTypeWithCategoriesView != null)
            {
                ToDeviceTypeWithCategoriesView.MoveCurrentTo(null);
                ToDeviceTypeWithCategoriesView.Filter = FilterToDeviceTypeWithCategoriesCallback;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A source with no matching target shows a warning pointing to the Device
                    // Types tab; otherwise any feedback is cleared.
                    if (FromDeviceTypeWithCategoriesView.CurrentItem != null && ToDeviceTypeWithCategoriesView.IsEmpty)
                    {
                        MigrateNumbersFeedbackText = "Use the Device Types tab to define a device type that has the same properties as the one in \"Migrate from device type\", but is connected to the target module.\r\n" +
                                                     "Click \"Help\" on the right hand side for details.";
                        MigrateNumbersFeedbackType = FeedbackType.Warning;
                    }
                    else
                    {
                        MigrateNumbersFeedbackText = string.Empty;
                        MigrateNumbersFeedbackType = FeedbackType.None;
                    }

                    // A single candidate is selected automatically, which fires the target change
                    // handler.
                    if (ToDeviceTypeWithCategoriesView.Cast<DeviceTypeWithCategoryModel>().Count() == 1)
                    {
                        ToDeviceTypeWithCategoriesView.MoveCurrentToFirst();
                    }
                }));
            }
        }

        /// <summary>
        /// A target must be a different type in a different accessible module, with the same device
        /// type, share kind and service as the selected source.
        /// </summary>
        private bool FilterToDeviceTypeWithCategoriesCallback(object obj)
        {
            if (!(FromDeviceTypeWithCategoriesView.CurrentItem is DeviceTypeWithCategoryModel fromDeviceTypeWithCategory))
            {
                return false;
            }

            if (!(obj is DeviceTypeWithCategoryModel toDeviceTypeWithCategory))
            {
                return false;
            }

            var hasAccessToModule = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(toDeviceTypeWithCategory.Category.Module.Id);
            var isMigratable = false;
            if (fromDeviceTypeWithCategory != null && toDeviceTypeWithCategory != null && hasAccessToModule
                && toDeviceTypeWithCategory.Id != fromDeviceTypeWithCategory.Id
                && toDeviceTypeWithCategory.Category.Module.Id != fromDeviceTypeWithCategory.Category.Module.Id
                && toDeviceTypeWithCategory.DeviceType.Id == fromDeviceTypeWithCategory.DeviceType.Id
                && toDeviceTypeWithCategory.ShareKind == fromDeviceTypeWithCategory.ShareKind
                && toDeviceTypeWithCategory.Category.Service == fromDeviceTypeWithCategory.Category.Service)
            {
                // Since == binds tighter than ||, prefixes pass when equal or when both or neither
                // are empty; "12" and "34" pass, "12" and "" fail.
                if (toDeviceTypeWithCategory.Category.Module.Prefix == fromDeviceTypeWithCategory.Category.Module.Prefix
                    || toDeviceTypeWithCategory.Category.Module.Prefix.IsNullOrEmpty()
                    == fromDeviceTypeWithCategory.Category.Module.Prefix.IsNullOrEmpty())
                {
                    isMigratable = true;
                }
            }

            return isMigratable;
        }

        /// <summary>
        /// Migration needs both selections and at least one address, and is blocked while
        /// searching, migrating or stopping.
        /// </summary>
        private bool CanMigrateNumbers()
        {
            return !IsBusy && !IsMigrating && !StopMigration
                   && FromDeviceTypeWithCategoriesView.CurrentItem != null
                   && ToDeviceTypeWithCategoriesView.CurrentItem != null
                   && deviceAddressCollection.Any();
        }

        private async void MigrateNumbers()
        {
            // Progress is measured against the count at start; failed rows stay listed but still
            // advance MigrationCurrentCount.
            MigrationStartCount = deviceAddressCollection.Count;
            MigrationCurrentCount = 0;
            StopMigration = false;
            IsMigrating = true;
            RaiseCanExecute();
            DeviceAddresses.View.MoveCurrentToFirst();
            // The target is read once, so changing the selection during the run does not redirect
            // it; a null target skips the loop.
            var targetModuleDeviceTypeWithCategory = (DeviceTypeWithCategoryModel)ToDeviceTypeWithCategoriesView.CurrentItem;
            while (!StopMigration && targetModuleDeviceTypeWithCategory != null)
            {
                var currentItem = DeviceAddresses.View.CurrentItem as DeviceAddressWithMigrationStatusUiModel;
                if (currentItem == null)
                {
                    break;
                }
                var result = await CommandFacade.Instance.SendCommand(
                    new DeviceAddressMigrateCommand(currentItem.Id, currentItem.User?.Id ?? 0, targetModuleDeviceTypeWithCategory.Id));

                // The cursor moves on before a success is removed, so the removal does not disturb
                // the walk and failed rows are stepped over; past the last row CurrentItem is null
                // and the loop ends.
                DeviceAddresses.View.MoveCurrentToNext();
                if (result.IsFaulted)
                {
                    // The tooltip text prefers a known service fault statement, then the case of a
                    // user with more than one device, then a generic message.
                    var checkedKnownServiceFaults = CommandFacade.Instance.CheckForKnownServiceFaults(result.ServiceFault);
                    if (checkedKnownServiceFaults.IsKnown)
                    {
                        currentItem.WarningToolTip = CommandFacade.Instance.GetFacadeExceptionStatement(checkedKnownServiceFaults);
                    }
                    else if (result.ServiceFault is UserHasMoreThanOneDeviceServiceFault)
                    {
                        currentItem.WarningToolTip = "The user of the number has more than one device or the right to use a shared device with device extension.";
                    }
                    else
                    {
                        currentItem.WarningToolTip = "Unexpected error";
                    }

                    currentItem.ShowWarning = FeedbackType.Failure;
                }
                else
                {
                    deviceAddressCollection.Remove(currentItem);
                }

                MigrationCurrentCount++;
            }

            // Flags are reset on the dispatcher once the loop ends, whether it ran out of rows or
            // was stopped.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                StopMigration = IsMigrating = false;
                RaiseCanExecute();
            }));

        }
    }
}
