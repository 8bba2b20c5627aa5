/*
 * Backs a paged, searchable list of organization custom kinds for the selected site, with add,
 * rename and delete sent through a command facade. The search base class calls Search, which
 * fetches one batch and returns the items with a paging state; Refresh then refills the observable
 * collection that OrganizationCustomKinds exposes to the view, dropping entries named department
 * or departments. Site selection and navigation decide when a query runs: a site chosen while the
 * view is not navigated to only sets a flag, which OnNavigatedTo consumes. Publish-subscribe
 * notifications either toggle InUse flags, trim deleted rows from the loaded page, or set
 * NeedsRefresh. Name validation feeds both the errors dictionary used for INotifyDataErrorInfo and
 * the fault handler that the command guards read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Resources;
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

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// MEF shares one instance of this class, so the collection, flags and paging state persist
    /// from one navigation to the next.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OrganizationCustomKindsViewModel : SearchViewModel<OrganizationCustomKindNewModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        #region Fields

        private string name;
        private bool isEditing;
        private OrganizationCustomKindNewModel selectedCustomKind;
        private SiteModel site;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom; while false, SiteSelected defers its
        /// query instead of running it.
        /// </summary>
        private bool isNavigatedTo;
        /// <summary>
        /// Set when a site arrives while the view is not shown; OnNavigatedTo clears it once and
        /// replays SiteSelected.
        /// </summary>
        private bool needsSiteRefresh;
        /// <summary>
        /// Raised when another originator adds or updates a kind; every Search resets it.
        /// </summary>
        private bool needsRefresh;
        private FeedbackType addOrganizationCustomKindFeedbackType;
        private string addOrganizationCustomKindFeedbackText;
        /// <summary>
        /// Maps a property name to its validation messages; RemoveError drops the whole key, so a
        /// key exists only while AddError has stored a message under it.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
        private readonly ObservableCollection<OrganizationCustomKindNewModel> organizationCustomKindCollection = new ObservableCollection<OrganizationCustomKindNewModel>();
        /// <summary>
        /// Suppresses Validate while Name is cleared in code, so clearing to null does not raise
        /// the Required error.
        /// </summary>
        private bool dontValidate;
        /// <summary>
        /// Read by the next Refresh as the SearchInfo message and then reset to null, so it is
        /// shown at most once.
        /// </summary>
        private string delayedSearchInfo;
        /// <summary>
        /// Handed to the confirmation dialog, which receives resource key names rather than
        /// resolved strings.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        #endregion

        #region Properties

        /// <summary>
        /// The view binds to this view source, whose Source is set to the private collection in the
        /// constructor.
        /// </summary>
        public CollectionViewSource OrganizationCustomKinds { get; } = new CollectionViewSource();

        #endregion

        #region Constructors

        [ImportingConstructor]
        public OrganizationCustomKindsViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent) : base(new[] { 20, 50, 100, 250, 500 }, 1)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            // Seeds the site from the last selection, so an instance created after a site was
            // picked still has one.
            site = lastSiteSelectedEvent.Payload;
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);
            OrganizationCustomKinds.Source = organizationCustomKindCollection;
            // isNavigatedTo is still false here, so a non-null site only sets needsSiteRefresh and
            // the first query waits for OnNavigatedTo.
            SiteSelected(site);

            DeleteOrganizationCustomKindCommand = new DelegateCommand<OrganizationCustomKindNewModel>(DeleteOrganizationCustomKind, CanDeleteOrganizationCustomKind);
            // Add and Update guards are re-queried whenever Name changes, because both depend on
            // Name and on its faults.
            AddOrganizationCustomKindCommand = new DelegateCommand(AddOrganizationCustomKind, CanAddOrganizationCustomKind).ObservesProperty(() => Name);
            // Executing Edit sets IsEditing, whose setter copies the selected kind's name into
            // Name; the guard keeps that selection non-null.
            EditOrganizationCustomKindCommand = new DelegateCommand(() => IsEditing = true, () => SelectedOrganizationCustomKind != null).ObservesProperty(() => SelectedOrganizationCustomKind);
            UpdateOrganizationCustomKindCommand = new DelegateCommand(UpdateOrganizationCustomKind, CanUpdateOrganizationCustomKind).ObservesProperty(() => Name);
            CancelOrganizationCustomKindEditCommand = new DelegateCommand(() => IsEditing = false);

            // Each of these topics is routed to RefreshOrganizationCustomKinds, which branches on
            // the topic text, so these strings must match the ones compared there exactly.
            PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", RefreshOrganizationCustomKinds, false);
            PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", RefreshOrganizationCustomKinds, false);
            PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", RefreshOrganizationCustomKinds, false);
            PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", RefreshOrganizationCustomKinds, false);
            PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", RefreshOrganizationCustomKinds, false);
        }

        #endregion

        #region Events

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion

        #region Commands

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

        public DelegateCommand AddOrganizationCustomKindCommand { get; }
        public DelegateCommand EditOrganizationCustomKindCommand { get; }
        public DelegateCommand UpdateOrganizationCustomKindCommand { get; }
        public DelegateCommand CancelOrganizationCustomKindEditCommand { get; }
        public DelegateCommand<OrganizationCustomKindNewModel> DeleteOrganizationCustomKindCommand { get; private set; }

        #endregion

        #region Bindables

        /// <summary>
        /// Validator reads both attributes through the property name supplied to Validate; an empty
        /// string fails Required, and a 41-character name fails MaxLength, both with the same
        /// message resource.
        /// </summary>
        [MaxLength(40, ErrorMessageResourceType = typeof(LocalizationResource), ErrorMessageResourceName = nameof(LocalizationResource.OrganizationCustomKinds_Name_Length_Error))]
        [Required(ErrorMessageResourceType = typeof(LocalizationResource), ErrorMessageResourceName = nameof(LocalizationResource.OrganizationCustomKinds_Name_Length_Error))]
        public string Name
        {
            get => name;
            set
            {
                // Validation runs only when the value really changed; CallerMemberName makes the
                // validated property "Name".
                if (SetProperty(ref name, value))
                {
                    Validate(value);
                }
            }
        }

        public bool IsEditing
        {
            get => isEditing;
            set
            {
                // The result of SetProperty is ignored, so the branch below runs even when the
                // value is unchanged; cancelling while not editing still clears Name.
                SetProperty(ref isEditing, value);
                if (isEditing)
                {
                    Name = selectedCustomKind.Name;
                }
                else
                {
                    // Name is cleared with validation suppressed, so leaving edit mode leaves no
                    // Required error behind.
                    dontValidate = true;
                    Name = null;
                    dontValidate = false;
                }
            }
        }

        public OrganizationCustomKindNewModel SelectedOrganizationCustomKind
        {
            get => selectedCustomKind;
            set
            {
                // Notifies on every assignment; delete availability is raised by hand because the
                // delete command does not observe this property.
                selectedCustomKind = value;
                OnPropertyChanged(() => SelectedOrganizationCustomKind);
                DeleteOrganizationCustomKindCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Validation binding properties

        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType AddOrganizationCustomKindFeedbackType
        {
            get => addOrganizationCustomKindFeedbackType;
            set
            {
                addOrganizationCustomKindFeedbackType = value;
                OnPropertyChanged(() => AddOrganizationCustomKindFeedbackType);
            }
        }

        public string AddOrganizationCustomKindFeedbackText
        {
            get => addOrganizationCustomKindFeedbackText;
            set
            {
                addOrganizationCustomKindFeedbackText = value;
                OnPropertyChanged(() => AddOrganizationCustomKindFeedbackText);
            }
        }

        /// <summary>
        /// The view can use this to prompt for a reload after changes made by other originators.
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

        #region Public methods

        public void OnOrganizationCustomKindSearch(string searchArgument)
        {
            // Runs the base search command with the typed text as its argument.
            SearchQueryCommand.Execute(searchArgument);
        }

        // From SiteSelectedEvent
        public void SiteSelected(SiteModel obj)
        {
            site = obj;
            // A null site is stored but starts no query.
            if (site != null)
            {
                if (!isNavigatedTo)
                {
                    needsSiteRefresh = true;
                }
                else
                {
                    // RefreshOrganizationCustomKinds re-queries with cleared search text when the
                    // topic is null or empty, which is the path used here.
                    RefreshOrganizationCustomKinds(new NotificationData());
                }
            }
        }

        #endregion

        #region Interface implementations

        // INotifyDataErrorInfo
        public IEnumerable GetErrors(string propertyName)
        {
            // Unknown or null property names get an empty list, so bindings always receive a
            // sequence.
            if (propertyName == null || !errors.ContainsKey(propertyName))
            {
                return new List<string>();
            }
            return errors[propertyName];
        }
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            // Only a member access body yields a name; HasError(() => Name) checks "Name", and any
            // other expression returns false.
            if (ex.Body is MemberExpression me)
            {
                var propertyName = me.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }
            return false;
        }
        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        // INavigationAware
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;
            if (needsSiteRefresh)
            {
                // The flag is cleared before SiteSelected, which now sees isNavigatedTo true and
                // runs one full refresh.
                needsSiteRefresh = false;
                SiteSelected(site);
            }
            else if (isNavigatedTo)
            {
                RefreshOrganizationCustomKinds(new NotificationData());
            }
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so navigation reuses this shared instance rather than creating another.
            return true;
        }
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Once the view is left, site changes are deferred again and any shown faults are
            // cleared.
            isNavigatedTo = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        #endregion

        #region INotifyServiceFaultInfo implementation

        public void OnUsersNavigation(string obj)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        #endregion

        #region Base class overrides

        protected override Task<Tuple<IEnumerable<OrganizationCustomKindNewModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // A fresh query makes any pending refresh prompt obsolete and clears faults shown for
            // the previous results.
            NeedsRefresh = false;

            ServiceFaultInfoHandler.RemoveAllFaults();
            return SearchAsync(pattern, searchState);
        }

        protected override void Refresh(IEnumerable<OrganizationCustomKindNewModel> items, SearchStateModel state)
        {
            // Shows the pending information message, or removes the SearchInfo fault when none is
            // pending.
            UpdateSearchInfo(delayedSearchInfo);
            delayedSearchInfo = null;

            organizationCustomKindCollection.Clear();
            // The comparison is case-insensitive, so "Departments" and "DEPARTMENT" are both
            // hidden from the list.
            organizationCustomKindCollection.AddRange(items.Where(ur => ur.Name.ToLowerInvariant() != "department" && ur.Name.ToLowerInvariant() != "departments"));
        }

        #endregion

        #region Private methods

        private void Validate(object value, [CallerMemberName] string propertyName = null)
        {
            if (dontValidate)
            {
                return;
            }

            // Validator checks only the attributes of the property named in MemberName against the
            // proposed value.
            var validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            var ctx = new ValidationContext(this)
            {
                MemberName = propertyName
            };
            // The old fault and error are removed first, so a value that is now valid leaves
            // nothing behind and CanAddOrganizationCustomKind can turn true.
            ServiceFaultInfoHandler.RemoveFault(propertyName);
            RemoveError(propertyName);
            if (Validator.TryValidateProperty(value, ctx, validationResults) == false)
            {
                // Each message becomes its own fault, while the errors dictionary gets them joined
                // by newlines as a single entry.
                validationResults.ForEach(vr => ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, vr.ErrorMessage));
                AddError(propertyName, string.Join(Environment.NewLine, validationResults.Select(vr => vr.ErrorMessage)), false);
            }
        }

        private async Task<Tuple<IEnumerable<OrganizationCustomKindNewModel>, SearchStateModel>> SearchAsync(string pattern, SearchStateModel searchState)
        {
            try
            {
                // Only the paging position and batch size go into the query.
                var result = await (CommandFacade.SendQuery<OrganizationCustomKindQueryResult>(new OrganizationCustomKindQuery()
                {
                    Index = searchState.Index,
                    BatchCount = searchState.BatchCount
                }));
                var items = AutoMapper.Mapper.Map<IEnumerable<OrganizationCustomKindNewModel>>(result.Items);
                // The next index advances by the rows actually returned, capped at the batch size:
                // index 0, batch 20 and 7 items give 7; index 20 with 20 items gives 40.
                var state = new SearchStateModel()
                {
                    BatchCount = result.BatchCount,
                    Index = result.Index + Math.Min(result.BatchCount, result.Items.Count()),
                    Count = result.Items.Count(),
                    TotalCount = result.TotalCount
                };
                return new Tuple<IEnumerable<OrganizationCustomKindNewModel>, SearchStateModel>(items, state);
            }
            catch
            {
                // Any failure yields an empty page and an empty state for the same batch size,
                // instead of an exception reaching the base class.
                return new Tuple<IEnumerable<OrganizationCustomKindNewModel>, SearchStateModel>(Enumerable.Empty<OrganizationCustomKindNewModel>(), SearchStateModel.Empty(searchState.BatchCount));
            }
        }

        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // Uses the fixed "SearchInfo" key, so this message can be replaced or removed
                // without touching property faults.
                ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Information, message, true);
            }
            else
            {
                ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        private void RefreshOrganizationCustomKinds(NotificationData data)
        {
            if (string.IsNullOrEmpty(data.Topic))
            {
                // Clearing SearchText inside the argument resets the filter and re-queries it in
                // one step.
                SearchQueryCommand.Execute(SearchText = string.Empty);
            }
            else
            {
                var notification = OrganizationCustomKindNotification.Parse(data);
                if (notification.Topic == "OrganizationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
                {
                    // InUse changes are applied whoever sent them, since they come from other
                    // actions and not from edits made in this view.
                    foreach (var item in organizationCustomKindCollection.Where(item => notification.OrganizationCustomKindIds.Contains(item.Id)))
                    {
                        item.InUse = false;
                    }
                }
                else if (notification.Topic == "OrganizationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
                {
                    foreach (var item in organizationCustomKindCollection.Where(item => notification.OrganizationCustomKindIds.Contains(item.Id)))
                    {
                        item.InUse = true;
                    }
                }
                else if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    if (notification.Topic == "OrganizationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
                    {
                        // ToList is needed because removing items while enumerating the live Where
                        // query over the ObservableCollection would throw.
                        var affectedOrganizationCustomKinds = organizationCustomKindCollection.Where(item => notification.OrganizationCustomKindIds.Contains(item.Id)).ToList();
                        if (affectedOrganizationCustomKinds.Any())
                        {
                            affectedOrganizationCustomKinds.ForEach(ur => organizationCustomKindCollection.Remove(ur));
                            ServiceFaultInfoHandler.AddFault("SearchInfo", ServiceFaultKind.Information, LocalizationResource.OrganizationCustomKinds_External_Removal);
                            // Count and Index drop by the rows removed from this page, while
                            // TotalCount drops by every id in the notification: 3 ids with 1
                            // loaded gives Count-1, Index-1, TotalCount-3.
                            SearchState.Count -= affectedOrganizationCustomKinds.Count();
                            SearchState.Index -= affectedOrganizationCustomKinds.Count();
                        }
                        SearchState.TotalCount -= notification.OrganizationCustomKindIds.Count();
                        OnPropertyChanged("SearchState");
                    }
                    else
                    {
                        // Adds and updates from others are not merged locally; they only flag that
                        // a reload is due.
                        NeedsRefresh = true;
                    }
                }
            }
        }

        private bool CanAddOrganizationCustomKind()
        {
            // Faults under Name include validation failures and server duplicate or in-use faults,
            // so a rejected name blocks Add until Name changes and Validate clears them.
            return !string.IsNullOrEmpty(Name) && !ServiceFaultInfoHandler.GetFaults(nameof(Name)).Any();
        }

        private bool CanUpdateOrganizationCustomKind()
        {
            return SelectedOrganizationCustomKind != null && CanAddOrganizationCustomKind();
        }

        private void AddOrganizationCustomKind()
        {
            ClearFeedback();
            var command = new OrganizationCustomKindAddCommand { Name = Name.Trim() };
            // The check is trimmed and case-insensitive, so " Units " is rejected locally before
            // any command is sent.
            if (Name.Trim().ToLowerInvariant() == "units" || Name.Trim().ToLowerInvariant() == "unit")
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.Organization_Creation_Error_Statement, false);
                return;
            }
            // The continuation runs on the captured synchronization context, so IsBusy and the
            // collection are reset on the UI thread.
            IsBusy = true;
            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                // task.IsFaulted means the send itself threw; result.IsFaulted means the service
                // answered with a fault.
                if (!task.IsFaulted)
                {
                    var result = task.Result;
                    if (result.IsFaulted)
                    {
                        HandleResultFaults("Add custom type", result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The new row is inserted locally only with SearchState.First at 1 and
                            // no search text; otherwise a full unfiltered query brings it in.
                            if (SearchState.First == 1 && string.IsNullOrEmpty(SearchText))
                            {
                                organizationCustomKindCollection.Insert(0, new OrganizationCustomKindNewModel()
                                {
                                    Id = result.Id,
                                    Timestamp = result.TimeStamp,
                                    Name = Name
                                });
                                UpdateSearchInfo(LocalizationResource.OrganizationCustomKinds_Inserted_New_Record_To_Top_Of_List);
                                // The counters are bumped by one to cover the inserted row,
                                // keeping paging consistent without a re-query.
                                SearchState.TotalCount++;
                                SearchState.Count++;
                                SearchState.Index++;
                                OnPropertyChanged("SearchState");
                                // Name is cleared without validation so the input resets without
                                // showing a Required error.
                                dontValidate = true;
                                Name = null;
                                dontValidate = false;
                            }
                            else
                            {
                                SearchQueryCommand.Execute(SearchText = string.Empty);
                            }
                        });
                    }
                }
                else
                {
                    HandleTaskException("Add custom type", task.Exception);
                }
                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdateOrganizationCustomKind()
        {
            ClearFeedback();
            // The command takes the selected item's Id and Timestamp along with the trimmed new
            // name.
            var command = new OrganizationCustomKindUpdateCommand()
            {
                Id = SelectedOrganizationCustomKind.Id,
                Timestamp = SelectedOrganizationCustomKind.Timestamp,
                Name = Name.Trim()
            };
            // Department and unit names are rejected for renames, trimmed and case-insensitive,
            // each with its own message.
            if (Name.Trim().ToLowerInvariant() == "departments" || Name.Trim().ToLowerInvariant() == "department")
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.Organization_Update_Error_Statement, false);
                return;
            }
            if (Name.Trim().ToLowerInvariant() == "units" || Name.Trim().ToLowerInvariant() == "unit")
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.Organization_Creation_Error_Statement, false);
                return;
            }
            IsBusy = true;
            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    var result = task.Result;
                    if (result.IsFaulted)
                    {
                        HandleResultFaults("Update custom type", result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // When the selection is still the updated item, its name and the
                            // timestamp the service returned are patched in place, so the next
                            // rename sends the new timestamp.
                            if (SelectedOrganizationCustomKind != null && SelectedOrganizationCustomKind.Id == task.Result.Id)
                            {
                                SelectedOrganizationCustomKind.Name = Name;
                                SelectedOrganizationCustomKind.Timestamp = task.Result.TimeStamp;
                            }
                            else
                            {
                                SearchQueryCommand.Execute(SearchText = string.Empty);
                            }
                            // Leaving edit mode also clears Name without validation.
                            IsEditing = false;
                        });
                    }
                }
                else
                {
                    HandleTaskException("Update custom type", task.Exception);
                }
                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void HandleTaskException(string operation, Exception exception)
        {
            // Known exceptions get the facade's own statement; any other gets a generic message
            // with the operation name inserted.
            var info = CommandFacade.Instance.CheckForKnownExceptions(exception);
            if (!info.IsKnown)
            {
                AddOrganizationCustomKindFeedbackText = string.Format(Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe("Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                AddOrganizationCustomKindFeedbackText = CommandFacade.Instance.GetFacadeExceptionStatement(info);
            }
            AddOrganizationCustomKindFeedbackType = FeedbackType.Error;
        }

        private void HandleResultFaults(string operation, ServiceFault serviceFault)
        {
            // A duplicate on Name, or an in-use fault, is shown as a Name fault; any other fault,
            // including duplicates on other properties, goes to the facade.
            if (serviceFault is PropertyNotUniqueServiceFault propertyNotUniqueServiceFault)
            {
                if (propertyNotUniqueServiceFault.PropertyName == nameof(Name))
                {
                    ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.OrganizationCustomKinds_Name_Duplicate, false);
                    return;
                }
            }
            else if (serviceFault is ObjectInUseServiceFault)
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.OrganizationCustomKinds_Name_IsInUse_Was_Not_Deleted, false);
                return;
            }
            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(serviceFault, operation);
        }

        private bool CanDeleteOrganizationCustomKind(OrganizationCustomKindNewModel model)
        {
            // Only saved kinds (Id above zero) that are not in use can be deleted.
            return model != null && model.Id > 0 && !model.InUse;
        }

        private void DeleteOrganizationCustomKind(OrganizationCustomKindNewModel model)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, nameof(LocalizationResource.OrganizationCustomKinds_DeleteOrganizationCustomKind_Title), nameof(LocalizationResource.OrganizationCustomKinds_DeleteOrganizationCustomKind_Statement), nameof(LocalizationResource.OrganizationCustomKinds_DeleteOrganizationCustomKind_Question), result =>
            {
                // The dialog result is a nullable bool, so false and null both cancel.
                if (result == true)
                {
                    var command = new OrganizationCustomKindDeleteCommand(model.Id);
                    CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            if (!task.Result.IsFaulted)
                            {
                                // The same counter adjustments as an external deletion keep Index
                                // and TotalCount matching the shrunken page.
                                organizationCustomKindCollection.Remove(model);
                                SearchState.Count--;
                                SearchState.TotalCount--;
                                SearchState.Index--;
                                OnPropertyChanged("SearchState");
                            }
                            else
                            {
                                HandleResultFaults("Delete custom type", task.Result.ServiceFault);
                            }
                        }
                        else
                        {
                            HandleTaskException("Delete custom type", task.Exception);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            });
        }

        private void RemoveError(string propertyName)
        {
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);
                // ErrorsChanged is raised only if an entry was actually removed.
                RaiseErrorsChanged(propertyName);
            }
        }

        private void AddError(string propertyName, string error, bool isWarning)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }
            // Duplicate messages are ignored; errors go to the front and raise ErrorsChanged,
            // while warnings are appended silently.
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

        private void ClearFeedback()
        {
            // The reset is queued two levels deep on the dispatcher, so it runs after work already
            // queued at call time and after what that work queues in turn.
            Dispatcher.BeginInvoke(() =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    AddOrganizationCustomKindFeedbackType = FeedbackType.None;
                    AddOrganizationCustomKindFeedbackText = string.Empty;
                });
            });
        }
        #endregion
    }
}
