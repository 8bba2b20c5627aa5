/*
 * Drives a WPF view for the RTLS badges of the selected site. It searches and pages them through
 * the inherited search workflow, adds and deletes single badges, and exports or imports them as
 * spreadsheet files. Site changes, search requests and setup navigation arrive as Prism events.
 * Badge and integration changes arrive as publish/subscribe notifications, which either mark the
 * list stale through NeedsRefresh or recheck which badge types are offered. Work that comes in
 * while the view is inactive is deferred through needsSiteRefresh and NeedsRefresh and replayed in
 * OnNavigatedTo.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.CommandResults;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;

using Microsoft.Win32;

using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.RTLS
{ 
    /// <summary>
    /// Class which represents an implementation of <see cref="INotifyPropertyChanged"/> interface.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RtlsBadgesViewModel :
        SearchViewModel
        <RtlsBadgeModel, InvalidPagingServiceFault>,
        INotifyDataErrorInfo,  
        INotifyServiceFaultInfo,
        INavigationAware
    {
        /// <summary>
        /// This instance's list of badge types. The constructor fills it, and CheckForRtls adds or
        /// removes the id 0 entry.
        /// </summary>
        private readonly ObservableCollection<BadgeTypeModel> BadgeTypeModels = new ObservableCollection<BadgeTypeModel>();

        /// <summary>
        /// Set from the view. When it is true and the badge type id is 0, AddRtlsBadge sends the
        /// first selected organization with the new badge.
        /// </summary>
        private bool organizationSelectionOn;
        /// <summary>
        /// The resource manager
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        // The errors dictionary for the UI integrity check
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();    
        /// <summary>
        /// Raw badge number as typed. AddRtlsBadge trims it before the duplicate check and again
        /// when it builds the command.
        /// </summary>
        private string rtlsBadgeIdToAdd;
        private BadgeTypeModel badgeType;
        private RtlsBadgeModel selectedRtlsBadge;
        private SiteModel site;
        /// <summary>
        /// True only between OnNavigatedTo and OnNavigatedFrom. While it is false, site changes are
        /// deferred and OrgsVisibility reports Collapsed.
        /// </summary>
        private bool isNavigatedTo;
        /// <summary>
        /// Set when a non-null site arrives while the view is inactive, so OnNavigatedTo replays
        /// SiteSelected instead of a plain refresh.
        /// </summary>
        private bool needsSiteRefresh;
        private ObservableCollection<OrganizationModel> selectedOrganizations = new ObservableCollection<OrganizationModel>();
        private bool needsRefresh;
        /// <summary>
        /// Holds only the page of badges from the last search. Refresh replaces its contents, and
        /// IsDuplicateBadge checks against it.
        /// </summary>
        private ObservableCollection<RtlsBadgeModel> rtlsBadgeCollection = new ObservableCollection<RtlsBadgeModel>();
        /// <summary>
        /// The view source the UI binds to. The constructor points its Source at
        /// rtlsBadgeCollection, so changes to that collection show through it.
        /// </summary>
        private CollectionViewSource rtlsBadges = new CollectionViewSource();
        private FeedbackType addNumberFeedbackType;
        private string addNumberFeedbackText;

        /// <summary>
        /// Text shown while busy. SetBusy overwrites it on every call, so clearing busy without a
        /// message resets it to this default.
        /// </summary>
        private string busyMessage = "Please wait...";
        private readonly BusyWaiter busyWaiter = new BusyWaiter();
        private bool isWorking;
        private DelegateCommand exportToFileCommand;
        private DelegateCommand importFromFileCommand;
        /// <summary>
        /// False exports an empty import template, and true also exports the site's existing
        /// badges. ExportToFile reads it for both the command and the dialog title.
        /// </summary>
        private bool includeExisting = false;

        /// <summary>
        /// MEF creates a new instance for each import because of the NonShared policy. The payload
        /// of the last-site event seeds the current site.
        /// </summary>
        [ImportingConstructor]
        public RtlsBadgesViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent) : base(new int[] { 10, 20, 50, 100 }, 1)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            site = lastSiteSelectedEvent.Payload;
            // The site, search and setup-navigation events are routed to the handlers below. These
            // subscriptions are made before the initial SiteSelected call.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);
            eventAggregator.GetEvent<RtlsBadgesSearchEvent>().Subscribe(OnRtlsBadgeSearch);
            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(OnSystemSetupNavigation);
            AddNumberFeedbackType = FeedbackType.Default;
            rtlsBadges.Source = rtlsBadgeCollection;
            // Seq.Enumerate(0, 2) supplies the starting badge types, converted through
            // RtlsBadgeConverter.
            BadgeTypeModels.AddRange(Seq.Enumerate(0, 2).Select(item => RtlsBadgeConverter.ToBadgeTypeModel(item)));
            // During construction the view is not yet navigated to, so a non-null site only sets
            // needsSiteRefresh here. The real load happens in OnNavigatedTo.
            SiteSelected(site);
            // CanDeleteBadge enables delete for each badge, and SelectedRtlsBadge re-evaluates it
            // whenever the selection changes.
            DeleteBadgeCommand = new DelegateCommand<RtlsBadgeModel>(DeleteBadge, CanDeleteBadge);
            // ObservesProperty makes the command re-evaluate CanAddBadge whenever RtlsBadgeIdToAdd
            // or BadgeType raise a change notification.
            AddBadgeCommand = new DelegateCommand<RtlsBadgeModel>(AddRtlsBadge, CanAddBadge).ObservesProperty(() => RtlsBadgeIdToAdd).ObservesProperty(() => BadgeType);

            // Each badge change notification (added, deleted, updated, or linked to or unlinked
            // from a user or organization) goes to RefreshRtlsBadges, which only marks the list
            // stale.
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeAdded 2AE2B009-9340-4609-B4A7-3157191F151B", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeDeleted 5F7B6879-FF8E-4C51-B22E-723A4FEE7758", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeUpdated 6866EFB1-F9A3-4679-AEF1-1124BB122DC7", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeAddedToUser 95390DA9-F2EA-4479-90F6-2F35E1B801C5", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeRemovedFromUser EA937806-1FD7-4AB4-8545-6284BA2A3BA2", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeAddedToOrganization 1A3C216C-5099-4B33-BA22-B5882F69C1A5", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            PublishSubscribeFacade.Instance.Subscribe("RtlsBadgeRemovedFromOrganization D6FF1465-D773-4BED-A0FD-0EBD79F85E3D", (data =>
            {
                RefreshRtlsBadges(data);
            }));
            // Integration changes can add or remove the site's RTLS integration, so the offered
            // badge types are rechecked.
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", (data =>
            {
                CheckForRtls();
            }));
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE", (data =>
            {
                CheckForRtls();
            }));
        }

        /// <summary>
        /// Occurs when errors occur
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }
        public DelegateCommand<RtlsBadgeModel> AddBadgeCommand { get; }
        public DelegateCommand<RtlsBadgeModel> DeleteBadgeCommand { get; private set; }
        public BusyWaiter BusyWaiter => busyWaiter;

        public string BusyMessage
        {
            get => busyMessage;
            set => SetProperty(ref busyMessage, value);
        }

        public bool OrganizationSelectionOn
        {
            get => organizationSelectionOn;
            set
            {
                organizationSelectionOn = value;
                OnPropertyChanged(() => OrganizationSelectionOn);
            }
        }

        /// <summary>
        /// Changing the number clears any earlier duplicate or failure feedback. The clearing is
        /// queued on the dispatcher rather than run inline.
        /// </summary>
        public string RtlsBadgeIdToAdd
        {
            get => rtlsBadgeIdToAdd;
            set 
            { 
                rtlsBadgeIdToAdd = value; 
                ClearFeedback();
                OnPropertyChanged(() => RtlsBadgeIdToAdd); 
            }
        }

        /// <summary>
        /// Clears feedback and also notifies OrgsVisibility, because that property depends on the
        /// id of the selected type.
        /// </summary>
        public BadgeTypeModel BadgeType
        {
            get => badgeType;
            set 
            {
                ClearFeedback(); 
                badgeType = value; 
                
                OnPropertyChanged(() => BadgeType);
                OnPropertyChanged("OrgsVisibility"); 
            }
        }

      
        /// <summary>
        /// Collapsed takes no layout space while the view is inactive. Once the view is active,
        /// type id 0 shows the organization picker, and any other type, or no type, gives Hidden,
        /// which keeps the space. Example: active with type id 2 gives Hidden.
        /// </summary>
        public Visibility OrgsVisibility
        {
            get  
            {
                if (!isNavigatedTo)
                {
                    return Visibility.Collapsed;  
                }
                return badgeType?.Id == 0 ? Visibility.Visible : Visibility.Hidden; 
            }
        }

        public IEnumerable<BadgeTypeModel> BadgeTypes => BadgeTypeModels; 

        /// <summary>
        /// Setting the selection refreshes the delete command's enabled state, because
        /// CanDeleteBadge inspects the chosen badge.
        /// </summary>
        public RtlsBadgeModel SelectedRtlsBadge
        {
            get => selectedRtlsBadge;
            set 
            { 
                selectedRtlsBadge = value; 
                OnPropertyChanged(() => SelectedRtlsBadge); 
                DeleteBadgeCommand.RaiseCanExecuteChanged(); 
            }
        }

        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get => selectedOrganizations;
            set
            {
                selectedOrganizations = value;
                OnPropertyChanged(() => SelectedOrganizations);
            }
        }

        public CollectionViewSource RtlsBadges => rtlsBadges;

        public bool IsWorking
        {
            get => isWorking;
            set
            {
                isWorking = value;
                OnPropertyChanged(() => IsWorking);
            }
        }

        /// <summary>
        /// True as soon as any property has a key in errors, even when its message list is empty.
        /// </summary>
        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType AddNumberFeedbackType
        {
            get => addNumberFeedbackType;
            set
            {
                addNumberFeedbackType = value;
                OnPropertyChanged(() => AddNumberFeedbackType);
            }
        }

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
        /// RefreshRtlsBadges sets this flag and each Search clears it first. OnNavigatedTo uses it
        /// to decide whether to reload.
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

        /// <summary>
        /// Passes the search text carried by RtlsBadgesSearchEvent to the inherited search query
        /// command.
        /// </summary>
        public void OnRtlsBadgeSearch(string searchArgument)
        {
            SearchQueryCommand.Execute(searchArgument);
        }

        /// <summary>
        /// Stores the site even when it is null, but acts only on a non-null site. While inactive
        /// it defers the load. Otherwise it rechecks the badge types and runs an empty search for
        /// the new site.
        /// </summary>
        public void SiteSelected(SiteModel obj)
        {
            site = obj;  
            if (site != null)
            {
                if (!isNavigatedTo)
                {
                    needsSiteRefresh = true;
                    return;
                }
                CheckForRtls(); 
                SearchQueryCommand.Execute(string.Empty);
            }
        }

        /// <summary>
        /// Returns a new empty list for properties without an entry, so bindings never receive
        /// null.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return errors.ContainsKey(propertyName) ? errors[propertyName] : new List<string>();
        }

        /// <summary>
        /// Takes the property name from a member-access lambda such as () =&gt; RtlsBadgeIdToAdd.
        /// Any other lambda body returns false, and so does a key whose list is empty.
        /// </summary>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            var expression = ex.Body as MemberExpression;
            if (expression != null)
            {
                var propertyName = expression.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }
            return false;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A deferred site change takes priority and returns early, because SiteSelected runs its
        /// own search. Otherwise the list reloads only if NeedsRefresh was set in the meantime.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;
            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                SiteSelected(site);
                return;
            }
            // Refresh if a data modification event has occured
            if (needsRefresh) SearchQueryCommand.Execute(string.Empty);
        }

        /// <summary>
        /// Always true, so Prism reuses this instance for every navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Marks the view inactive, so later site changes and notifications are deferred, and
        /// removes any service faults on display.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            isNavigatedTo = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnSystemSetupNavigation(string obj)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Runs for each inherited search. It clears the stale flag and the faults first, then
        /// queries the current site's badges. Badges already in use are included because
        /// excludeBadgesInUse is false.
        /// </summary>
        protected override Task<Tuple<IEnumerable<RtlsBadgeModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            NeedsRefresh = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
            return SystemSetupFacade.Instance.SearchRtlsBadges(pattern, site, searchState, excludeBadgesInUse: false);
        }

        /// <summary>
        /// Replaces the loaded page as a whole. The CollectionViewSource bound to
        /// rtlsBadgeCollection picks up the change.
        /// </summary>
        protected override void Refresh(IEnumerable<RtlsBadgeModel> items, SearchStateModel state)
        {
            rtlsBadgeCollection.Clear();
            rtlsBadgeCollection.AddRange(items);
        }

        /// <summary>
        /// While the view is inactive, any notification marks the list stale. While it is active,
        /// only changes from another originator do, because this instance re-searches after its own
        /// changes.
        /// </summary>
        private void RefreshRtlsBadges(NotificationData data)
        {
            if (!isNavigatedTo || data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                NeedsRefresh = true;
            }
        }

        /// <summary>
        /// Requires a non-empty number and a chosen type; the model parameter is not consulted.
        /// Text made only of whitespace passes this check.
        /// </summary>
        private bool CanAddBadge(RtlsBadgeModel model)
        {
            return !string.IsNullOrEmpty(RtlsBadgeIdToAdd) && BadgeType != null;
        }

        /// <summary>
        /// The trimmed number and type are checked against the loaded page only. A duplicate on
        /// another page comes back from the server as ItemNotUniqueServiceFault, which produces the
        /// same feedback.
        /// </summary>
        private void AddRtlsBadge(RtlsBadgeModel model)
        {
            if (IsDuplicateBadge(RtlsBadgeIdToAdd.Trim(), badgeType.Id))
            {
                DuplicateFeedback();
                return;
            }

            ClearFeedback();
            // OrganizationId is sent only for type id 0 with organization selection on, and then
            // only the first selected organization. In every other case it stays null.
            var command = new AddRtlsBadgeCommand()
            {
                BadgeId = RtlsBadgeIdToAdd.Trim(),
                BadgeType = badgeType.Id,
                OrganizationId = badgeType.Id == 0 && OrganizationSelectionOn ? SelectedOrganizations.FirstOrDefault()?.Id : null,
                SiteId = site.Id
            };
            
            // Busy uses the default source. The continuation below clears it on every path,
            // including a faulted task.
            SetBusy(true);  
            // The continuation runs on the captured UI context. A successful result clears the
            // input and re-runs the current search. A not-unique fault shows duplicate feedback,
            // an argument fault shows its own message, and any other fault goes to the facade's
            // general handling.
            CommandFacade.Instance.SendCommand(command, error: null).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    if (!task.Result.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() => RtlsBadgeIdToAdd = string.Empty); 
                        ReSearchCommand.Execute();
                    }
                    else if (task.Result.ServiceFault is ItemNotUniqueServiceFault)
                    {
                        DuplicateFeedback();
                    }
                    else
                    {
                        if (task.Result.ServiceFault is CommandArgumentServiceFault serviceFaultByArgument)
                        {
                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Error_Title, () => serviceFaultByArgument.Message, ModalDialogIconType.Information);
                        }
                        else
                        {
                            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, "AddBadge");
                        }
                    }
                }

                SetBusy(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Formats the message right away with the current number, then applies the Failure state
        /// through the dispatcher so the add-number field shows it.
        /// </summary>
        private void DuplicateFeedback()
        {
            string message = string.Format(resourceManager.GetStringSafe("RtlsBadges.BadgeNumberNotUniqueFault_Template"), RtlsBadgeIdToAdd);
            Dispatcher.BeginInvoke(() =>  
            {
                AddNumberFeedbackType = FeedbackType.Failure;
                AddNumberFeedbackText = message;
            });  
        }

        /// <summary>
        /// Only saved badges (Id above 0) that no user holds can be deleted, and only while a site
        /// is selected.
        /// </summary>
        private bool CanDeleteBadge(RtlsBadgeModel model)
        {
            return site != null && model != null && model.Id > 0 && model.User == null;
        }

        /// <summary>
        /// The delete runs only after the user confirms; a false or null dialog result does
        /// nothing. On success the badge leaves the local list at once and the search re-runs to
        /// refill the page. A faulted delete leaves the list unchanged.
        /// </summary>
        private void DeleteBadge(RtlsBadgeModel model)
        {
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "RtlsBadges.DeleteBadge.Title",
                "RtlsBadges.DeleteBadge.Statement", "RtlsBadges.DeleteBadge.Question",
                result =>
                {
                    if (result.HasValue && result.Value)
                    {
                        SystemSetupFacade.Instance.DeleteRtlsBadge(model.Id, site).ContinueWith(task =>
                        {
                            if (!task.IsFaulted)
                            {
                                rtlsBadgeCollection.Remove(model);
                                ReSearchCommand.Execute();
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext()); 
                    }
                });
        }

        /// <summary>
        /// Compares number and type id exactly, and case-sensitively, within the loaded page.
        /// Example: a loaded 'A12' of type 1 makes 'A12' with type 1 a duplicate, but not 'a12' or
        /// 'A12' with type 2.
        /// </summary>
        private bool IsDuplicateBadge(string badgeId, int type)
        {
            return rtlsBadgeCollection.Any(x => x.BadgeId == badgeId && x.BadgeType.Id == type);  
        }

        /// <summary>
        /// Offers badge type id 0 only when the site has an RTLS integration. The lookup runs
        /// asynchronously, and its continuation edits BadgeTypeModels on the UI context because
        /// that collection is bound. A faulted lookup leaves the list as it was.
        /// </summary>
        public void CheckForRtls()
        {
            // Without a selected site there are no integrations to check.
            if (site == null)
            {
                return;
            }

            AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(site.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    bool isRtls = task.Result.Any(item => item.IntegrationKind == IntegrationKindModel.Rtls);
                    if (isRtls)
                    {
                        // The id 0 type is added at most once.
                        if (BadgeTypeModels.All(type => type.Id != 0))
                        {
                            BadgeTypeModels.Add(RtlsBadgeConverter.ToBadgeTypeModel(0));
                        }
                    }

                    if (!isRtls)
                    {
                        // When the site has no RTLS integration, every entry with id 0 is removed,
                        // if there is one.
                        BadgeTypeModels.RemoveWhere(type => type.Id == 0);   
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext()); 
        }

        /// <summary>
        /// Queued on the dispatcher, so it runs after the current handler finishes. Both input
        /// setters and each add call it.
        /// </summary>
        private void ClearFeedback()
        {
            Dispatcher.BeginInvoke(() =>
            {
                AddNumberFeedbackType = FeedbackType.Default;
                AddNumberFeedbackText = string.Empty;
            });
        }


        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public ICommand ExportToFileCommand
        {
            get
            {
                if (exportToFileCommand == null)
                {
                    exportToFileCommand = new DelegateCommand(ExportToFile);  
                }

                return exportToFileCommand;
            }
        }

        /// <summary>
        /// Exports the site's badges, or an empty template when includeExisting is false, to an
        /// .xlsx file the user picks. The default file name is the short date with slashes turned
        /// into dashes, followed by '_Badges'.
        /// </summary>
        private void ExportToFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog 
            { 
                Title = includeExisting ? "Save exported items" : "Save import template",
                FileName = $"{DateTime.Now.ToString("d").Replace('/', '-')}_Badges",
                Filter = "Excel file (*.xlsx)|*.xlsx"
            };

            // The lock state is checked after the dialog closes. If the session is locked, the
            // export is aborted with a message.
            if (saveFileDialog.ShowDialog() == true)
            {
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }
                ExportImportBadgesCommand.SupportedFileTypes fileType = ExportImportBadgesCommand.SupportedFileTypes.xlsx;
                
                // Keyed by the originator id, so this export's busy state is tracked apart from
                // the default source that AddRtlsBadge uses.
                string busySource = "Exporting" + ClaimsIdentitySessionManager.Current.OriginatorId;
                SetBusy(true, busySource, "Exporting");  
                
                ICommandFacade commandFacade = CommandFacade.Instance;
                var command = new ExportBadgesCommand()
                {
                    SiteId = site.Id,
                    IncludeExisting = includeExisting,
                    FileType = fileType.ToString()
                };

                // No scheduler is given to this continuation, so all work that touches dialogs or
                // the file is queued through Dispatcher.BeginInvoke.
                commandFacade.SendCommand(command, error: null).ContinueWith(task =>
                {
                    // A faulted task has already been reported by the facade; only busy is cleared.
                    if (task.IsFaulted)
                    {
                        SetBusy(false, busySource);
                        return;
                    }

                    CommandResult commandResult = task.Result;

                    // Only a non-faulted export result is written to a file. Any other result
                    // clears busy and reports its fault.
                    if (commandResult is ExportImportBadgesCommandResult exportImportBadgesCommandResult && !exportImportBadgesCommandResult.IsFaulted)
                    {
                        SetBusy(false, busySource);                         
                        Dispatcher.BeginInvoke(() =>
                        {
                            Stream stream = null;
                            try
                            {
                                // OpenFile on the save dialog creates or overwrites the chosen
                                // file. The whole result byte array is written in one call.
                                stream = saveFileDialog.OpenFile();
                                if (stream != null)
                                {
                                    stream.Write(exportImportBadgesCommandResult.FileBytes, 0, exportImportBadgesCommandResult.FileBytes.Length);
                                    stream.Close();
                                    // Passes TryToShowFile, called with the saved path, as the
                                    // dialog helper's last argument.
                                    CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Export_Header,
                                        () => LocalizationResource.Badges_Export_Success, ModalDialogIconType.Warning, () => TryToShowFile(saveFileDialog.FileName));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure while opening or writing closes the stream if it was
                                // opened. It then shows the exception text after the cannot-create
                                // message.
                                stream?.Close();
                                string message = $"{LocalizationResource.Badges_Export_Cannot_Create_Template_File}{Environment.NewLine}{Environment.NewLine}{ex.Message}";
                                CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Export_Header, () => message, ModalDialogIconType.Information);
                            }
    
                        });
                    }
                    else
                    {
                        // Reached for results that are faulted or are not an export result.
                        // Argument faults show their own message, and anything else goes to the
                        // facade's generic handling under the command type's name.
                        SetBusy(false, busySource);
                        Dispatcher.BeginInvoke(() =>
                        {
                            if (commandResult.ServiceFault is CommandArgumentServiceFault serviceFaultByArgument)
                            {
                                CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Export_Header,
                                    () => serviceFaultByArgument.Message, ModalDialogIconType.Information);
                            }
                            else
                            {
                                CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(commandResult.ServiceFault, command.GetType().Name);
                            }
                        });
                    }
                }); 
            }
        }

        /// <summary>
        /// BusyWaiter tracks busy state separately for each source string, so every operation must
        /// clear busy with the same source it set. The message is rewritten on every call,
        /// including when busy is cleared.
        /// </summary>
        private void SetBusy(bool state, string source="Default", string message = "Please wait...")
        {
            BusyMessage = message;
            busyWaiter.SetBusyState(source, state); 
        }

        /// <summary>
        /// Maps an extension without its dot to a save-dialog filter. Unknown types fall back to
        /// the macro-enabled Excel filter. Example: 'xlsx' gives the .xlsx filter, and 'ods' gives
        /// the .xlsm one.
        /// </summary>
        private string Filter(string fileType)
        {
            switch (fileType)
            {
                case "csv":
                    return "CSV file (*.csv)|*.csv"; 
                case "xml":
                    return "XML file (*.xml)|*.xml";
                case "xlsm":
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
                case "xlsx":
                    return "Excel file (*.xlsx)|*.xlsx";
                default:
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
            }
        }

        /// <summary>
        /// Created on first access and reused, in the same way as ExportToFileCommand.
        /// </summary>
        public ICommand ImportFromFileCommand
        {
            get
            {
                if (importFromFileCommand == null)
                {
                    importFromFileCommand = new DelegateCommand(ImportFromFile);
                }

                return importFromFileCommand;
            }
        }

        /// <summary>
        /// The import runs in these steps: the user picks an .xlsx input and then the location for
        /// the server's result file. The input is read into memory, a temp file is opened next to
        /// the result, and the import is sent. The temp file then replaces the chosen result file.
        /// The lock state is checked after each dialog.
        /// </summary>
        private void ImportFromFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog() 
            {
                Title = "File to be imported", 
                Filter = "Excel files (*.xlsx)|*.xlsx", Multiselect = false 
            };

            if (openFileDialog.ShowDialog() == true)
            {
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // Extension without its dot; for example, 'badges.xlsx' gives 'xlsx'. It is sent
                // as FileType and also picks the filter for the result dialog.
                string fileType = Path.GetExtension(openFileDialog.FileName).Replace(".", string.Empty);
                // Defaults to the input file name, so accepting it replaces the input with the
                // result.
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Result file - may be the same as the imported one",
                    FileName = openFileDialog.FileName,
                    Filter = Filter(fileType)
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    if (AutoLockControl.IsLocked)
                    {
                        AutoLockControl.ShowOperationAbortedMessageBox();
                        return;
                    }
                    
                    string busySource = "FileImport"; 
                    SetBusy(true, busySource, "Reading, checking and storing the competence credentials of the file...");
                    Stream fileStream = null;
                    // The value is 1 while the input is read and 2 once the temp result file is
                    // being created or written. HandleImportFileExceptions uses it to choose which
                    // message to show.
                    int mode = 1;
                    // Same path with a new extension; for example, 'badges.xlsx' becomes
                    // 'badges.~tmp'. The result is written here first, so the chosen file changes
                    // only after the whole result is written.
                    string tempFile = Path.ChangeExtension(saveFileDialog.FileName, "~tmp");
                    ImportBadgesCommand command = new ImportBadgesCommand()
                    {
                        SiteId = site.Id, FileType = fileType
                    };

                    try
                    {
                        // The whole input is read into FileBytes, sized by the stream length. The
                        // stream is closed before the temp file is opened.
                        fileStream = openFileDialog.OpenFile();
                        command.FileBytes = new byte[fileStream.Length];
                        fileStream.Read(command.FileBytes, 0, command.FileBytes.Length);
                        fileStream.Close();
                        fileStream.Dispose();
                        fileStream = null;
                        mode = 2;
                        // FileMode.Create creates or truncates the temp file. It stays open across
                        // the server call so the continuation can write into it.
                        fileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write);

                        // The import command may take a great deal of time to complete, so we increase the timeout
                        CommandFacade.Instance.SendCommand(command, exception => { HandleImportExceptions(busySource, tempFile, fileStream, mode, command, exception);
                            return true; // aka handled
                        }, command.GetType().Name, TimeSpan.FromSeconds(90)).ContinueWith(task =>

                        {
                            // As with the export, this continuation has no scheduler. File and
                            // dialog work is therefore queued on the dispatcher inside its own
                            // try/catch.
                            Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    // Busy is cleared first on every path. A faulted task does
                                    // nothing more here.
                                    SetBusy(false, busySource); 
                                    // Success or (perhaps) partial success
                                    if (!task.IsFaulted)
                                    {
                                        // Every import result, faulted or not, carries a result
                                        // file that is written and moved into place. IsFaulted
                                        // only changes the message and decides whether the list
                                        // reloads.
                                        if (task.Result is ExportImportBadgesCommandResult exportImportBadgesCommandResult)
                                        {
                                            mode = 2;
                                            fileStream.Write(exportImportBadgesCommandResult.FileBytes, 0, exportImportBadgesCommandResult.FileBytes.Length);
                                            fileStream.Close();
                                            fileStream.Dispose();
                                            fileStream = null;

                                            // File.Replace needs an existing target, so a new
                                            // target name is handled with File.Move instead. The
                                            // null argument means no backup copy is kept.
                                            if (File.Exists(saveFileDialog.FileName))
                                            {
                                                File.Replace(tempFile, saveFileDialog.FileName, null);
                                            }
                                            else
                                            {
                                                File.Move(tempFile, saveFileDialog.FileName);
                                            }
                                            
                                            string message = exportImportBadgesCommandResult.IsFaulted 
                                                ? LocalizationResource.Badges_Import_Errors_In_Result_File 
                                                : LocalizationResource.Badges_Import_Success;

                                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Import_Header,                                            
                                                () => message, exportImportBadgesCommandResult.IsFaulted ? ModalDialogIconType.Information : ModalDialogIconType.Warning,
                                                () => TryToShowFile(saveFileDialog.FileName));

                                            // Only a fully successful import clears the search
                                            // text and runs a new search, so the imported badges
                                            // appear.
                                            if (!exportImportBadgesCommandResult.IsFaulted)
                                            {
                                                SearchText = string.Empty; 
                                                SearchCommand.Execute();
                                            }
                                            return;
                                        }

                                        // Clears the busy and the file... 
                                        HandleBusyAndTempFile(busySource, tempFile, fileStream);
                                        // Any other result has no result file, so the temp file
                                        // has just been removed. A timeout, an argument fault or
                                        // any other fault is then reported.
                                        if (task.Result.ServiceFault is CommandTimeoutServiceFault serviceFaultByTimeout)
                                        {
                                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Import_Header,
                                                () => LocalizationResource.Badges_Import_Server_Timeout, ModalDialogIconType.Information);
                                        }
                                        else if (task.Result.ServiceFault is CommandArgumentServiceFault serviceFaultByArgument)
                                        {
                                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Import_Header,
                                                () => serviceFaultByArgument.Message, ModalDialogIconType.Information);
                                        }
                                        else // just to catch some unknown cases 
                                        {
                                            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, command.GetType().Name);
                                        }
                                    }
                                }
                                catch (Exception ex) // Result file and other exceptions on the dispatcher
                                {
                                    // Failures on the dispatcher, such as writing or moving the
                                    // result file, happen with mode 2 and so show the
                                    // cannot-create-result message.
                                    HandleImportFileExceptions(busySource, tempFile, fileStream, mode, ex);
                                }
                            });
                        });
                    }
                    catch (Exception ex) // File/stream and other exceptions
                    {
                        // Failures before the command is sent land here: reading the input (mode
                        // 1) or creating the temp file (mode 2).
                        HandleImportFileExceptions(busySource, tempFile, fileStream, mode, ex);
                    }
                }
            }
        }
        /// <summary>
        /// Used by the import's error callback. It releases the temp file and busy state, then
        /// hands the exception to the facade's handling under the command's type name.
        /// </summary>
        private void HandleImportExceptions(string busySource, string tempFile, Stream fileStream, int mode, Command command, Exception exception)
        {
            HandleBusyAndTempFile(busySource, tempFile, fileStream);
            CommandFacade.Instance.HandleKnownAndUnknownExceptions(exception, command.GetType().Name);
        }

        /// <summary>
        /// The message depends on mode. 1 gives the cannot-open-input text and any other value
        /// gives the cannot-create-result text, each followed by a blank line and the exception
        /// message.
        /// </summary>
        private void HandleImportFileExceptions(string busySource, string tempFile, Stream fileStream, int mode, Exception ex)
        {
            HandleBusyAndTempFile(busySource, tempFile, fileStream);
            string message = mode == 1 ? LocalizationResource.Badges_Import_Cannot_Open_Input_File + Environment.NewLine + Environment.NewLine + ex.Message :
                                         LocalizationResource.Badges_Import_Cannot_Create_Result_File + Environment.NewLine + Environment.NewLine + ex.Message;

            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Badges_Import_Header, () => message, ModalDialogIconType.Information);
        }

        /// <summary>
        /// Closes the stream if there is one and deletes the temp file if it exists. Delete errors
        /// are ignored so that busy is still cleared for the given source.
        /// </summary>
        private void HandleBusyAndTempFile(string busySource, string tempFile, Stream fileStream)
        {
            fileStream?.Close();
            if (!tempFile.IsNullOrEmpty() && File.Exists(tempFile))
            {
                try 
                {
                    // There could be fileIO related exceptions here
                    File.Delete(tempFile);
                }
                catch
                {
                }
            }
            SetBusy(false, busySource);
        }

        /// <summary>
        /// Starts the given file through Process.Start. The export and import success dialogs
        /// receive it as a callback.
        /// </summary>
        private void TryToShowFile(string fileName)
        {
            Process.Start(fileName);
        }

        /// <summary>
        /// Bound to the view. ExportToFile reads it to build the export command and to choose the
        /// dialog title.
        /// </summary>
        public bool IncludeExisting
        {
            get => includeExisting; 
            set => SetProperty(ref includeExisting, value);
        }
    }
}
