/*
 * Backs a paged, searchable list screen for custom location kinds. It loads pages from a server
 * query, lets the user add, edit and delete entries through commands, and keeps the list in step
 * with server notifications. Search results go from SearchAsync through the base search class into
 * Refresh, which fills the observable collection behind the LocationCustomKinds view. Name and
 * LocationKind edits are checked by data annotations and by a reserved-name rule, and the results
 * are stored both in the errors dictionary and in ServiceFaultInfoHandler, which the Add and
 * Update commands consult. Loading waits until the view is navigated to, and local changes adjust
 * SearchState counters by hand where a full reload is avoided.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Data;

    using AutoMapper;

    using Ascom.Unite.Presentation.Common.ViewModels;
    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades.NewModels;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.SystemSetup.Resources;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.Commands;
    using Ascom.Unite.Services.Commands.Commands;
    using Ascom.Unite.Services.Commands.DataContracts;
    using Ascom.Unite.Services.Commands.Queries;
    using Ascom.Unite.Services.Commands.QueryResults;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Regions;

    using LocalizationResource = Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource;

    /// <summary>
    /// Implements the viewmodel for the custom types
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocationCustomKindsViewModel : 
        SearchViewModel<LocationCustomKindNewModel, InvalidPagingServiceFault>, 
        INotifyDataErrorInfo, 
        INotifyServiceFaultInfo, 
        INavigationAware
    {
        #region Private fields

        /// <summary>
        /// Backing field for Name. ValidateReservedNames reads it directly and does nothing while
        /// it is null.
        /// </summary>
        private string name;

        /// <summary>
        /// Backing field for LocationKind. ValidateReservedNames compares the typed name against
        /// this value.
        /// </summary>
        private LocationKindModel locationKind;

        private string externalIdentifier;

        private bool isEditing;

        /// <summary>
        /// Source of the edit fields when IsEditing turns true, and the item patched in place after
        /// a successful update.
        /// </summary>
        private LocationCustomKindNewModel selectedCustomKind;

        private SiteModel site;

        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom. It decides whether a site change reloads
        /// at once or waits.
        /// </summary>
        private bool isNavigatedTo;

        /// <summary>
        /// Set when a site arrives while the view is not shown, so OnNavigatedTo knows it must run
        /// the load that was put off.
        /// </summary>
        private bool needsSiteRefresh;

        /// <summary>
        /// Set when another session adds or updates an entry, and cleared at the start of every
        /// search.
        /// </summary>
        private bool needsRefresh;

        private FeedbackType addLocationCustomKindFeedbackType;

        private string addLocationCustomKindFeedbackText;

        /// <summary>
        /// While true, Validate returns at once, so clearing the edit fields to null does not trip
        /// the Required rule and mark them red.
        /// </summary>
        private bool dontValidate;

        /// <summary>
        /// Passed to UpdateSearchInfo on the next Refresh and then reset. Within this class it is
        /// only ever set to null.
        /// </summary>
        private string delayedSearchInfo;

        /// <summary>
        /// Validation messages per property name. A key exists only while that property has at
        /// least one message, which is what HasErrors relies on.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Rows shown in the grid. Refresh replaces its contents, while the add, delete and
        /// notification handling edit it in place.
        /// </summary>
        private readonly ObservableCollection<LocationCustomKindNewModel> locationCustomKindCollection = new ObservableCollection<LocationCustomKindNewModel>();

        /// <summary>
        /// Looks up the delete confirmation dialog texts by key for CommonDialogHelpers.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationCustomKindsViewModel" /> class
        /// </summary>
        /// <param name="eventAggregator">The event aggregator</param>
        /// <param name="lastSiteSelectedEvent">The last site selected.</param>
        [ImportingConstructor]
        public LocationCustomKindsViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(new[] { 20, 50, 100, 250, 500 })
        {
            // Created first because the validation, search and command handlers all write their
            // messages into it.
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Starts from the site already chosen elsewhere, then follows later SiteSelectedEvent
            // publications.
            this.site = lastSiteSelectedEvent.Payload;
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.SiteSelected);

            // The view binds to LocationCustomKinds, so the collection is attached before any load
            // can fill it.
            this.LocationCustomKinds.Source = this.locationCustomKindCollection;

            // isNavigatedTo is still false here, so a non-null site only sets needsSiteRefresh and
            // the first load waits for OnNavigatedTo.
            this.SiteSelected(this.site);

            // Delete is enabled only for a saved, unused item. Its CanExecute is re-raised from
            // the SelectedLocationCustomKind setter.
            this.DeleteLocationCustomKindCommand = new DelegateCommand<LocationCustomKindNewModel>(this.DeleteLocationCustomKind, this.CanDeleteLocationCustomKind);

            // Add
            this.AddLocationCustomKindCommand = new DelegateCommand(this.AddLocationCustomKind, this.CanAddLocationCustomKind);
            // Re-evaluates CanAddLocationCustomKind whenever Name or LocationKind raise
            // PropertyChanged, since both setters can add or remove the Name fault.
            this.AddLocationCustomKindCommand.ObservesProperty(() => this.Name);
            this.AddLocationCustomKindCommand.ObservesProperty(() => this.LocationKind);

            // Edit
            this.EditLocationCustomKindCommand = new DelegateCommand(() =>
                {
                    // Copies the selected item's values into the edit fields through the IsEditing
                    // setter.
                    this.IsEditing = true;
                },
                 () =>
                     {
                         // Edit mode needs a selected item to copy from.
                         return this.SelectedLocationCustomKind != null;
                     }).ObservesProperty(() => this.SelectedLocationCustomKind);

            // Update
            this.UpdateLocationCustomKindCommand = new DelegateCommand(this.UpdateLocationCustomKind, this.CanUpdateLocationCustomKind);
            // Same triggers as Add, because CanUpdateLocationCustomKind builds on
            // CanAddLocationCustomKind.
            this.UpdateLocationCustomKindCommand.ObservesProperty(() => this.Name);
            this.UpdateLocationCustomKindCommand.ObservesProperty(() => this.LocationKind);

            // Cancel edit
            this.CancelLocationCustomKindEditCommand = new DelegateCommand(() =>
                {
                    // Leaving edit mode clears Name and ExternalIdentifier without validation.
                    // LocationKind keeps its last value.
                    this.IsEditing = false;
                });

            // The added, updated, deleted, in-use and not-in-use topics all route to
            // RefreshLocationCustomKinds, which tells them apart by the parsed topic string.
            PublishSubscribeFacade.Instance.Subscribe(
                "LocationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                data =>
                    {
                        this.RefreshLocationCustomKinds(data);
                    });

            PublishSubscribeFacade.Instance.Subscribe(
                "LocationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                data =>
                    {
                        this.RefreshLocationCustomKinds(data);
                    });

            PublishSubscribeFacade.Instance.Subscribe(
                "LocationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                data =>
                    {
                        this.RefreshLocationCustomKinds(data);
                    });

            PublishSubscribeFacade.Instance.Subscribe(
                "LocationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                data =>
                    {
                        this.RefreshLocationCustomKinds(data);
                    });

            PublishSubscribeFacade.Instance.Subscribe(
                "LocationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                data =>
                    {
                        this.RefreshLocationCustomKinds(data);
                    });



            // Offers every LocationKindModel value except Stream whose integer value is also
            // defined in LocationKindDataContract. A model value with no matching contract value
            // is left out of the choice list.
            this.LocationTypes.AddRange(((LocationKindModel[])Enum.GetValues(typeof(LocationKindModel))).Where(x=>x!= LocationKindModel.Stream && Enum.IsDefined(typeof(Ascom.Unite.Services.DataContracts.LocationKindDataContract), (int)x)));
        }

        #endregion

        #region Public events

        /// <summary>
        /// Occurs when error list changes.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a handler component of service faults
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

        /// <summary>
        /// Gets a value indicating whether there are validation errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // A property counts as in error only while it has a key, because RemoveError drops
                // the whole entry rather than emptying its list.
                return this.errors.Keys.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets the name of the custom type.
        /// </summary>
        [MaxLength(40, ErrorMessageResourceType = typeof(LocalizationResource), ErrorMessageResourceName = "LocationCustomKinds_Name_Length_Error")]
        [Required(ErrorMessageResourceType = typeof(LocalizationResource), ErrorMessageResourceName = "LocationCustomKinds_Name_Length_Error")]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // SetProperty returns false for an unchanged value, so setting the same name again
                // skips validation.
                if (this.SetProperty(ref this.name, value))
                {
                    // Runs the MaxLength(40) and Required annotations for Name. A 41-character
                    // name fails MaxLength, and a null or empty one fails Required.
                    this.Validate(value);
                    // Runs after Validate. For a reserved name it clears whatever Validate
                    // recorded for Name and then decides on its own whether to flag it.
                    this.ValidateReservedNames();
                }
            }
        }

        /// <summary>
        /// Gets or sets the location kind
        /// </summary>
        public LocationKindModel LocationKind
        {
            get
            {
                return this.locationKind;
            }

            set
            {
                if (this.SetProperty(ref this.locationKind, value))
                {
                    // Changing the kind can make a reserved name acceptable or not. A name equal
                    // to a kind's name, ignoring case, is accepted only while that same kind is
                    // chosen.
                    this.ValidateReservedNames();
                }
            }
        }

        /// <summary>
        /// Gets the list of LocationKind that can be chosen from. Is static.
        /// </summary>
        public List<LocationKindModel> LocationTypes { get; private set; } = new List<LocationKindModel>();

        /// <summary>
        /// Gets or sets the external identifier.
        /// </summary>
        public string ExternalIdentifier
        {
            get
            {
                return this.externalIdentifier;
            }

            set
            {
                this.externalIdentifier = value;
                this.OnPropertyChanged(() => this.ExternalIdentifier);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is SETTING properties used to edit the selected custom type
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                // The copy or clear below runs on every set, even when the value did not change.
                this.SetProperty(ref this.isEditing, value);

                // Entering edit mode copies the selected item's Name, Kind and ExternalIdentifier
                // into the edit fields, and the Name setter validates the copied name.
                if (this.isEditing)
                {
                    // Setting up edit properties
                    this.Name = this.selectedCustomKind.Name;
                    this.LocationKind = this.selectedCustomKind.Kind;
                    this.ExternalIdentifier = this.selectedCustomKind.ExternalIdentifier;
                }
                else
                {
                    // Clean up edit properties

                    // First prevent current values being validated for empty across properties
                    this.dontValidate = true;

                    // With dontValidate set, the Required rule is skipped and
                    // ValidateReservedNames returns on null, so no new error is recorded for the
                    // cleared field.
                    this.Name = null;

                    this.ExternalIdentifier = null;

                    // Restored so that later typing is validated again.
                    this.dontValidate = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected custom type.
        /// </summary>
        public LocationCustomKindNewModel SelectedLocationCustomKind
        {
            get
            {
                return this.selectedCustomKind;
            }

            set
            {
                this.selectedCustomKind = value;

                // Any change of selection leaves edit mode and clears the edit fields, so values
                // typed for one item never carry over to another.
                this.IsEditing = false;

                this.OnPropertyChanged(() => this.SelectedLocationCustomKind);

                // Delete's CanExecute depends on the item passed as parameter, so it is queried
                // again whenever the selection changes.
                this.DeleteLocationCustomKindCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the add custom type feedback type
        /// </summary>
        public FeedbackType AddLocationCustomKindFeedbackType
        {
            get
            {
                return this.addLocationCustomKindFeedbackType;
            }

            set
            {
                this.addLocationCustomKindFeedbackType = value;
                this.OnPropertyChanged(() => this.AddLocationCustomKindFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets the add custom type feedback text
        /// </summary>
        public string AddLocationCustomKindFeedbackText
        {
            get
            {
                return this.addLocationCustomKindFeedbackText;
            }

            set
            {
                this.addLocationCustomKindFeedbackText = value;
                this.OnPropertyChanged(() => this.AddLocationCustomKindFeedbackText);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a refresh is needed or not.
        /// Refresh button will show if this is true.
        /// </summary>
        public bool NeedsRefresh
        {
            get
            {
                return this.needsRefresh;
            }

            set
            {
                this.needsRefresh = value;
                this.OnPropertyChanged(() => this.NeedsRefresh);
            }
        }

        /// <summary>
        /// The collection view for the loaded/searched locationcustomkinds
        /// </summary>
        public CollectionViewSource LocationCustomKinds
        {
            get;
        } = new CollectionViewSource();

        #endregion

        #region Public Command Implementations

        /// <summary>
        /// Adds a new custom location
        /// </summary>
        public DelegateCommand AddLocationCustomKindCommand { get; }

        /// <summary>
        /// Edits a custom location
        /// </summary>
        public DelegateCommand EditLocationCustomKindCommand { get; }

        /// <summary>
        /// Updates a custom location
        /// </summary>
        public DelegateCommand UpdateLocationCustomKindCommand { get; }

        /// <summary>
        /// Cancels a edit of a custom location
        /// </summary>
        public DelegateCommand CancelLocationCustomKindEditCommand { get; }

        /// <summary>
        /// Gets or sets the delete custom kind command.
        /// </summary>
        public DelegateCommand<LocationCustomKindNewModel> DeleteLocationCustomKindCommand { get; private set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Forwards a search text to the base class's SearchQueryCommand, which leads to Search and
        /// then Refresh.
        /// </summary>
        public void OnLocationCustomKindSearch(string searchArgument)
        {
            this.SearchQueryCommand.Execute(searchArgument);
        }

        /// <summary>
        /// A site was selected.
        /// </summary>
        /// <param name="obj">The select Site.</param>
        public void SiteSelected(SiteModel obj)
        {
            this.site = obj;

            // A null site leaves the list unchanged.
            if (this.site != null)
            {
                if (!this.isNavigatedTo)
                {
                    // OnNavigatedTo clears this flag and calls back into SiteSelected once the
                    // view is shown.
                    this.needsSiteRefresh = true;
                }
                else
                {
                    // Reloads through RefreshLocationCustomKinds, whose empty-topic branch
                    // restarts the search with cleared text.
                    this.RefreshLocationCustomKinds(new NotificationData());
                }
            }
        }

        /// <summary>
        /// Return list of errors.
        /// </summary>
        /// <param name="propertyName">Name of property to search errors from.</param>
        /// <returns>The list of errors.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // Returns an empty list for null or an unknown property, so binding code always
            // receives a sequence.
            if (propertyName == null || !this.errors.ContainsKey(propertyName))
            {
                return new List<string>();
            }

            // Returns the stored list itself, with errors ahead of warnings.
            return this.errors[propertyName];
        }

        /// <summary>
        /// Checks whether given property has any errors.
        /// </summary>
        /// <typeparam name="T">Value type of property.</typeparam>
        /// <param name="ex">Property to check.</param>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            // Only a member access such as () => this.Name yields a name. Any other lambda body
            // gives false.
            var body = ex.Body as MemberExpression;

            if (body != null)
            {
                var propertyName = body.Member.Name;
                // A key with an empty list still counts as no error here.
                return this.errors.ContainsKey(propertyName) && this.errors[propertyName].Count > 0;
            }

            return false;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            // Tells WPF bindings to call GetErrors again for this property.
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets called when the owner region is navigated to.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Set before the branch below so that SiteSelected takes its reload path instead of
            // putting the load off again.
            this.isNavigatedTo = true;

            // If a site selection happened while we weren't navigated to...
            if (this.needsSiteRefresh)
            {
                this.needsSiteRefresh = false;
                // isNavigatedTo is now true, so this call reloads the list for the stored site.
                this.SiteSelected(this.site);
            }
            else
            {
                // Without a pending site change, the list is still reloaded on every navigation to
                // the view.
                if (isNavigatedTo)
                {
                    this.RefreshLocationCustomKinds(new NotificationData());
                }
            }
        }

        /// <summary>
        /// Gets called when the owner region is being navigated to determines if this instance can handle the navigation request.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <returns><c>true</c> if this instance accepts the navigation request; otherwise, <c>false</c>.</returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // The one shared instance handles every navigation request.
            return true;
        }

        /// <summary>
        /// Gets called when navigating away from region.
        /// </summary>
        /// <param name="navigationContext">Navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.isNavigatedTo = false;
            // Messages shown on this screen are cleared when leaving it.
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnUsersNavigation(string obj)
        {
            // Clears all messages in the handler when the user navigates.
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }
        #endregion // Public methods

        #region Protected methods

        /// <summary>
        /// Searches the custom type collection according to the filter, date range, paging settings etc
        /// </summary>
        /// <param name="pattern">The search pattern/filter</param>
        /// <param name="searchState">The search state</param>
        /// <returns>The search results</returns>
        protected override Task<Tuple<IEnumerable<LocationCustomKindNewModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Any outstanding refresh prompt is settled by this search.
            this.NeedsRefresh = false;

            // Clears every fault held by ServiceFaultInfoHandler, Name validation faults included,
            // before the new page loads.
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            // The actual server call lives in SearchAsync, which never throws back to the base
            // class.
            return this.SearchAsync(pattern, searchState);
        }

        /// <summary>
        /// Refreshes the result the collectionview for the table
        /// </summary>
        /// <param name="items">The items</param>
        /// <param name="state">The state</param>
        protected override void Refresh(IEnumerable<LocationCustomKindNewModel> items, SearchStateModel state)
        {
            // delayedSearchInfo is null on all paths in this class, so this call clears any
            // SearchInfo message left by an earlier insert or external removal.
            this.UpdateSearchInfo(this.delayedSearchInfo);
            this.delayedSearchInfo = null;

            this.locationCustomKindCollection.Clear();

            // Stream entries are never shown. The rest are grouped by Kind, and because LINQ
            // orderby is stable, the server order holds within each kind.
            this.locationCustomKindCollection.AddRange(from ur in items where ur.Kind != LocationKindModel.Stream orderby ur.Kind select ur);
        }

        #endregion // Protected methods

        #region Private methods

        /// <summary>
        /// Validates a property according to its Data Annotations.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="propertyName">The property to validate.</param>
        private void Validate(object value,[CallerMemberName] string propertyName = null)
        {
            // Lets the edit fields be reset to null without producing Required errors.
            if (this.dontValidate)
            {
                return;
            }

            var result = new List<ValidationResult>();

            // The old fault and error for the property are dropped first, so a value that is now
            // valid leaves nothing behind.
            this.ServiceFaultInfoHandler.RemoveFault(propertyName);
            this.RemoveError(propertyName);

            // propertyName comes from CallerMemberName, so a call from the Name setter checks
            // Name's attributes against the new value.
            if (!Validator.TryValidateProperty(value, new ValidationContext(this) { MemberName = propertyName }, result))
            {
                // Each message becomes its own fault, which CanAddLocationCustomKind checks, while
                // the errors dictionary gets one string joined by new lines.
                result.ForEach(vr => this.ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, vr.ErrorMessage));
                this.AddError(propertyName, string.Join(Environment.NewLine, result.Select(vr => vr.ErrorMessage)), false);
            }
        }

        private void ValidateReservedNames([CallerMemberName] string propertyName = null)
        {
            // Nothing to check until a name is entered. The LocationKind setter also reaches here
            // with a null name.
            if (this.name == null)
            {
                return;
            }

            // Lower-case names of every LocationKindModel value, Stream included.
            var list = Enum.GetValues(typeof(LocationKindModel)).Cast<LocationKindModel>().Select(v => v.ToString().ToLower()).ToList();

            // The comparison ignores case by lower-casing both sides.
            if (list.Contains(this.name.ToLower()))
            {
                // Clears earlier Name faults and errors, including any from Validate, so the check
                // below alone sets the Name state for a reserved name.
                this.ServiceFaultInfoHandler.RemoveFault("Name");
                this.RemoveError("Name");

                // The name ofthe custom type must not be the same, allow it to be selectd in the enum combo. e.0g "City" allowed!
                if (this.name.ToLower() != this.locationKind.ToString().ToLower())
                {
                    // Flags the name only when it differs from the chosen kind's name. Typing a
                    // kind's own name while that kind is selected is accepted.
                    this.ServiceFaultInfoHandler.AddFault("Name", ServiceFaultKind.Error, LocalizationResource.LocationCustomKinds_ReservedNameWarning);
                    this.AddError("Name", LocalizationResource.LocationCustomKinds_ReservedNameWarning, false);
                }
            }
        }

        /// <summary>
        /// Searches the custom types from Server.
        /// </summary>
        /// <param name="pattern">Pattern used to filter the result. Triggers search query that gets results with paging.</param>
        /// <param name="searchState">The state of the search.</param>
        private async Task<Tuple<IEnumerable<LocationCustomKindNewModel>, SearchStateModel>> SearchAsync(string pattern, SearchStateModel searchState)
        {
            // Only the paging values from searchState go into the query, and pattern is not used
            // here.
            try
            {
                // Create query
                LocationCustomKindQuery query = new LocationCustomKindQuery
                {
                    Index = searchState.Index,
                    BatchCount = searchState.BatchCount
                };

                // Send query and wait for query results.
                LocationCustomKindQueryResult result = await CommandFacade.SendQuery<LocationCustomKindQueryResult>(query);

                // Create items from query results
                IEnumerable<LocationCustomKindNewModel> locationCustomKindModels = Mapper.Map<IEnumerable<LocationCustomKindNewModel>>(result.Items);

                // Index moves past the rows just received. With result.Index 40, BatchCount 20 and
                // 20 items it becomes 60. With 7 items on the last page it becomes 47.
                SearchStateModel state = new SearchStateModel
                {
                    BatchCount = result.BatchCount,
                    Index = result.Index + Math.Min(result.BatchCount, result.Items.Count()),
                    Count = result.Items.Count(),
                    TotalCount = result.TotalCount,
                };
                // The mapped items go to the base class, which hands them to Refresh.
                return new Tuple<IEnumerable<LocationCustomKindNewModel>, SearchStateModel>(locationCustomKindModels, state);
            }
            catch
            {
                // Any failure, mapping included, yields an empty page and an empty state that
                // keeps the page size, so the search pipeline carries on.
                return new Tuple<IEnumerable<LocationCustomKindNewModel>, SearchStateModel>(Enumerable.Empty<LocationCustomKindNewModel>(), SearchStateModel.Empty(searchState.BatchCount));
            }
        }

        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // A non-empty message is shown as an Info entry under the SearchInfo key.
                this.ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Info, message, true);
            }
            else
            {
                // A null or empty message removes the SearchInfo entry.
                this.ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        private void RefreshLocationCustomKinds(NotificationData data)
        {
            // An empty topic means a full reload: the search text is cleared and the search runs
            // again.
            if (string.IsNullOrEmpty(data.Topic))
            {
                this.SearchQueryCommand.Execute(this.SearchText = string.Empty);
            }
            else
            {
                // Parsed to reach the affected ids, which every branch below matches against
                // loaded rows.
                var notification = LocationCustomKindNotification.Parse(data);
                if (notification.Topic == "LocationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
                {
                    // In-use changes are applied whatever the originator, this session included,
                    // and only to rows currently loaded.
                    foreach (var m in this.locationCustomKindCollection.Where(item => notification.LocationCustomKindIds.Contains(item.Id)))
                    {
                        m.InUse = false;
                    }
                }
                else if (notification.Topic == "LocationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
                {
                    foreach (var m in this.locationCustomKindCollection.Where(item => notification.LocationCustomKindIds.Contains(item.Id)))
                    {
                        m.InUse = true;
                    }
                }
                else
                {
                    // The remaining topics are ignored when they come from this session, whose own
                    // add, update and delete handlers have already changed the list.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        if (notification.Topic == "LocationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
                        {
                            // Materialized with ToList so rows can be removed from the collection
                            // while iterating.
                            var hitList = this.locationCustomKindCollection.Where(item => notification.LocationCustomKindIds.Contains(item.Id)).ToList();
                            if (hitList.Any())
                            {
                                hitList.ForEach(ur => this.locationCustomKindCollection.Remove(ur));
                                this.ServiceFaultInfoHandler.AddFault("SearchInfo", ServiceFaultKind.Info, LocalizationResource.LocationCustomKinds_External_Removal);
                                // Count and Index drop by the rows actually removed. With Index 20
                                // and 2 of 3 deleted ids loaded, Index becomes 18.
                                this.SearchState.Count -= hitList.Count();
                                this.SearchState.Index -= hitList.Count();
                            }

                            // TotalCount drops by every id in the notification, loaded or not.
                            // With 3 ids and TotalCount 50 it becomes 47.
                            this.SearchState.TotalCount -= notification.LocationCustomKindIds.Count();

                            // SearchState was changed in place, so its change notice is raised by
                            // hand for the paging display.
                            this.OnPropertyChanged(nameof(this.SearchState));
                        }
                        else
                        {
                            // Added or updated elsewhere: the list is not reloaded, and only the
                            // refresh prompt is shown.
                            this.NeedsRefresh = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a eligble to be added.
        /// </summary>
        /// <returns>True if it can be added, false otherwise.</returns>
        private bool CanAddLocationCustomKind()
        {
            // Validation and reserved-name checks store Name problems as faults, so any Name fault
            // blocks the command, including duplicate or in-use faults from the server.
            return !string.IsNullOrEmpty(this.Name) && !this.ServiceFaultInfoHandler.GetFaults("Name").Any();
        }

        private bool CanUpdateLocationCustomKind()
        {
            // Update also needs a selected item, whose Id and Timestamp go into the command.
            return this.SelectedLocationCustomKind != null && this.CanAddLocationCustomKind();
        }

        /// <summary>
        /// Add a new custom type.
        /// </summary>
        private void AddLocationCustomKind()
        {
            // Removes the previous operation's feedback before the new one starts.
            this.ClearFeedback();

            // The name is trimmed before sending. LocationKind is cast to the service enum by its
            // numeric value.
            var command = new LocationCustomKindAddCommand()
            {
                Name = this.Name?.Trim(),
                Kind = (LocationKind)this.LocationKind,
                ExternalIdentifier = this.ExternalIdentifier
            };

            // IsBusy is cleared at the end of the continuation, on both success and failure.
            this.IsBusy = true;
            // The continuation runs on the UI synchronization context captured here, so feedback
            // and faults are set on that thread.
            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                // A faulted task means the call itself failed. result.IsFaulted means the service
                // answered with a fault.
                if (!task.IsFaulted)
                {
                    var result = task.Result;
                    if (result.IsFaulted)
                    {
                        this.HandleResultFaults("Add custom type", result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // A new row is inserted locally only when the first page is shown with
                            // no search text. Otherwise the list is reloaded from the server.
                            if (this.SearchState.First == 1 && string.IsNullOrEmpty(this.SearchText))
                            {
                                // The server's Id and timestamp are kept so that later update and
                                // delete commands can refer to the new row.
                                this.locationCustomKindCollection.Insert(0, new LocationCustomKindNewModel
                                {
                                    Id = result.Id,
                                    Timestamp = result.TimeStamp,
                                    Name = this.Name,
                                    Kind = this.LocationKind,
                                    ExternalIdentifier = this.ExternalIdentifier
                                });

                                this.UpdateSearchInfo(LocalizationResource.LocationCustomKinds_Inserted_New_Record_To_Top_Of_List);
                                // The counters grow by one each: Count 20, Index 20 and TotalCount
                                // 50 become 21, 21 and 51.
                                this.SearchState.TotalCount++;
                                this.SearchState.Count++;
                                this.SearchState.Index++;
                                this.OnPropertyChanged(nameof(this.SearchState));

                                //Don't validate since we want to remove error underlines of all properties when resetting view
                                this.dontValidate = true;

                                // Fields are cleared without validation so the form returns to
                                // empty without Required errors. LocationKind keeps its value for
                                // the next entry.
                                this.Name = null;
                                this.ExternalIdentifier = null;

                                this.dontValidate = false;
                            }
                            else
                            {
                                // Clearing SearchText and passing that same value restarts the
                                // search from the first page without a filter.
                                this.SearchQueryCommand.Execute(this.SearchText = string.Empty);
                            }
                        });
                    }
                }
                else
                {
                    // Turns the exception into the feedback text and icon shown beside the add
                    // area.
                    this.HandleTaskException("Add custom type", task.Exception);
                }

                // Runs whatever the outcome, after the UI work has been queued.
                this.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Update a  custom type.
        /// </summary>
        private void UpdateLocationCustomKind()
        {
            // Removes the previous operation's feedback before the new one starts.
            this.ClearFeedback();

            // Id and Timestamp identify the stored version being changed.
            var command = new LocationCustomKindUpdateCommand()
            {
                Id = this.SelectedLocationCustomKind.Id,
                Timestamp = this.SelectedLocationCustomKind.Timestamp,
                Name = this.Name?.Trim(),
                Kind = (LocationKind)this.LocationKind,
                ExternalIdentifier = this.ExternalIdentifier
            };

            this.IsBusy = true;
            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    var result = task.Result;
                    if (result.IsFaulted)
                    {
                        this.HandleResultFaults("Update custom type", result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The selection may have changed while the command was running. Only a
                            // still-selected item with the same id is patched in place, otherwise
                            // the list is reloaded.
                            if (this.SelectedLocationCustomKind != null && this.SelectedLocationCustomKind.Id == task.Result.Id)
                            {
                                this.SelectedLocationCustomKind.Name = this.Name;
                                this.SelectedLocationCustomKind.Kind = this.LocationKind;
                                this.SelectedLocationCustomKind.Timestamp = task.Result.TimeStamp;
                                this.SelectedLocationCustomKind.ExternalIdentifier = this.ExternalIdentifier;
                            }
                            else
                            {
                                this.SearchQueryCommand.Execute(this.SearchText = string.Empty);
                            }

                            // Leaves edit mode, which clears Name and ExternalIdentifier.
                            this.IsEditing = false;
                        });
                    }
                }
                else
                {
                    this.HandleTaskException("Update custom type", task.Exception);
                }

                this.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void HandleTaskException(string operation, Exception exception)
        {
            // Lets the facade recognize exception types it has a message for.
            FacadeExceptionInformation information = CommandFacade.Instance.CheckForKnownExceptions(exception);
            if (!information.IsKnown)
            {
                // Unknown exceptions get a generic message that names the operation, for example
                // "Update custom type".
                this.AddLocationCustomKindFeedbackText = string.Format(Ascom.Unite.Presentation.Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe("Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                this.AddLocationCustomKindFeedbackText = CommandFacade.Instance.GetFacadeExceptionStatement(information);
            }

            // Both branches show their text with the exclamation feedback style.
            this.AddLocationCustomKindFeedbackType = FeedbackType.Exclamation;
        }

        private void HandleResultFaults(string operation, Services.DataContracts.ServiceFaults.ServiceFault serviceFault)
        {
            // Only uniqueness and in-use faults get field-level handling. Every other fault goes
            // to the facade.
            var propertyNotUnique = serviceFault as PropertyNotUniqueServiceFault;
            if (propertyNotUnique != null)
            {
                // A uniqueness fault on Name becomes an error on the Name field, which also blocks
                // Add and Update through CanAddLocationCustomKind. A uniqueness fault on any other
                // property falls through to the facade.
                if (propertyNotUnique.PropertyName == nameof(this.Name))
                {
                    this.ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(this.Name), ServiceFaultKind.Error, LocalizationResource.LocationCustomKinds_Name_Duplicate, false);
                    return;
                }
            }
            else if (serviceFault is ObjectInUseServiceFault)
            {
                // An in-use answer, from a delete attempt, is shown on the Name field as well.
                this.ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(this.Name), ServiceFaultKind.Error, LocalizationResource.LocationCustomKinds_Name_IsInUse_Was_Not_Deleted, false);
                return;
            }

            // Reached for all other fault types, and for uniqueness faults on properties other
            // than Name.
            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(serviceFault, operation);
        }

        /// <summary>
        /// Checks if custom type can be deleted
        /// </summary>
        /// <param name="model">Item ro be deleted</param>
        /// <returns>True if can, false otherwise</returns>
        private bool CanDeleteLocationCustomKind(LocationCustomKindNewModel model)
        {
            // An Id above zero marks an item already stored on the server. Items flagged in use by
            // notifications cannot be deleted.
            return model != null && model.Id > 0 && !model.InUse;
        }

        /// <summary>
        /// Deletes a custom type
        /// </summary>
        /// <param name="model">The custom type to be deleted</param>
        private void DeleteLocationCustomKind(LocationCustomKindNewModel model)
        {
            // Starts the delete with no messages left over from earlier actions.
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            // The dialog texts are looked up by key through resourceManager.
            CommonDialogHelpers.ShowConfirmationDialog(
                this.resourceManager, 
                "LocationCustomKinds_DeleteLocationCustomKind_Title", 
                "LocationCustomKinds_DeleteLocationCustomKind_Statement", 
                "LocationCustomKinds_DeleteLocationCustomKind_Question", 
                result =>
            {
                // Only a true result sends the delete command. Any other answer does nothing.
                if (result == true)
                {
                    var command = new LocationCustomKindDeleteCommand(model.Id);

                    CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            if (!task.Result.IsFaulted)
                            {
                                // The counters shrink by one each, mirroring the add path: Count
                                // 20, Index 20 and TotalCount 50 become 19, 19 and 49.
                                this.locationCustomKindCollection.Remove(model);
                                this.SearchState.Count--;
                                this.SearchState.TotalCount--;
                                this.SearchState.Index--;

                                this.OnPropertyChanged(nameof(this.SearchState));
                            }
                            else
                            {
                                // Failed deletes, such as an in-use answer, are routed through the
                                // same field-level handling as add and update.
                                this.HandleResultFaults("Delete custom type", task.Result.ServiceFault);
                            }
                        }
                        else
                        {
                            // Shown in the same feedback area the add and update paths use.
                            this.HandleTaskException("Delete custom type", task.Exception);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            );
        }

        private void RemoveError(string propertyName)
        {
            // ErrorsChanged is raised only when an entry really existed.
            if (this.errors.ContainsKey(propertyName))
            {
                this.errors.Remove(propertyName);
                this.RaiseErrorsChanged(propertyName);
            }
        }

        private void AddError(string propertyName, string error, bool isWarning)
        {
            // The list is created on first use, so a key always has at least one message once this
            // method returns.
            if (!this.errors.ContainsKey(propertyName))
            {
                this.errors[propertyName] = new List<string>();
            }

            // The same message is never stored twice for one property.
            if (!this.errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    // Warnings are appended without raising ErrorsChanged. Every call in this
                    // class passes false.
                    this.errors[propertyName].Add(error);
                }
                else
                {
                    // Errors go to the front of the list and notify the bindings.
                    this.errors[propertyName].Insert(0, error);
                    this.RaiseErrorsChanged(propertyName);
                }
            }
        }

        /// <summary>
        /// Clears feedback
        /// </summary>
        private void ClearFeedback()
        {
            // The reset is queued from inside an already queued callback, so it runs after work
            // that was still pending on the dispatcher when the first callback ran.
            Dispatcher.BeginInvoke(() => Dispatcher.BeginInvoke(() =>
            {
                this.AddLocationCustomKindFeedbackType = FeedbackType.None;
                this.AddLocationCustomKindFeedbackText = string.Empty;
            }));
        }

        #endregion
    }
}
