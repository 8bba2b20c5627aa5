/*
 * Keeps a paged, searchable list of SIM card records, each with an identifier and a phone number,
 * and lets the user add and delete records. Search sends a pattern query with the current paging
 * state, maps the results and returns the next state; Refresh then replaces the contents of the
 * observable collection behind SimCardInformations. Identifier and PhoneNumber are checked with
 * data annotations. Failures go both to the errors dictionary, which serves INotifyDataErrorInfo,
 * and to ServiceFaultInfoHandler, whose faults gate CanAddSimCardInformation. A successful add or
 * delete is applied to the local collection and SearchState counts without a new query. Site
 * changes and publish/subscribe notices either reset the search, remove a deleted row or set
 * NeedsRefresh. A site change made while the view is not navigated to waits until OnNavigatedTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using AutoMapper;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.SimCardInformations
{
    /// <summary>
    /// The view model for the simcardinformation view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SimCardsViewModel
        : SearchViewModel<SimCardInformationNewModel, InvalidPagingServiceFault>, INotifyDataErrorInfo,
            INotifyServiceFaultInfo, INavigationAware
    {
        #region Fields

        /// <summary>
        /// The confirmation dialog in DeleteSimCardInformation gets this manager with resource key
        /// names from nameof, so its texts resolve from the same LocalizationResource base name in
        /// this assembly.
        /// </summary>
        private readonly System.Resources.ResourceManager resourceManager =
            new System.Resources.ResourceManager(
                "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
                System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Maps a property name to its validation messages. Validate and AddError create a key only
        /// with at least one message, so HasErrors is true while any key exists.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
        /// <summary>
        /// Backing store shown through the CollectionViewSource. Refresh, the add and delete
        /// continuations and delete notices all change it directly.
        /// </summary>
        private readonly ObservableCollection<SimCardInformationNewModel> simCardInformationCollection =
            new ObservableCollection<SimCardInformationNewModel>();

        private string simCardInformationIdToAdd;
        private string phoneNumber;
        private SimCardInformationNewModel selectedSimCardInformation;
        private SiteModel site;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom. SiteSelected uses it to choose between
        /// refreshing now and deferring the refresh.
        /// </summary>
        private bool isNavigatedTo;
        /// <summary>
        /// Set when a site arrives while the view is inactive. OnNavigatedTo reads it once and then
        /// clears it.
        /// </summary>
        private bool needsSiteRefresh;
        private bool needsRefresh;
        private FeedbackType addNumberFeedbackType;
        private string addNumberFeedbackText;
        /// <summary>
        /// Lets the add continuation clear both input fields without Validate adding Required
        /// errors for the now empty values.
        /// </summary>
        private bool dontValidate;
        /// <summary>
        /// Message that the next Refresh shows as the "SearchInfo" fault. The add path uses it when
        /// it restarts the search instead of inserting locally.
        /// </summary>
        private string delayedSearchInfo;

        #endregion

        #region Events

        /// <summary>
        /// Event to notify that the given property has errors.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the simcardinformation collection.
        /// </summary>
        public CollectionViewSource SimCardInformations { get; } = new CollectionViewSource();

        /// <summary>
        /// Gets the service fault info handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

        /// <summary>
        /// Gets the add SimCardInformation command.
        /// </summary>
        public DelegateCommand AddSimCardInformationCommand { get; }

        /// <summary>
        /// Gets the delete SimCardInformation command.
        /// </summary>
        public DelegateCommand<SimCardInformationNewModel> DeleteSimCardInformationCommand { get; private set; }

        /// <summary>
        /// Gets or sets the Identifier of the SimCardInformation
        /// </summary>
        [RegularExpression(@"^\d{4,20}$", ErrorMessageResourceType = typeof(LocalizationResource),
            ErrorMessageResourceName = nameof(LocalizationResource.SimCardInformations_Identifier_Format_Error))]
        [Required(ErrorMessageResourceType = typeof(LocalizationResource),
            ErrorMessageResourceName = nameof(LocalizationResource.SimCardInformations_Identifier_Required))]
        public string Identifier
        {
            get => simCardInformationIdToAdd;
            set
            {
                // SetProperty returns false for an unchanged value, so validation and the command
                // update run only on a real change.
                if (SetProperty(ref simCardInformationIdToAdd, value))
                {
                    // Called from this setter, Validate receives "Identifier" through
                    // CallerMemberName. Example: "12a" fails the 4–20 digit pattern, while ""
                    // fails only Required, because RegularExpressionAttribute accepts empty
                    // strings.
                    Validate(value);
                    // Validate runs first so that CanAddSimCardInformation sees the updated faults
                    // when the command is queried again.
                    AddSimCardInformationCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Clears the property's old fault and error entry, then runs every validation attribute on
        /// it. Each failure becomes its own ClientError fault, while the errors dictionary gets one
        /// entry made of all messages joined by newlines.
        /// </summary>
        private void Validate(object value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (dontValidate)
            {
                // Returning before the removal steps leaves existing faults and errors untouched
                // while validation is suppressed.
                return;
            }

            List<ValidationResult> errorResults = new List<ValidationResult>();
            // The old messages are removed before validation, so a value that has become valid
            // ends with no fault and no error.
            ServiceFaultInfoHandler.RemoveFault(propertyName);
            RemoveError(propertyName);

            // propertyName must name a public property of this class for ValidationContext to find
            // its attributes.
            if (!Validator.TryValidateProperty(value, new ValidationContext(this) {MemberName = propertyName},
                errorResults))
            {
                errorResults.ForEach(vr =>
                {
                    ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.ClientError, vr.ErrorMessage);
                });

                // false marks the message as an error, so AddError puts it first and raises
                // ErrorsChanged.
                AddError(propertyName,
                    string.Join(Environment.NewLine, errorResults.Select(vr => vr.ErrorMessage)),
                    false);
            }
        }

        /// <summary>
        /// Gets or sets the phone number of the SimCardInformation
        /// </summary>
        [RegularExpression(@"^([+])?\d{4,15}$", ErrorMessageResourceType = typeof(LocalizationResource),
            ErrorMessageResourceName = nameof(LocalizationResource.SimCardInformations_PhoneNumber_Format_Error))]
        [Required(ErrorMessageResourceType = typeof(LocalizationResource),
            ErrorMessageResourceName = nameof(LocalizationResource.SimCardInformations_PhoneNumber_Required))]
        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                if (SetProperty(ref phoneNumber, value))
                {
                    // The pattern allows one optional leading '+' and then 4–15 digits. For
                    // example, "+41123" passes and "12 34" fails.
                    Validate(value);
                    AddSimCardInformationCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected SimCardInformation.
        /// </summary>
        public SimCardInformationNewModel SelectedSimCardInformation
        {
            get => selectedSimCardInformation;
            set
            {
                // No equality check here: every set notifies and re-evaluates the delete command.
                selectedSimCardInformation = value;
                OnPropertyChanged(() => SelectedSimCardInformation);

                DeleteSimCardInformationCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are errors.
        /// </summary>
        public bool HasErrors => errors.Keys.Count > 0;

        /// <summary>
        /// Gets or sets the type of the add number feedback.
        /// </summary>
        public FeedbackType AddNumberFeedbackType
        {
            get => addNumberFeedbackType;
            set
            {
                addNumberFeedbackType = value;
                OnPropertyChanged(() => AddNumberFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets the add number feedback text.
        /// </summary>
        public string AddNumberFeedbackText
        {
            get => addNumberFeedbackText;
            set
            {
                addNumberFeedbackText = value;
                OnPropertyChanged(() => AddNumberFeedbackText);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating weather cellular number are or not modified.
        /// </summary>
        public bool NeedsRefresh
        {
            get => needsRefresh;
            set
            {
                needsRefresh = value;
                OnPropertyChanged(() => NeedsRefresh);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimCardsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="lastSiteSelectedEvent">Holds the last selected site.</param>
        [ImportingConstructor]
        public SimCardsViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(new[] {10, 20, 50, 100})
        {
            // The base constructor receives the page sizes 10, 20, 50 and 100. The fault handler
            // must exist before SiteSelected or any validation runs.
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            site = lastSiteSelectedEvent.Payload;

            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);

            eventAggregator.GetEvent<SimCardsSearchEvent>().Subscribe(OnSimCardInformationSearch);
            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(OnSystemSetupNavigation);
            // The view source wraps the same collection instance that every later update mutates.
            SimCardInformations.Source = simCardInformationCollection;

            // isNavigatedTo is still false here, so a non-null payload only sets needsSiteRefresh
            // and the first load waits for OnNavigatedTo. This path uses neither command, which is
            // why it can run before the commands are created.
            SiteSelected(site);

            DeleteSimCardInformationCommand = new DelegateCommand<SimCardInformationNewModel>(DeleteSimCardInformation, CanDeleteSimCardInformation);
            // ObservesProperty raises CanExecuteChanged again on each change notification for
            // Identifier or PhoneNumber.
            AddSimCardInformationCommand =
                new DelegateCommand(AddSimCardInformation, CanAddSimCardInformation)
                    .ObservesProperty(() => Identifier)
                    .ObservesProperty(() => PhoneNumber);

            // All three topics share RefreshSimCardInformations, which tells them apart by the
            // topic of the parsed notification.
            PublishSubscribeFacade.Instance.Subscribe("SimCardInformationAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                (data) => { RefreshSimCardInformations(data); }, false);
            PublishSubscribeFacade.Instance.Subscribe("SimCardInformationUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                (data) => { RefreshSimCardInformations(data); }, false);
            PublishSubscribeFacade.Instance.Subscribe("SimCardInformationDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                (data) => { RefreshSimCardInformations(data); }, false);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Called when search text changed.
        /// </summary>
        /// <param name="searchArgument">New search text.</param>
        public void OnSimCardInformationSearch(string searchArgument)
        {
            // Forwards the text to the base search command. Search then runs with this text as the
            // pattern.
            SearchQueryCommand.Execute(searchArgument);
        }

        /// <summary>
        /// Invoked when the selected site changed.
        /// </summary>
        public void SiteSelected(SiteModel obj)
        {
            // The site is stored even when null, but a null site starts no refresh.
            site = obj;

            if (site != null)
            {
                if (!isNavigatedTo)
                {
                    this.needsSiteRefresh = true;
                }
                else
                {
                    // The new NotificationData is used for its empty Topic, so
                    // RefreshSimCardInformations clears SearchText and restarts the search.
                    RefreshSimCardInformations(new NotificationData());
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the errors by property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// Collection of errors.
        /// </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // A null or unknown name returns a new empty list, never null.
            if (propertyName != null && this.errors.ContainsKey(propertyName))
                return this.errors[propertyName];
            return new List<string>();
        }

        /// <summary>
        /// Determines whether the property has any errors.
        /// </summary>
        /// <typeparam name="T">Class.</typeparam>
        /// <param name="ex">The expression to get the property name.</param>
        /// <returns><c>true</c> if the property has errors; otherwise <c>false</c>.</returns>
        public bool HasError<T>(System.Linq.Expressions.Expression<Func<T>> ex)
        {
            // Only a direct member access such as () => Identifier gives a name. Any other
            // expression shape returns false.
            if (ex.Body is System.Linq.Expressions.MemberExpression expression)
            {
                // property is here, read name
                string name = expression.Member.Name;
                return this.errors.ContainsKey(name) && this.errors[name].Count > 0;
            }

            return false;
        }

        /// <summary>
        /// Raises the ErrorsChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void RaiseErrorsChanged(string propertyName)
        {
            // With no subscribers this does nothing.
            if (this.ErrorsChanged != null)
            {
                this.ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;

            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                // Replays the deferred site change. isNavigatedTo is now true, so SiteSelected
                // refreshes at once.
                SiteSelected(this.site);
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // The shared instance is always reused as the navigation target.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            isNavigatedTo = false;
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnSystemSetupNavigation(string obj)
        {
            // Any system setup navigation clears all faults, whatever page is the target.
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        #endregion

        protected override Task<Tuple<IEnumerable<SimCardInformationNewModel>, SearchStateModel>>
            Search(string pattern, SearchStateModel searchState)
        {
            // A new query replaces any pending change notice, so the flag is reset. Clearing all
            // faults also drops "SearchInfo", which Refresh sets again from delayedSearchInfo.
            NeedsRefresh = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
            return SearchAsync(pattern, searchState);
        }

        private async Task<Tuple<IEnumerable<SimCardInformationNewModel>, SearchStateModel>> SearchAsync(
            string pattern, SearchStateModel searchState)
        {
            try
            {
                // One pattern per query. Index and BatchCount come from the caller's state, so the
                // server returns that slice.
                SimCardInformationQuery simCardInformationAllQuery =
                    SimCardInformationQuery.QueryByPatterns(new[] { pattern });
                simCardInformationAllQuery.Index = searchState.Index;
                simCardInformationAllQuery.BatchCount = searchState.BatchCount;

                SimCardInformationQueryResult result =
                    await CommandFacade.SendQuery<SimCardInformationQueryResult>(simCardInformationAllQuery);

                IEnumerable<SimCardInformationNewModel> simCardInformationCollection =
                    Mapper.Map<IEnumerable<SimCardInformationNewModel>>(result.Items);

                // The next Index moves forward by the number of items returned, capped at
                // BatchCount. Example: Index 40, BatchCount 20 and 7 items give Index 47, Count 7.
                SearchStateModel newSearchState = new SearchStateModel()
                {
                    BatchCount = result.BatchCount,
                    Index = result.Index + (Math.Min(result.BatchCount, result.Items.Count())),
                    Count = result.Items.Count(),
                    TotalCount = result.TotalCount
                };

                return new Tuple<IEnumerable<SimCardInformationNewModel>, SearchStateModel>(simCardInformationCollection, newSearchState);
            }
            catch (Exception)
            {
                // Any exception produces an empty page and an empty state that keeps the batch
                // size. No fault is shown.
                return new Tuple<IEnumerable<SimCardInformationNewModel>, SearchStateModel>(Enumerable.Empty<SimCardInformationNewModel>(),
                    SearchStateModel.Empty(searchState.BatchCount));
            }
        }

        protected override void Refresh(IEnumerable<SimCardInformationNewModel> items, SearchStateModel state)
        {
            // Shows the pending message, or removes "SearchInfo" when there is none, and then
            // clears it so it appears only once.
            UpdateSearchInfo(delayedSearchInfo);
            delayedSearchInfo = null;

            // Clear followed by AddRange replaces the shown rows instead of appending to them.
            simCardInformationCollection.Clear();
            simCardInformationCollection.AddRange(items);
        }

        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // A null or empty message takes the else branch and removes the "SearchInfo"
                // fault.
                ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Information,
                    message, true);
            }
            else
            {
                ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        private void RefreshSimCardInformations(NotificationData data)
        {
            if (string.IsNullOrEmpty(data.Topic))
            {
                // The assignment clears the bound text and passes the same empty string as the
                // pattern, which restarts the unfiltered search.
                SearchQueryCommand.Execute(this.SearchText = string.Empty);
                return;
            }

            // Notices from this session's originator are ignored, because the local add and delete
            // paths have already changed the collection.
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                SimCardInformationNotification notification = SimCardInformationNotification.Parse(data);
                // The topic is compared literally with the one subscribed for deletions.
                if (notification.Topic == "SimCardInformationDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
                {
                    // Rows are matched by Id. A shown row is removed, and Count and Index drop by
                    // one because the page has shrunk.
                    SimCardInformationNewModel removeSimCardInformation = simCardInformationCollection.FirstOrDefault(item => item.Id == notification.SimCardInformationId);
                    if (removeSimCardInformation != null)
                    {
                        simCardInformationCollection.Remove(removeSimCardInformation);
                        ServiceFaultInfoHandler.AddFault("SearchInfo", ServiceFaultKind.Information,
                            LocalizationResource.SimCardInformations_External_Removal);
                        SearchState.Count--;
                        SearchState.Index--;
                    }
                    else
                    {
                        if (simCardInformationCollection.Any())
                        {
                            // Only the first shown row is compared. Example: with first Id 50, a
                            // deleted Id 80 lowers Index by one and a deleted Id 30 leaves it as
                            // it is.
                            if (notification.SimCardInformationId > simCardInformationCollection.FirstOrDefault()?.Id)
                            {
                                SearchState.Index--;
                            }
                        }
                    }

                    // TotalCount drops for every delete notice from another originator, whether or
                    // not the row was shown.
                    SearchState.TotalCount--;
                    OnPropertyChanged(nameof(SearchState));
                }
                else
                {
                    // Adds and updates from others only set the flag. The list itself is not
                    // changed.
                    NeedsRefresh = true;
                }
            }
        }

        #region Command Handling
        
        /// <summary>
        /// Both fields must be non-empty and free of faults. A server duplicate fault also disables
        /// adding until the field changes and Validate removes that fault.
        /// </summary>
        private bool CanAddSimCardInformation()
        {
            return !string.IsNullOrEmpty(Identifier) &&
                   !string.IsNullOrEmpty(PhoneNumber) &&
                   !ServiceFaultInfoHandler.GetFaults(nameof(Identifier)).Any() &&
                   !ServiceFaultInfoHandler.GetFaults(nameof(PhoneNumber)).Any();
        }

        private void AddSimCardInformation()
        {
            // Reset of earlier feedback is queued on the dispatcher, not applied right away.
            ClearFeedback();
            var command = new Services.Commands.Commands.SimCardInformationAddCommand()
            {
                Identifier = Identifier.Trim(),
                PhoneNumber = PhoneNumber.Trim()
            };

            // IsBusy returns to false at the end of the continuation, on every path.
            IsBusy = true;
            // The continuation runs on the synchronization context captured here, so it can touch
            // bound properties.
            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                // task.IsFaulted means the send itself threw. result.IsFaulted means the service
                // returned a fault.
                if (!task.IsFaulted)
                {
                    Services.Commands.CommandResult result = task.Result;
                    if (result.IsFaulted)
                    {
                        // A uniqueness fault on Identifier or PhoneNumber becomes a ClientError on
                        // that field. One on any other property adds nothing.
                        if (result.ServiceFault is PropertyNotUniqueServiceFault duplicateFault)
                        {
                            if (duplicateFault.PropertyName == nameof(Identifier))
                            {
                                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Identifier),
                                    ServiceFaultKind.ClientError,
                                    LocalizationResource.SimCardInformations_Identifier_Duplicate, false);
                            }                       
                            else if (duplicateFault.PropertyName == nameof(PhoneNumber))
                            {   
                                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(PhoneNumber),
                                    ServiceFaultKind.ClientError,
                                    LocalizationResource.SimCardInformations_PhoneNumber_Duplicate, false);
                            }
                        }
                        else
                        {
                            // All other service faults are handed to the facade under the
                            // operation name.
                            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(result.ServiceFault, "Add Cellular Number");
                        }
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The new row is inserted locally only on the first page with no
                            // filter. Example: on page two, or with search text, the search
                            // restarts instead.
                            if (SearchState.First == 1 && string.IsNullOrEmpty(SearchText))
                            {
                                simCardInformationCollection.Insert(0,
                                    new SimCardInformationNewModel() {Id = result.Id, Timestamp = result.TimeStamp, Identifier = Identifier, PhoneNumber = PhoneNumber});
                                UpdateSearchInfo(LocalizationResource
                                    .SimCardInformations_Inserted_New_Record_To_Top_Of_List);
								// Keeps the paging figures in step with the inserted row without a
								// query.
								SearchState.TotalCount++;
                                SearchState.Count++;
                                SearchState.Index++;
                                OnPropertyChanged(nameof(SearchState));

                                // Identifier = PhoneNumber = null sets PhoneNumber first, then
                                // Identifier. Both sets skip validation while the flag is true.
                                dontValidate = true;
                                Identifier = PhoneNumber = null;
                                dontValidate = false;
                            }
                            else
                            {
                                // delayedSearchInfo is assigned after Execute, so the message is
                                // in place when Refresh runs after the asynchronous search ends.
                                SearchQueryCommand.Execute(this.SearchText = string.Empty);
                                delayedSearchInfo = LocalizationResource
                                    .SimCardInformations_Retrieved_The_First_Page_Ordered_By_Descending_Creation_Order;
                            }
                        });
                    }
                }
                else
                {
                    HandleTaskFaults("Add Cellular Number", task.Exception);
                }

                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Unknown exceptions get a generic message that includes the operation name. Known ones
        /// use the facade's own statement. Either way the feedback type becomes Error.
        /// </summary>
        private void HandleTaskFaults(string operation, Exception exception)
        {
            FacadeExceptionInformation exceptionInformation = CommandFacade.Instance.CheckForKnownExceptions(exception);
            if (!exceptionInformation.IsKnown)
            {
                AddNumberFeedbackText = string.Format(
                    Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe(
                        "Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                AddNumberFeedbackText = CommandFacade.Instance.GetFacadeExceptionStatement(exceptionInformation);
            }

            AddNumberFeedbackType = FeedbackType.Error;
        }

        private bool CanDeleteSimCardInformation(SimCardInformationNewModel model)
        {
            // A null model or an Id of zero or less disables delete.
            return model != null && model.Id > 0;
        }

        private void DeleteSimCardInformation(SimCardInformationNewModel model)
        {
            // Only an explicit true result sends the delete. A null or false result does nothing.
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager,
                nameof(LocalizationResource.SimCardInformations_DeleteSimCardInformation_Title),
                nameof(LocalizationResource.SimCardInformations_DeleteSimCardInformation_Statement),
                nameof(LocalizationResource.SimCardInformations_DeleteSimCardInformation_Question),
                result =>
                {
                    if (result.HasValue && result.Value)
                    {
                        Services.Commands.Commands.SimCardInformationDeleteCommand command = new Services.Commands.Commands.SimCardInformationDeleteCommand(model.Id);
                        CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
                            {
                                if (!task.IsFaulted)
                                {
                                    if (!task.Result.IsFaulted)
                                    {
                                        // The local row and the counts change right away. The
                                        // matching notice from this originator is then ignored by
                                        // RefreshSimCardInformations.
                                        this.simCardInformationCollection.Remove(model);
                                        SearchState.Count--;
                                        SearchState.TotalCount--;
                                        SearchState.Index--;
                                        OnPropertyChanged(nameof(SearchState));
                                    }
                                    else
                                    {
                                        CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, "Delete Cellular Number");
                                    }
                                }
                                else
                                {
                                    HandleTaskFaults("Delete Cellular Number", task.Exception);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }, ConfirmationViewModel.DefaultButton.Ok);
        }

        #endregion

        #region Helper Methods
        
        private bool IsDuplicateSimCardInformation(string identifier)
        {
            // Uses exact string equality against the loaded rows only.
            return simCardInformationCollection.Any(x => x.Identifier == identifier);
        }

        /// <summary>
        /// Removes the errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RemoveError(string propertyName)
        {
            // Nothing is raised when the property has no entry.
            if (!this.errors.ContainsKey(propertyName)) return;
            this.errors.Remove(propertyName);

            this.RaiseErrorsChanged(propertyName);
        }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="error">The error.</param>
        /// <param name="isWarning">if set to <c>true</c> [is warning].</param>
        private void AddError(string propertyName, string error, bool isWarning)
        {
            // Duplicate messages are skipped. Warnings are appended without an event, while errors
            // go first and raise ErrorsChanged.
            if (!this.errors.ContainsKey(propertyName))
                this.errors[propertyName] = new List<string>();

            if (!this.errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    this.errors[propertyName].Add(error);
                }
                else
                {
                    this.errors[propertyName].Insert(0, error);
                    this.RaiseErrorsChanged(propertyName);
                }
            }
        }
        
        private void ClearFeedback()
        {
            // Nesting two BeginInvoke calls queues the reset behind work already queued on the
            // dispatcher and behind anything that work queues in turn.
            Dispatcher.BeginInvoke(() =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    AddNumberFeedbackType = FeedbackType.None;
                    AddNumberFeedbackText = string.Empty;
                });
            });
        }

        #endregion
    }
}
