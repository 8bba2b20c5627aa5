/*
 * Backs a Prism view for searching, adding and deleting the device addresses (numbers) of the
 * selected site, sending a test message to an address's user and launching a device manager tool.
 * Data arrives three ways: the paged search inherited from the base search view model fills
 * deviceAddresses, facade calls load the device types and number plan when a site is selected, and
 * publish/subscribe notifications either mark the list stale or patch single items in place. Work
 * that needs the view to be visible is postponed through the needsSiteRefresh, needsRefresh and
 * needsDeviceManagerRefresh flags until OnNavigatedTo replays it. AddCommand's CanExecute runs
 * CanAdd, which revalidates the patterns into the errors dictionary exposed through
 * INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using StringExtensions = Ascom.Unite.UtilityLibrary.Extensions.StringExtensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// Exported through MEF as non-shared, so each import gets its own instance with its own
    /// subscriptions, flags and collections.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceAddressViewModel : Common.ViewModels.SearchViewModel<DeviceAddressModel, Services.DataContracts.ServiceFaults.InvalidPagingServiceFault>, INotifyDataErrorInfo, ServiceFaults.INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Service names are compared case-insensitively with the selected device type's category
        /// service, to pick NumberDescription and to decide AddDeviceIds.
        /// </summary>
        private const string ServiceWctp = "WCTP";
        /// <summary>
        /// Upper bound passed to the pattern expansion helpers when number and device id patterns
        /// are validated and counted.
        /// </summary>
        private const int AddingMaxNumbers = 100;
        private const string ServiceMyco = "WS";
        private const string ServiceDect = "DECT";
        private const string ServiceWlan = "WLAN";
        private const string ServiceS900 = "S900";
        private const string ServiceOap = "OAP";
        private const string ServiceOaj = "OAJ";
        private const string ServiceTap = "TAP";
        private const string ServiceEspa = "ESPA";
        private const string ServiceEcg = "ECG";
        private const string ServiceMailgate = "mailgate";
        private const string ServiceUsdtest = "USDtest";
        private const string ServiceEventHandler = "EventHandler";
        private const string ServiceAscii = "ASCII";
        private const string ServiceAxess = "Axess";

        /// <summary>
        /// Device type ids that GetDeviceType maps to DeviceTypeEnum values; new Guid parses them
        /// regardless of letter case, so the lowercase constant compares the same way as the
        /// others.
        /// </summary>
        private const string GuidFixedDevice = "F11C11EF-6A67-4070-A351-157260396F56";
        private const string GuidMailDevice = "9A5B929C-E286-46CD-B3D6-D1A5193B0E2B";
        private const string GuidGsmPhone = "7640A1BD-BC0E-40DA-A1BB-E1BACCA1C026";
        private const string GuidSmartDevice = "e602430e-41ca-4c62-a467-5e4919dc35b0";
        private const string GuidMyco3 = "8921C1DB-9AEA-41D6-A7E0-4EE63348A541";

        /// <summary>
        /// NumberpatternField is a switch label in Validate; the other names are the
        /// DeviceAddressModel properties whose edits UpdateDeviceAddress sends to the server.
        /// </summary>
        private const string NumberpatternField = "NumberPattern";
        private const string InputNumberField = "InputNumber";
        private const string CallIdField = "CallId";
        private const string LocalNumberField = "LocalNumber";
        private const string PublicNumberField = "PublicNumber";
        private const string NumberAddressField = "NumberAddress";

        /// <summary>
        /// Localized strings are looked up by key here, mostly through GetStringSafe.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Validation messages per property name for INotifyDataErrorInfo; HasErrors counts keys,
        /// so RemoveError drops the whole key rather than emptying its list.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Device types with categories of the current site; the view source over it is filtered by
        /// FilterCallback, and its current item is the type AddCommand adds numbers for.
        /// </summary>
        private readonly ObservableCollection<DeviceTypeWithCategoryModel> deviceTypeWithCategories = new ObservableCollection<DeviceTypeWithCategoryModel>();
        private readonly CollectionViewSource deviceTypesWithCategoriesViewSource = new CollectionViewSource();

        /// <summary>
        /// Current search page; Refresh(items, state) refills it and hooks UpdateDeviceAddress on
        /// each item.
        /// </summary>
        private readonly CollectionViewSource deviceAddressViewSource = new CollectionViewSource();
        private readonly ObservableCollection<DeviceAddressModel> deviceAddresses = new ObservableCollection<DeviceAddressModel>();

        /// <summary>
        /// Filter used when no search filter has been received and after ShowAll; Search writes the
        /// site's server endpoint into whichever filter object is current, this one included.
        /// </summary>
        private readonly DeviceAddressSearchFilterModel defaultSearchFilter = new DeviceAddressSearchFilterModel() { IncludePersonalDevicesWhenFilteringByOrganization = true };

        private int createdNumbers;
        private bool showCreatedNumbersFeedback;
        private bool showSearchResultFeedback;

        private SiteModel site;
        private OrganizationModel organization;

        /// <summary>
        /// Set through the converters' protect callback while server data is projected into
        /// existing models; UpdateDeviceAddress ignores property changes while it is true, so
        /// projected values are not written back to the server.
        /// </summary>
        private bool subscribeUpdating;

        /// <summary>
        /// Loaded asynchronously in SiteSelected; AddCommand cannot execute while it is null.
        /// </summary>
        private NumberPlanModel numberPlan;
        private DeviceAddressKindModel numberType;
        private string deviceIdPattern;
        private string numberPattern;
        private FeedbackType addNumberFeedbackType;
        private string addNumberFeedbackText;

        private bool isWorking;

        /// <summary>
        /// isNavigatedTo tracks whether the view is shown; the needs* flags record work postponed
        /// while it is not, and OnNavigatedTo replays them.
        /// </summary>
        private bool isNavigatedTo;
        private bool needsSiteRefresh;
        private bool needsRefresh;
        private bool needsDeviceManagerRefresh;

        private bool showSendTestMessageInfoFeedback;
        private bool showSendTestMessageOkFeedback;
        private bool showSendTestMessageErrorFeedback;
        private string sendTestMessageResult;

        /// <summary>
        /// Built by SetupDeviceManager; an empty or null value disables StartDeviceManagerCommand.
        /// </summary>
        private string deviceManagerLoadUrl;

        /// <summary>
        /// Test messages sent from this view, keyed by message id, kept until their first status
        /// notification arrives.
        /// </summary>
        private Dictionary<int, UniteMessageModel> sentUniteMessages;

        /// <summary>
        /// Category service of the current device type, or empty when no device type is current;
        /// read by AddDeviceIds.
        /// </summary>
        private string currentDeviceTypeWithCategoryService;

        /// <summary>
        /// Filter of the last search; null until a search event or ShowAll, and Search falls back
        /// to defaultSearchFilter while it is null.
        /// </summary>
        private DeviceAddressSearchFilterModel currentSearchFilter;

        /// <summary>
        /// Value of the CentralContacts/MobilePhonebookNumber platform setting, or empty; Validate
        /// rejects number patterns whose expansion contains it.
        /// </summary>
        private string mobilePhonebookNumber;

        private string deviceManagerToolTip;

        /// <summary>
        /// Organizations picked in the view; only the first is used as the organization for adding,
        /// and every change re-evaluates AddCommand.
        /// </summary>
        public ObservableCollection<OrganizationModel> SelectedOrganizations { get; } = new ObservableCollection<OrganizationModel>();

        /// <summary>
        /// Wires event aggregator and publish/subscribe handlers, builds the commands, hooks both
        /// view sources and finally calls SiteSelected with the last selected site, which only sets
        /// needsSiteRefresh because the view has not been navigated to yet.
        /// </summary>
        [ImportingConstructor]
        public DeviceAddressViewModel(
            IEventAggregator eventAggregator,
            LastServerEndpointSelectedEvent lastEndpointSelectedEvent,
            LastSiteSelectedEvent lastSiteSelectedEvent) : base(new[] { 10, 20, 50, 100 }, 1)
        {
            this.eventAggregator = eventAggregator;
            // force refresh, since site filter is not given
            needsRefresh = true;

            // Collects the service faults that FaultsChanged exposes; it exists before any command
            // can add faults.
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Starts from the site chosen before this instance existed, taken from the event
            // payload.
            site = lastSiteSelectedEvent.Payload;

            // FirstOrDefault gives null once all organizations are removed, which makes CanAdd
            // fail for the kinds that require an organization.
            SelectedOrganizations.CollectionChanged += delegate
            {
                organization = SelectedOrganizations.FirstOrDefault();
                AddCommand.RaiseCanExecuteChanged();
            };

            ShowCreatedNumbersFeedback = false;

            eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(ServerEndpointSelected);
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);

            // The event carries search text and filter; this instance also publishes it in
            // SendClearSearchTextField, so its own handler runs for those publications too.
            eventAggregator.GetEvent<DeviceAddressSearchEvent>().Subscribe(OnDeviceAddressSearch);

            eventAggregator.GetEvent<Common.CompositeEvents.SystemSetupNavigationEvent>().Subscribe(OnSystemSetupNavigation);
            
            AddNumberFeedbackType = FeedbackType.Information;

            // instance used for sending test message
            sentUniteMessages = new Dictionary<int, UniteMessageModel>();

            // This command has no CanExecute, so it stays enabled; SendTestMessageExecute returns
            // early when the first selected address has no user.
            SendTestMessageCommand = new DelegateCommand<IEnumerable<DeviceAddressModel>>(SendTestMessageExecute);

            // Enabled only once SetupDeviceManager has produced a non-empty load URL; that method
            // raises CanExecuteChanged after changing it.
            StartDeviceManagerCommand = new DelegateCommand(StartDeviceManagerAction, () => !String.IsNullOrEmpty(deviceManagerLoadUrl));
            // Category changes matter only for the current site: they mark the list stale and hide
            // the created-numbers feedback.
            PublishSubscribeFacade.Instance.Subscribe("Cateogories updated 34AFE3E8-2230-4C48-B1E1-C6EC8813C58B", data =>
            {
                var notification = CategoryNotification.Parse(data);
                if (site != null && notification.SiteId == site.Id)
                {
                    NeedsRefresh = true;
                    ShowCreatedNumbersFeedback = false;
                }
            });

            // Added or updated addresses from any originator only mark the list stale; the next
            // navigation to the view runs the search.
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressAdded D87DC606-CDB7-4147-8026-86201DE9F2D0", data =>
            {
                NeedsRefresh = true;
            });

            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressUpdated A26EB71C-C669-4E53-8F98-733AE5019C9A", data =>
            {
                NeedsRefresh = true;
            });

            // Deletions made by this session are skipped, since DeleteCommand already searches
            // again; other deletions mark the list stale only when the deleted id is on the shown
            // page.
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                var originatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
                if (data.OriginatorId == originatorId)
                {
                    return;
                }

                var notification = DeviceAddressNotification.Parse(data);
                if (deviceAddresses.SingleOrDefault(item => item.Id == notification.DeviceAddressId) != null)
                {
                    NeedsRefresh = true;
                }
            });

            //Individual
            PublishSubscribeFacade.Instance.Subscribe("PersonalDeviceAddressesAdded 68811A83-2224-46B9-92B2-6E1927B07E33", HandleNewNumberAddress);

            //Function
            PublishSubscribeFacade.Instance.Subscribe("FunctionalDeviceAddressesAdded BDDDBF77-3E49-4412-9416-A2C2EFACC299", HandleNewNumberAddress);

            //Shared
            PublishSubscribeFacade.Instance.Subscribe("SharedDeviceAddressesAdded 9DA362EB-20E6-4FB5-B871-E14111037DA3", HandleNewNumberAddress);

            //Fixed
            PublishSubscribeFacade.Instance.Subscribe("FixedDeviceAddressesAdded 51BC7738-480A-4C2C-95AA-A307D8F90EDA", HandleNewNumberAddress);

            // Reloads one updated address from the server and copies it into the existing model,
            // so bindings to that object see the new values without a new search; the stale flag
            // is still set afterwards.
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                var notification = DeviceAddressNotification.Parse(data);
                var deviceAddress = deviceAddresses.SingleOrDefault(item => item.Id == notification.DeviceAddressId);
                if (deviceAddress != null && site != null)
                {
                    SystemSetupFacade.Instance.GetDeviceAddress(deviceAddress.Id, site).ContinueWith(task =>
                    {
                        DeviceAddressConverter.Project(task.Result, deviceAddress, protect => subscribeUpdating = protect);
                        NeedsRefresh = true;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            });

            // A deleted device type triggers a full reload of the type list for the current site.
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", data => { RefreshDeviceTypeWithCategories(); });

            // New device types of the current site are appended unsorted, and the filter is
            // reapplied so they show only when they match NumberType.
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", data =>
            {
                var notification = DeviceTypeWithCategoryNotification.Parse(data);
                if (site != null && site.Id == notification.SiteId)
                {
                    SystemSetupFacade.Instance.GetDeviceTypeWithCategory(notification.DeviceTypeWithCategoryId, site).ContinueWith(task =>
                    {
                        deviceTypeWithCategories.Add(task.Result);
                        FilterDeviceType();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            });

            // Updates to a type and changes to its shared users both reproject the type in place
            // through Updated.
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", Updated);

            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategorySharedUsersChanged B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", Updated);

            // Status updates for messages; OnTestMessageStatusUpdated ignores those for messages
            // not sent from this view.
            PublishSubscribeFacade.Instance.Subscribe("UpdateMessageStatusTopic CBD04642-F186-4936-AB28-77AA2C576E57", OnTestMessageStatusUpdated);

            // Role and setting changes can move the device manager host or change the reserved
            // phonebook number.
            PublishSubscribeFacade.Instance.Subscribe("ModuleRoleAdded 40CDDC45-2FAF-4ADD-A382-767078008202", ModuleRolesChanged);

            PublishSubscribeFacade.Instance.Subscribe("ModuleRoleDeleted 40CDDC45-2FAF-4ADD-A382-767078008202", ModuleRolesChanged);

            PublishSubscribeFacade.Instance.Subscribe("SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", SettingsChanged);

            PublishSubscribeFacade.Instance.Subscribe("SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7", SettingsChanged);

            // Clears the text and filters, runs the search again, then publishes the empty text
            // and default filter so the search field clears; because this instance subscribes to
            // that event, OnDeviceAddressSearch also runs a search with them.
            ShowAllCommand = new DelegateCommand(() =>
            {
                SearchText = string.Empty;
                currentSearchFilter = defaultSearchFilter;
                ReSearchCommand.Execute();
                SendClearSearchTextField();
            });

            // Adds numbers from NumberPattern (and DeviceIdPattern) for the selected device type
            // in the current site's number plan. The error callback turns known service faults
            // into feedback text, the first continuation searches for the new numbers on success,
            // and the last one ends the busy state in every case.
            AddCommand = new DelegateCommand(() =>
            {
                IsWorking = true;
                
                // The selected device type is the current item of the filtered view, not a
                // separately stored field.
                DeviceTypeWithCategoryModel device = deviceTypesWithCategoriesViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;

                // The same three conditions are part of the command's CanExecute.
                if (site != null && device != null && numberPlan != null)
                {
                    SystemSetupFacade.Instance.AddDeviceAddressesAndDeviceIds(NumberPattern, DeviceIdPattern, NumberType, device, numberPlan, organization, exception =>
                    {
                        // Default feedback when no known fault type matches; each check below
                        // replaces text and type, and since an exception has a single type, at
                        // most one of them applies.
                        var feedbackText = resourceManager.GetStringSafe("DeviceAddress.NumberPlan.AddDeviceAddress.Unknown_Error");
                        var feedbackType = FeedbackType.Error;

                        var deviceAddressIsNotUnique = exception as FaultException<Services.DataContracts.ServiceFaults.DeviceAddressNotUniqueServiceFault>;
                        if (deviceAddressIsNotUnique != null)
                        {
                            var detail = deviceAddressIsNotUnique.Detail;
                            // Example: with 3 conflicts not listed, the localized "and X more"
                            // template formatted with 3 is appended after a space to the listed
                            // conflicting numbers before they go into the warning text.
                            if (detail.NotListedConflictingInputNumbersCount > 0)
                            {
                                var andXMore = string.Format(resourceManager.GetStringSafe("DeviceAddress.NumberPlan.AddDeviceAddress.AndXMore_Template"), detail.NotListedConflictingInputNumbersCount);
                                detail.ConflictingInputNumbers = detail.ConflictingInputNumbers + " " + andXMore;
                            }

                            feedbackText = string.Format(resourceManager.GetStringSafe("DeviceAddress.NumberPlan.AddDeviceAddress.DeviceAddressNotUniqueFault_Template"), detail.ConflictingInputNumbersCount, detail.ConflictingInputNumbers);
                            feedbackType = FeedbackType.Warning;
                        }
                        else if (exception is FaultException<Services.DataContracts.ServiceFaults.PropertyNotUniqueServiceFault>)
                        {
                            feedbackText = string.Format(resourceManager.GetStringSafe("DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdentifiersNotUniqueFault_Template"), ((FaultException<Services.DataContracts.ServiceFaults.PropertyNotUniqueServiceFault>)exception).Detail.ConflictingIdentifiers);
                            feedbackType = FeedbackType.Warning;
                        }

                        if (exception is FaultException<Services.DataContracts.ServiceFaults.ModuleCommunicationServiceFault>)
                        {
                            feedbackText = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleCommunicationServiceFault");
                            feedbackType = FeedbackType.Warning;
                        }

                        var moduleOperation = exception as FaultException<Services.DataContracts.ServiceFaults.ModuleOperationServiceFault>;
                        if (moduleOperation != null)
                        {
                            string additionalInformation;
                            // Statuses 101, 103, 108 and 105 each select their own resource
                            // template and any other status the generic one; the status is passed
                            // as format argument, so the template can show it.
                            switch (moduleOperation.Detail.OperationStatus)
                            {
                                case 101:
                                    additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_OtherConnected");
                                    break;
                                case 103:
                                    additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_InternalError");
                                    break;
                                case 108:
                                    additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_CapacityLimitReached");
                                    break;
                                case 105:
                                    additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_ItemExists");
                                    break;
                                default:
                                    additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_Generic");
                                    break;
                            }
                            feedbackText = string.Format(CultureInfo.CurrentUICulture, additionalInformation, moduleOperation.Detail.OperationStatus);
                            feedbackType = FeedbackType.Warning;
                        }
                        FaultException<Services.DataContracts.ServiceFaults.LicenseValidationServiceFault> licenseValidation = exception as FaultException<Services.DataContracts.ServiceFaults.LicenseValidationServiceFault>;
                        if (licenseValidation != null)
                        {
                            // A positive Count selects the count message, otherwise the general
                            // license message; both are warnings.
                            if (licenseValidation.Detail.Count > 0)
                            {
                                feedbackText = resourceManager.GetStringSafe("DeviceAddressViewModel_LicenseValidationFault_Count");
                                feedbackType = FeedbackType.Warning;
                            }
                            else
                            {
                                feedbackText = resourceManager.GetStringSafe("DeviceAddressViewModel_LicenseValidationFault_General");
                                feedbackType = FeedbackType.Warning;
                            }
                        }

                        if (exception is FaultException<Services.DataContracts.ServiceFaults.OrganizationScopeServiceFault>)
                        {
                            feedbackText = resourceManager.GetStringSafe("DeviceAddressViewModel_OrganizationScopeServiceFault_General");
                            feedbackType = FeedbackType.Warning;
                        }

                        if (exception is FaultException<Services.DataContracts.ServiceFaults.UserModuleAuthorizationScopeServiceFault>)
                        {
                            feedbackText = resourceManager.GetStringSafe("DeviceAddressViewModel_UserModuleAuthorizationScopeServiceFault_General");
                            feedbackType = FeedbackType.Warning;
                        }

                        if (exception is FaultException<Services.DataContracts.ServiceFaults.PrefixCallIdCollisionServiceFault>)
                        {
                            feedbackText = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserCallIdCollideWithModulePrefix");
                            feedbackType = FeedbackType.Warning;
                        }

                        // Feedback is set through the dispatcher, and CreatedNumbers is reset to 0
                        // for a failed add.
                        Dispatcher.BeginInvoke(() =>
                        {
                            AddNumberFeedbackType = feedbackType;
                            AddNumberFeedbackText = feedbackText;
                            CreatedNumbers = 0;
                            ShowCreatedNumbersFeedback = true;
                        });

                        // Every path through this callback returns true.
                        return true;
                    }).ContinueWith(task =>
                    {
                        // Runs on the UI context after the add task ends, faulted or not; only a
                        // successful add clears feedback, empties the list and searches for the
                        // new numbers.
                        if (!task.IsFaulted)
                        {
                            ClearFeedback();
                            Refresh();

                            // A plain number is searched as a one-number range without "+":
                            // "+4612" parses with its leading sign and becomes "4612-4612".
                            // Anything that does not parse, such as "100-110" (thousands
                            // separators are excluded from the styles), gets a trailing comma
                            // unless it already has one, giving "100-110,".
                            decimal decimalNumber;
                            string pattern;
                            if (decimal.TryParse(NumberPattern, NumberStyles.Number & ~NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out decimalNumber))
                            {
                                pattern = string.Format(CultureInfo.InvariantCulture, "{0}-{0}", NumberPattern.Replace("+", string.Empty));
                            }
                            else
                            {
                                pattern = NumberPattern + (NumberPattern.Contains(",") ? string.Empty : ",");
                            }

                            // The search uses the pattern the user typed, so it runs before
                            // NumberPattern is cleared; the two clears also re-evaluate
                            // AddCommand.
                            SearchQueryCommand.Execute(pattern);

                            NumberPattern = null;
                            DeviceIdPattern = null;
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(
                        completed =>
                        {
                            // Chained after the success step so it runs last; this feedback flag
                            // is queued on the dispatcher after the hide queued by ClearFeedback,
                            // so the created-numbers feedback ends up visible on both paths.
                            IsWorking = false;
                            Dispatcher.BeginInvoke(() =>
                            {
                                ShowCreatedNumbersFeedback = true;
                            });
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }, () => site != null && deviceTypesWithCategoriesViewSource.View.CurrentItem != null && numberPlan != null && CanAdd());

            // Deletes the selected addresses on the current site. An in-use fault becomes a
            // warning explaining the reason, other module faults go through
            // HandleModuleServiceFault, and a successful delete runs the current search again.
            DeleteCommand = new DelegateCommand<IEnumerable<DeviceAddressModel>>(selectedDeviceAddresses =>
            {
                IsWorking = true;
                ClearFeedback();

                SystemSetupFacade.Instance.DeleteDeviceAddresses(selectedDeviceAddresses.Select(x => x.Id), site, exception =>
                {
                    var deviceAddressInUse = exception as FaultException<Services.DataContracts.ServiceFaults.DeviceAddressInUseServiceFault>;
                    if (deviceAddressInUse != null)
                    {
                        string message;
                        // The reason is cast to DeviceAddressInUseReasonModel; values without a
                        // case use the generic in-use message.
                        switch ((DeviceAddressInUseReasonModel)deviceAddressInUse.Detail.Reason)
                        {
                            case DeviceAddressInUseReasonModel.UserMainDevice:
                                var user = deviceAddressInUse.Detail.User;
                                // Null-conditional access yields " " for a missing user, so the
                                // template still formats.
                                var userName = user?.FirstName + " " + user?.LastName;
                                message = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_UserMainDevice"), userName);
                                break;
                            case DeviceAddressInUseReasonModel.MessagingGroup:

                                // Group names are listed comma separated when the fault carries
                                // groups; otherwise a message without details is used.
                                if (deviceAddressInUse.Detail.MessagingGroups.Any())
                                {
                                    var messagingGroupNames = deviceAddressInUse.Detail.MessagingGroups.Select(item => item.Name);
                                    var baseMessage = resourceManager.GetStringSafe("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup_WithDetails");
                                    message = string.Format(CultureInfo.CurrentUICulture, baseMessage, string.Join(", ", messagingGroupNames));
                                }
                                else
                                {
                                    message = resourceManager.GetStringSafe("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup");
                                }
                                
                                break;
                            case DeviceAddressInUseReasonModel.Assign:
                                // Builds a multi-line English message with a section for each
                                // non-empty list: work shifts, assignment areas with an active
                                // shift, and catch net procedures, each section followed by a
                                // blank line.
                                var infoBuilder = new StringBuilder();
                                infoBuilder.AppendLine("One or more devices are used in assignments in Unite Assign.");

                                // NullAsEmpty lets a null list count as empty in the check; the
                                // loop runs only when the list has items.
                                if (deviceAddressInUse.Detail.WorkShifts.NullAsEmpty().Any())
                                {
                                    infoBuilder.AppendLine("In the following work shifts:");
                                    foreach (var workShift in deviceAddressInUse.Detail.WorkShifts)
                                    {
                                        var assignmentAreaDescription = StringExtensions.Args("{0}/{1}", workShift.AssignmentArea.Organization.ParentName, workShift.AssignmentArea.Organization.Name);
                                        // Base work shifts are listed as location/event
                                        // assignments instead of by shift name.
                                        if (workShift.IsBase)
                                        {
                                            infoBuilder.AppendLine(StringExtensions.Args("{0}: location/event assignments", assignmentAreaDescription));
                                        }
                                        else
                                        {
                                            infoBuilder.AppendLine(StringExtensions.Args("{0}: {1}", assignmentAreaDescription, workShift.Name));
                                        }
                                    }
                                    infoBuilder.AppendLine();
                                }
                                
                                if (deviceAddressInUse.Detail.AssignmentAreasWhereActive.NullAsEmpty().Any())
                                {
                                    infoBuilder.AppendLine("In the active work shift for the following units:");
                                    foreach (var assignmentArea in deviceAddressInUse.Detail.AssignmentAreasWhereActive)
                                    {
                                        infoBuilder.AppendLine(StringExtensions.Args("{0}/{1}", assignmentArea.Organization.ParentName, assignmentArea.Organization.Name));
                                    }
                                    infoBuilder.AppendLine();                                    
                                }
                                
                                if (deviceAddressInUse.Detail.CatchNetProcedures.NullAsEmpty().Any())
                                {
                                    infoBuilder.AppendLine("In the catch net for the following units:");
                                    foreach (var catchnetProcedure in deviceAddressInUse.Detail.CatchNetProcedures)
                                    {
                                        infoBuilder.AppendLine(StringExtensions.Args("{0}/{1}: {2}", catchnetProcedure.Organization.ParentName, catchnetProcedure.Organization.Name, catchnetProcedure.Event.Name));
                                    }
                                    infoBuilder.AppendLine();
                                }
                                
                                message = infoBuilder.ToString();
                                break;
                            default:
                                message = resourceManager.GetStringSafe("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault");
                                break;
                        }
                        // The warning is stored under the key DeviceServiceFault and reported
                        // through FaultsChanged; returning here skips HandleModuleServiceFault.
                        ServiceFaultInfoHandler.AddFault("DeviceServiceFault", new ServiceFaultInfo(ServiceFaultKind.Warning, message));
                        return true;
                    }

                    // True for module communication and module operation faults, false for any
                    // other exception.
                    return HandleModuleServiceFault("DeviceServiceFault", exception);
                }).ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            ReSearchCommand.Execute();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed =>
                    {
                        IsWorking = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            });

            // CollectionViewSource creates its View from Source, so Source is set before the view
            // is read and hooked.
            deviceAddressViewSource.Source = deviceAddresses;

            deviceAddressViewSource.View.CurrentChanged += (sender, args) =>
            {
            };

            deviceTypesWithCategoriesViewSource.Source = deviceTypeWithCategories;

            // When the chosen device type changes, AddCommand is re-evaluated, the category's
            // service is stored for AddDeviceIds, and NumberDescription is set from the service
            // name.
            deviceTypesWithCategoriesViewSource.View.CurrentChanged += (sender, args) =>
            {

                RaiseCanExecute();

                var deviceTypeWithCategory = deviceTypesWithCategoriesViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;
                if (deviceTypeWithCategory != null)
                {
                    var service = deviceTypeWithCategory.Category.Service;

                    currentDeviceTypeWithCategoryService = service;

                    // The checks run in sequence and ignore case; a service matching none leaves
                    // NumberDescription at its previous value, though the change notification
                    // below is still raised.
                    if (String.Equals(service, ServiceDect, StringComparison.InvariantCultureIgnoreCase))
                    {
                        NumberDescription = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionDectField;
                    }
                    if (String.Equals(service, ServiceWlan, StringComparison.InvariantCultureIgnoreCase))
                    {
                        NumberDescription = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionWlanField;
                    }
                    if (String.Equals(service, ServiceS900, StringComparison.InvariantCultureIgnoreCase) )
                    {
                        NumberDescription = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionS900Field;
                    }
                    if (String.Equals(service, ServiceMyco, StringComparison.InvariantCultureIgnoreCase))
                    {
                        NumberDescription = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionMycoField;
                    }

                    // All of these services share one description text.
                    if (String.Equals(service, ServiceOap, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceUsdtest, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceAscii, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceEventHandler, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceOaj, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceTap, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceEspa, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceEcg, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceAxess, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceMailgate, StringComparison.InvariantCultureIgnoreCase)
                        || String.Equals(service, ServiceWctp, StringComparison.InvariantCultureIgnoreCase)
                        )
                    {
                        NumberDescription = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionOapField;
                    }

                    OnPropertyChanged(() => NumberDescription);
                }
                else
                {
                    // With no current item the service is empty, which keeps AddDeviceIds false.
                    currentDeviceTypeWithCategoryService = string.Empty;
                }

                OnPropertyChanged("AddDeviceIds");
            };

            // Runs while isNavigatedTo is still false, so it only stores the site and sets
            // needsSiteRefresh; loading waits for OnNavigatedTo.
            SiteSelected(site);

            SetMobilePhonebookNumber();
            CreatedNumbers = 0;
            ShowCreatedNumbersFeedback = false;
        }

        /// <summary>
        /// Reads the CentralContacts/MobilePhonebookNumber platform setting synchronously by
        /// waiting on the query result; the first item is cast to
        /// ApplicationSettingAddOrUpdateLiteCommand, and a missing item or value gives an empty
        /// string.
        /// </summary>
        private void SetMobilePhonebookNumber()
        {
            var query = new ApplicationSettingLiteQuery(Services.DataContracts.Constants.PlatformApplicationIdentifierGuid, "CentralContacts", "MobilePhonebookNumber", false);
            this.mobilePhonebookNumber = ((ApplicationSettingAddOrUpdateLiteCommand)(CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(query).Result.Items?.FirstOrDefault()))?.StringValue ?? string.Empty;
        }

        /// <summary>
        /// This callback will fire when a device type gets updated
        /// </summary>
        private void Updated(NotificationData data)
        {
            // Only types already in the list are refreshed: the type is fetched with the site of
            // its own category's module, projected into the existing object, and the filter is
            // reapplied so a changed type may appear or disappear.
            var notification = DeviceTypeWithCategoryNotification.Parse(data);
            var deviceTypeWithCategory = deviceTypeWithCategories.SingleOrDefault(item => item.Id == notification.DeviceTypeWithCategoryId);
            if (deviceTypeWithCategory != null)
            {
                SystemSetupFacade.Instance.GetDeviceTypeWithCategory(notification.DeviceTypeWithCategoryId, deviceTypeWithCategory.Category.Module.Site).ContinueWith(task =>
                {
                    DeviceTypeWithCategoryConverter.Project(task.Result, deviceTypeWithCategory, protect => subscribeUpdating = protect);
                    FilterDeviceType();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

        }

        /// <summary>
        /// Invoked when settings have been changed
        /// </summary>
        private void SettingsChanged(NotificationData data)
        {
            var settingData = SettingsNotification.Parse(data);
            // Only platform settings are considered; category and key names are compared
            // case-insensitively by lowering both sides.
            if (settingData.ApplicationIdentifier == Services.DataContracts.Constants.PlatformApplicationIdentifierGuid)
            {
                if (settingData.CategoryKey.ToLower() == "ha".ToLower())
                {
                    // A multi-setting notification counts for any key in the category, a single
                    // update only for MasterNodeHostName, which SetupDeviceManager reads for
                    // platform-server hosts.
                    if (settingData.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7"
                        || (settingData.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && settingData.Key.ToLower() == "MasterNodeHostName".ToLower()))
                    {
                        // Device manager setup runs now when the view is shown, otherwise on the
                        // next navigation.
                        if (isNavigatedTo)
                        {
                            SetupDeviceManager(this.site);
                        }
                        else
                        {
                            needsDeviceManagerRefresh = true;
                        }
                    }
                }

                if (settingData.CategoryKey.ToLower() == "CentralContacts".ToLower())
                {
                    // The same topic and key rule applies to the phonebook number, which is
                    // reloaded at once whether or not the view is shown.
                    if (settingData.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7"
                        || (settingData.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && settingData.Key.ToLower() == "MobilePhonebookNumber".ToLower()))
                    {
                        this.SetMobilePhonebookNumber();
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when roles have been changed
        /// </summary>
        private void ModuleRolesChanged(NotificationData data)
        {
            var roleData = ModuleRoleNotification.Parse(data);
            // Only changes to the DeviceManager role can move the device manager host.
            var isHostRole = roleData.RoleKey == ModuleRoleDataContract.RoleKeys.DeviceManager.Key;
            if (isHostRole)
            {
                if (isNavigatedTo)
                {
                    SetupDeviceManager(this.site);
                }
                else
                {
                    needsDeviceManagerRefresh = true;
                }
            }
        }

        /// <summary>
        /// Tells how the device manager will be started or why it cannot be; set by
        /// SetupDeviceManager.
        /// </summary>
        public string DeviceManagerToolTip
        {
            get { return deviceManagerToolTip; }
            set { SetProperty(ref this.deviceManagerToolTip, value, "DeviceManagerToolTip"); }
        }

        /// <summary>
        /// Called when start device manager button is pressed
        /// </summary>
        private void StartDeviceManagerAction()
        {
            // A .jnlp address is started through javaws with quotes stripped from it and the whole
            // address wrapped in quotes, so it arrives as one argument; any other address goes to
            // Process.Start, which opens it with its associated handler.
            if (!String.IsNullOrEmpty(deviceManagerLoadUrl))
            {
                try
                {
                    if (deviceManagerLoadUrl.EndsWith(".jnlp"))
                    {
                        Process.Start("javaws", "\"" + deviceManagerLoadUrl.Replace("\"", string.Empty) + "\"");
                    }
                    else
                    {
                        // This is for any web url.
                        Process.Start(deviceManagerLoadUrl);
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // A missing program or handler raises Win32Exception, which is shown as an
                    // information dialog instead of propagating.
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "DeviceAddressViewModel_CannotStartDeviceManager_Title", "DeviceAddressViewModel_CannotStartDeviceManager_Statement", ModalDialogIconType.Information);
                }
            }

        }

        /// <summary>
        /// Raised by RaiseErrorsChanged when a property's validation messages change.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Forwards subscriptions to ServiceFaultInfoHandler, so listeners see the faults that
        /// DeleteCommand and HandleModuleServiceFault add.
        /// </summary>
        public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
        {
            add { ServiceFaultInfoHandler.FaultsChanged += value; }
            remove { ServiceFaultInfoHandler.FaultsChanged -= value; }
        }

        /// <summary>
        /// Set by notifications and cleared by Search and OnNavigatedTo, which runs SearchCommand
        /// while it is set.
        /// </summary>
        public bool NeedsRefresh
        {
            get { return needsRefresh; }
            set
            {
                needsRefresh = value;
                OnPropertyChanged(() => NeedsRefresh);
            }
        }

        private ServiceFaultInfoHandler serviceFaultInfoHandler;
        public ServiceFaultInfoHandler ServiceFaultInfoHandler
        {
            get => this.serviceFaultInfoHandler;
            private set => this.serviceFaultInfoHandler = value;
        }
        
        /// <summary>
        /// Send test message from device menu using the UniteMessagingViewModel
        /// </summary>
        /// <param name="deviceAddressModels"></param>
        private void SendTestMessageExecute(IEnumerable<DeviceAddressModel> deviceAddressModels)
        {
            // Old feedback is cleared first; the clearing is queued on the dispatcher.
            ClearFeedback();

            // A new messaging view model is used for each send; OnTestMessageSent is attached
            // before sending so the generated message id can be captured.
            UniteMessagingViewModel uniteViewModel = new UniteMessagingViewModel();
            uniteViewModel.MessageSent += OnTestMessageSent;

            uniteViewModel.Recipients = new ObservableCollection<UniteMessageRecipientModel>();
            DeviceAddressModel selectedDeviceAddressModel = deviceAddressModels.FirstOrDefault();
            
            // Only the first selected address is used, and nothing is sent when it is missing or
            // has no user.
            if (selectedDeviceAddressModel?.User == null)
            {
                return;
            }

            uniteViewModel.MessageTitle = "Test message to " + selectedDeviceAddressModel.CallId;
            uniteViewModel.SentFrom = "Sent from Unite Admin";

            uniteViewModel.Recipients.Add(new UniteMessageRecipientModel()
            {
                User = selectedDeviceAddressModel.User
            });
                       
            // Needs a selected site; the message goes out through the messaging view model's
            // SendCommand.
            uniteViewModel.Site = this.site;
            uniteViewModel.Site.ServerEndpoint = this.site.ServerEndpoint;
            uniteViewModel.SendCommand.Execute();
        }

        /// <summary>
        /// In order to update test message status we need the UniteMessageId, which is generated by the UniteMesageSendCommand
        /// the command has a event that will be fired when that UniteMessageId has been generated,
        /// We store all messages in the sentUniteMessages dictionary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTestMessageSent(object sender, UniteMessageSendEventArgs e)
        {
            // Messages without recipients are not tracked; a repeated id replaces the stored
            // message.
            if (e.MessageModel.Recipients.Any())
            {
                if (!sentUniteMessages.ContainsKey(e.MessageModel.Id))
                {
                    sentUniteMessages.Add(e.MessageModel.Id, e.MessageModel);
                }
                else
                {
                    sentUniteMessages[e.MessageModel.Id] = e.MessageModel;
                }

                // Only the first space-separated part of the first recipient's call id is shown,
                // so "1234 x" appears as "1234".
                var callId = e.MessageModel.Recipients.First().CallId.Split(' ').FirstOrDefault();

                SendTestMessageResult = string.Format(resourceManager.GetStringSafe("UniteMessageSendingTestMessage"), callId);
                ShowSendTestMessageInfoFeedback = true;
                ShowSendTestMessageOkFeedback = false;
                ShowSendTestMessageErrorFeedback = false;
            }
        }

        private void OnTestMessageStatusUpdated(NotificationData obj)
        {
            var notification = UniteMessageNotification.Parse(obj);
            // Only messages sent from this view are handled.
            if (!sentUniteMessages.ContainsKey(notification.UniteMessageId))
            {
                return;
            }

            // The recipient whose call id equals the notification's gets the status; 200 shows the
            // OK feedback and any other code the error feedback.
            foreach (var messageRecipient in sentUniteMessages[notification.UniteMessageId].Recipients)
            {
                if (messageRecipient.CallId == notification.CallId)
                {
                    messageRecipient.UsdResponseCode = notification.Status;
                    var callId = messageRecipient.CallId.Split(' ').FirstOrDefault();

                    // Codes 420, 421, 423 and 426 have their own templates; any other code uses a
                    // template that also receives the code.
                    switch (messageRecipient.UsdResponseCode)
                    {
                        case 200:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_200"), callId);
                            break;
                        case 420:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_420"), callId);
                            break;
                        case 421:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_421"), callId);
                            break;
                        case 423:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_423"), callId);
                            break;
                        case 426:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_426"), callId);
                            break;
                        default:
                            SendTestMessageResult = String.Format(resourceManager.GetStringSafe("UniteMessageStatus_Other"), callId, messageRecipient.UsdResponseCode);
                            break;
                    }

                    ShowSendTestMessageInfoFeedback = false;
                    ShowSendTestMessageOkFeedback = false;
                    ShowSendTestMessageErrorFeedback = false;

                    if (messageRecipient.UsdResponseCode == 200)
                    {
                        ShowSendTestMessageOkFeedback = true;
                    }
                    else
                    {
                        ShowSendTestMessageErrorFeedback = true;
                    }
                }
            }

            // The message is dropped after its first status notification, so later statuses for
            // the same id are ignored.
            sentUniteMessages.Remove(notification.UniteMessageId);
        }

        public string SelectedNumbers { get; set; }

        public bool IsWorking
        {
            get { return isWorking; }
            set
            {
                isWorking = value;
                OnPropertyChanged(() => IsWorking);
            }
        }

        public OrganizationModel Organization
        {
            get { return organization; }
            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        public bool ShowCreatedNumbersFeedback
        {
            get { return showCreatedNumbersFeedback; }
            set
            {
                showCreatedNumbersFeedback = value;
                OnPropertyChanged(() => ShowCreatedNumbersFeedback);
            }
        }

        /// <summary>
        /// Also notifies SearchResultFeedbackText, whose value depends on the filter and search
        /// text when the feedback is shown.
        /// </summary>
        public bool ShowSearchResultFeedback
        {
            get { return showSearchResultFeedback; }
            set
            {
                showSearchResultFeedback = value;
                OnPropertyChanged(() => ShowSearchResultFeedback);
                OnPropertyChanged(() => SearchResultFeedbackText);
            }
        }

        // Send Test Message
        public bool ShowSendTestMessageInfoFeedback
        {
            get { return showSendTestMessageInfoFeedback; }
            set
            {
                // Notifies only on an actual change; the other two test-message flags and
                // SendTestMessageResult follow the same rule.
                if (value == showSendTestMessageInfoFeedback)
                {
                    return;
                }

                showSendTestMessageInfoFeedback = value;
                OnPropertyChanged(() => ShowSendTestMessageInfoFeedback);
            }
        }

        public bool ShowSendTestMessageOkFeedback
        {
            get { return showSendTestMessageOkFeedback; }
            set
            {
                if (value == showSendTestMessageOkFeedback)
                {
                    return;
                }

                showSendTestMessageOkFeedback = value;
                OnPropertyChanged(() => ShowSendTestMessageOkFeedback);
            }
        }

        public bool ShowSendTestMessageErrorFeedback
        {
            get { return showSendTestMessageErrorFeedback; }
            set
            {
                if (value == showSendTestMessageErrorFeedback)
                {
                    return;
                }

                showSendTestMessageErrorFeedback = value;
                OnPropertyChanged(() => ShowSendTestMessageErrorFeedback);
            }
        }
        public string SendTestMessageResult
        {
            get { return sendTestMessageResult; }
            set
            {
                if (value == sendTestMessageResult)
                {
                    return;
                }

                sendTestMessageResult = value;
                OnPropertyChanged(() => SendTestMessageResult);
            }
        }

        /// <summary>
        /// With any filter list active, a fixed filter message is shown; otherwise the template
        /// receives the search text.
        /// </summary>
        public string SearchResultFeedbackText
        {
            get
            {
                if (IsFilterActive)
                {
                    return Resources.LocalizationResource.DeviceAddress_Show_Matching_Filters_Message;
                }
                return string.Format(resourceManager.GetStringSafe("DeviceAddress_Show_Matching_Message"), SearchText);
            }
        }

        /// <summary>
        /// True when the current filter has at least one item in any of its four lists; a null
        /// filter or null lists count as inactive.
        /// </summary>
        public bool IsFilterActive => currentSearchFilter?.DeviceAddressKinds?.Any() == true ||
                               currentSearchFilter?.DeviceTypeWithCategoryIds?.Any() == true ||
                               currentSearchFilter?.MemberOfModuleIds?.Any() == true ||
                               currentSearchFilter?.OrganizationIds?.Any() == true;

        public int CreatedNumbers
        {
            get { return createdNumbers; }
            set
            {
                createdNumbers = value;
                OnPropertyChanged(() => CreatedNumbers);
            }
        }

        public DelegateCommand<IEnumerable<DeviceAddressModel>> DeleteCommand { get; private set; }

        /// <summary>
        /// Both properties return the same view, so the current item and the filter set by
        /// FilterDeviceType are shared by every control bound to either.
        /// </summary>
        public ICollectionView DeviceTypeWithCategoriesView { get => deviceTypesWithCategoriesViewSource.View; }
        public ICollectionView DeviceTypeWithCategoriesViewShared { get => deviceTypesWithCategoriesViewSource.View; }

        public ICollectionView DeviceAddressView { get => deviceAddressViewSource.View; }
        public IEnumerable<DeviceAddressModel> DeviceAddresses
        {
            get { return this.deviceAddresses; }
        }

        /// <summary>
        /// Each change re-evaluates AddCommand, whose CanExecute runs CanAdd and so revalidates the
        /// pattern.
        /// </summary>
        public string NumberPattern
        {
            get { return numberPattern; }
            set
            {
                numberPattern = value;
                OnPropertyChanged(() => NumberPattern);
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        public string DeviceIdPattern
        {
            get { return deviceIdPattern; }
            set
            {
                deviceIdPattern = value;
                OnPropertyChanged(() => DeviceIdPattern);
                AddCommand.RaiseCanExecuteChanged();
            }
        }
        public DelegateCommand ShowAllCommand { get; } 

        public DelegateCommand AddCommand { get; private set; }

        public DelegateCommand<IEnumerable<DeviceAddressModel>> SendTestMessageCommand { get; private set; }

        public DelegateCommand StartDeviceManagerCommand { get; private set; }

        /// <summary>
        /// Set in the device type CurrentChanged handler, which raises the change notification
        /// itself because this setter does not.
        /// </summary>
        public string NumberDescription { get; private set; }

        /// <summary>
        /// True while any property has an entry in errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return errors.Keys.Count > 0;
            }
        }

        /// <summary>
        /// Changing the kind reapplies the device type filter, since FilterCallback depends on
        /// NumberType, and updates AddDeviceIds.
        /// </summary>
        public DeviceAddressKindModel NumberType
        {
            get { return numberType; }
            set
            {
                numberType = value;
                FilterDeviceType();
                OnPropertyChanged(() => NumberType);
                OnPropertyChanged("AddDeviceIds");
            }
        }

        /// <summary>
        /// Groups returned by GetDeviceType; Default covers every type id not listed in the GUID
        /// constants.
        /// </summary>
        public enum DeviceTypeEnum
        {
            Default,
            Fixed,
            MailDevice,
            GsmPhone,
            SmartDeviceOrMyco3
        }

        /// <summary>
        /// True only for SharedWithDeviceExtension with an Axess category service, compared
        /// ignoring case; CanAdd then also validates DeviceIdPattern.
        /// </summary>
        public bool AddDeviceIds
        {
            get
            {
                return (NumberType == DeviceAddressKindModel.SharedWithDeviceExtension && currentDeviceTypeWithCategoryService.Equals(ServiceAxess, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Shows the device id column when any loaded address has a device id; Refresh raises the
        /// change after each load.
        /// </summary>
        public bool ShowDeviceIdColumn
        {
            get
            {
                return deviceAddresses.Any(da => !string.IsNullOrEmpty(da.DeviceId));
            }
        }

        /// <summary>
        /// Compares the type id with the GUID constants in order; the smart device and Myco3 ids
        /// share one value, and any other id returns Default.
        /// </summary>
        public static DeviceTypeEnum GetDeviceType(DeviceTypeWithCategoryModel device)
        {
            DeviceTypeEnum type = DeviceTypeEnum.Default;
            if (device.DeviceType.Id == new Guid(GuidFixedDevice))
            {
                type = DeviceTypeEnum.Fixed;
            }
            else if (device.DeviceType.Id == new Guid(GuidMailDevice))
            {
                type = DeviceTypeEnum.MailDevice;
            }
            else if (device.DeviceType.Id == new Guid(GuidGsmPhone))
            {
                type = DeviceTypeEnum.GsmPhone;
            }
            else if (device.DeviceType.Id == new Guid(GuidSmartDevice) || device.DeviceType.Id == new Guid(GuidMyco3))
            {
                type = DeviceTypeEnum.SmartDeviceOrMyco3;
            }
            return type;
        }

        public FeedbackType AddNumberFeedbackType
        {
            get { return addNumberFeedbackType; }
            set
            {
                addNumberFeedbackType = value;
                OnPropertyChanged(() => AddNumberFeedbackType);
            }
        }

        public string AddNumberFeedbackText
        {
            get { return addNumberFeedbackText; }
            set
            {
                addNumberFeedbackText = value;
                OnPropertyChanged(() => AddNumberFeedbackText);
            }
        }

        /// <summary>
        /// True when the service is not hosted in-process.
        /// </summary>
        public bool IsUniteAdminClient
        {
            get { return !Unite.ApplicationProperties.ApplicationPropertiesSingleton.Instance.UseInProcessService; }
        }

        /// <summary>
        /// Stores the received filter, runs the search with the received text, and shows result
        /// feedback when either a text or a filter is set.
        /// </summary>
        private void OnDeviceAddressSearch(Tuple<string, DeviceAddressSearchFilterModel> obj)
        {
            currentSearchFilter = obj.Item2;
            SearchQueryCommand.Execute(obj.Item1);

            if (!SearchText.IsNullOrEmpty() || IsFilterActive)
            {
                // Queued on the dispatcher, after any reset already queued by ClearFeedback.
                Dispatcher.BeginInvoke(() =>
                {
                    ShowSearchResultFeedback = true;
                });
            }
        }

        /// <summary>
        /// Clears both lists when the server changes; the site and number plan are kept and
        /// AddCommand is re-evaluated.
        /// </summary>
        public void ServerEndpointSelected(ServerEndpointModel obj)
        {
            deviceAddresses.Clear();
            deviceTypeWithCategories.Clear();

            RaiseCanExecute();
        }

        /// <summary>
        /// Stores the site even when null. Loading waits for navigation; once shown, it reloads
        /// device types, fetches the number plan and sets up the device manager.
        /// </summary>
        public void SiteSelected(SiteModel obj)
        {
            site = obj;
            if (site != null)
            {
                if (!isNavigatedTo)
                {
                    // wait until we are actually asked to show the view
                    needsSiteRefresh = true;
                    return;
                }

                RefreshDeviceTypeWithCategories();

                // The previous number plan stays in use until this task completes; the
                // continuation runs on the UI context.
                SystemSetupFacade.Instance.GetNumberPlan(site).ContinueWith(task =>
                {
                    numberPlan = task.Result;
                    RaiseCanExecute();
                }, TaskScheduler.FromCurrentSynchronizationContext());

                SetupDeviceManager(obj);
            }

            RaiseCanExecute();
        }

        /// <summary>
        /// Resolves the device manager launch address for a site: runs module and role queries
        /// together and, on success, picks the module holding the DeviceManager role and builds its
        /// URL. A null site or a failed query leaves needsDeviceManagerRefresh set so the next
        /// navigation retries.
        /// </summary>
        private void SetupDeviceManager(SiteModel siteModel)
        {
            if (siteModel == null)
            {
                needsDeviceManagerRefresh = true;
                return;
            }

            // Modules are fetched for the site field and roles for the argument; every caller
            // passes the site field or the value just stored in it.
            var modulesTask = SystemSetupFacade.Instance.GetModules(this.site);
            var task = SystemSetupFacade.Instance.GetModuleRolesBySiteAndRoleKey(siteModel, ModuleRoleDataContract.RoleKeys.DeviceManager.Key);
            Task.WhenAll(modulesTask, task).ContinueWith(tasks =>
            {
                // Results are read only after both tasks are checked, since Result on a faulted
                // task rethrows.
                if (!task.IsFaulted && !modulesTask.IsFaulted)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Only the first DeviceManager role is used; no role means no launch
                        // address and a tooltip saying there is no host.
                        var deviceManagerModuleId = task.Result.FirstOrDefault()?.ModuleId;
                        if (!deviceManagerModuleId.HasValue)
                        {
                            deviceManagerLoadUrl = String.Empty;
                            DeviceManagerToolTip = resourceManager.GetStringSafe("DeviceAddressViewModel_DeviceManager_No_Host_Tooltip");
                        }
                        else
                        {
                            var deviceManagerModule = modulesTask.Result.FirstOrDefault(item => item.Id == deviceManagerModuleId.Value);
                            // A platform-server host needs the ha/MasterNodeHostName setting, read
                            // synchronously, to build an https .jnlp address on that host; any
                            // other module kind uses the host of the module's Uri with a PHP page
                            // path.
                            if (deviceManagerModule.Kind == ModuleKind.UnitePlatformServer)
                            {
                                var serverHostName = ((ApplicationSettingAddOrUpdateLiteCommand)(CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(new ApplicationSettingLiteQuery(Services.DataContracts.Constants.PlatformApplicationIdentifierGuid, "ha", "MasterNodeHostName", false)).Result.Items?.FirstOrDefault()))?.StringValue ?? string.Empty;
                                if (string.IsNullOrEmpty(serverHostName))
                                {
                                    deviceManagerLoadUrl = string.Empty;
                                    DeviceManagerToolTip = resourceManager.GetStringSafe("DeviceAddressViewModel_DeviceManager_ActiveServerNode_Setting_Missing_Tooltip");
                                }
                                else
                                {
                                    deviceManagerLoadUrl = $"https://{serverHostName}/DeviceManager/devman.jnlp";
                                    DeviceManagerToolTip = resourceManager.GetStringSafe("DeviceAddressViewModel_DeviceManager_UPS_Tooltip");
                                }
                            }
                            else
                            {
                                deviceManagerLoadUrl = $"https://{deviceManagerModule.Uri.Host}/pm/devmanopen.php";
                                DeviceManagerToolTip = resourceManager.GetStringSafe("DeviceAddressViewModel_DeviceManager_UCX_Tooltip");
                            }
                        }

                        // Re-evaluating the command enables or disables the start button for the
                        // new address; the pending flag is cleared only here, on success.
                        this.StartDeviceManagerCommand.RaiseCanExecuteChanged();
                        needsDeviceManagerRefresh = false;
                    });
                }
                else
                {
                    needsDeviceManagerRefresh = true;
                }
            });
        }

        /// <summary>
        /// Reloads the site's device types sorted by name with NaturalSortComparer, keeping the
        /// previously current type selected when its id still exists.
        /// </summary>
        public void RefreshDeviceTypeWithCategories()
        {
            if (site != null)
            {
                SystemSetupFacade.Instance.GetDeviceTypeWithCategories(site).ContinueWith(task =>
                                                                                                {
                                                                                                    // -1 marks that no type was current.
                                                                                                    var id = ((DeviceTypeWithCategoryModel)DeviceTypeWithCategoriesView.CurrentItem)?.Id ?? -1;
                                                                                                    deviceTypeWithCategories.Clear();
                                                                                                    deviceTypeWithCategories.AddRange(task.Result.OrderBy(r => r.Name, new NaturalSortComparer()));
                                                                                                    if (id != -1)
                                                                                                    {
                                                                                                        var query = deviceTypeWithCategories.FirstOrDefault(item => item.Id == id);
                                                                                                        if (query != null)
                                                                                                        {
                                                                                                            // MoveCurrentTo restores the selection, which raises
                                                                                                            // CurrentChanged and so updates the service, the
                                                                                                            // description and AddCommand.
                                                                                                            DeviceTypeWithCategoriesView.MoveCurrentTo(deviceTypeWithCategories.First(item => item.Id == id));
                                                                                                        }
                                                                                                    }
                                                                                                    // The filter is reassigned after the refill so the
                                                                                                    // view applies it to the new items.
                                                                                                    FilterDeviceType();
                                                                                                }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(
                                                                                                    completed =>
                                                                                                    {
                                                                                                        // Runs after the refill, faulted or not, and
                                                                                                        // re-evaluates AddCommand on the dispatcher.
                                                                                                        Dispatcher.BeginInvoke(RaiseCanExecute);
                                                                                                    });
            }
        }

        /// <summary>
        /// Returns a new empty list for null or unknown names, otherwise the stored list itself.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
            {
                return new List<string>();
            }
            if (!errors.ContainsKey(propertyName))
            {
                return new List<string>();
            }
            return errors[propertyName];
        }
        /// <summary>
        /// Works only for lambdas whose body is a member access, such as () =&gt; NumberPattern,
        /// which yields the name NumberPattern; other lambdas give false.
        /// </summary>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            if (ex.Body is MemberExpression memberExpression)
            {
                var propertyName = memberExpression.Member.Name;

                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }

            return false;
        }
        /// <summary>
        /// Raises ErrorsChanged with the property name when anyone is subscribed.
        /// </summary>
        public void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A pending site load takes priority and includes device manager setup, so the else branch
        /// sets up the device manager only when no site load is pending; a stale list then runs
        /// SearchCommand.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;

            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                SiteSelected(site);
            }
            else if (needsDeviceManagerRefresh)
            {                
                SetupDeviceManager(this.site);
            }

            if (needsRefresh)
            {
                NeedsRefresh = false;
                SearchCommand.Execute();
            }
        }

        /// <summary>
        /// Returning true lets Prism navigation reuse this instance.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {            
            return true;
        }

        /// <summary>
        /// Faults are cleared on leaving, so old warnings do not show on return.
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
        /// Search hook of the base class: clears the stale flag, faults and feedback, falls back to
        /// the default filter, stamps the site's server endpoint on it and passes it as the only
        /// filter. A selected site is required, because site.ServerEndpoint is read.
        /// </summary>
        protected override Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            NeedsRefresh = false;
            
            ServiceFaultInfoHandler.RemoveAllFaults(); 
            ClearFeedback();

            currentSearchFilter = currentSearchFilter ?? defaultSearchFilter;

            // This writes into the filter object itself, so the shared defaultSearchFilter keeps
            // the endpoint of the last searched site.
            currentSearchFilter.ServerEndpoint = site.ServerEndpoint;
            return SystemSetupFacade.Instance.SearchDeviceAddresses(pattern, searchState, new[] { currentSearchFilter }, false);
        }

        /// <summary>
        /// Replaces the page: handlers are detached from old items before clearing and attached to
        /// new ones before adding, so grid edits reach UpdateDeviceAddress. items is materialized
        /// once with ToArray unless it is already an array.
        /// </summary>
        protected override void Refresh(IEnumerable<DeviceAddressModel> items, SearchStateModel state)
        {
            deviceAddresses.ForEach(da => da.PropertyChanged -= UpdateDeviceAddress);
            deviceAddresses.Clear();
            if (items != null)
            {
                var array = items as DeviceAddressModel[] ?? items.ToArray();
                foreach (var item in array)
                {
                    item.PropertyChanged += UpdateDeviceAddress;
                }

                deviceAddresses.AddRange(array);
            }
            OnPropertyChanged(() => ShowDeviceIdColumn);
        }

        /// <summary>
        /// Resets all feedback through the dispatcher, so it runs after the current code; values
        /// queued later with BeginInvoke override it.
        /// </summary>
        private void ClearFeedback()
        {
            Dispatcher.BeginInvoke(() =>
            {
                AddNumberFeedbackType = FeedbackType.Information;
                AddNumberFeedbackText = string.Empty;

                ShowCreatedNumbersFeedback = false;
                ShowSearchResultFeedback = false;

                ShowSendTestMessageInfoFeedback = false;
                ShowSendTestMessageOkFeedback = false;
                ShowSendTestMessageErrorFeedback = false;
                SendTestMessageResult = string.Empty;
            });
        }

        /// <summary>
        /// Adds the message as an error, not a warning, under the member name taken from the
        /// lambda.
        /// </summary>
        private void AddError<T>(Expression<Func<T>> ex, string errorMessage)
        {
            var memberExpression = ex.Body as MemberExpression;
            if (memberExpression != null)
            {
                var propertyName = memberExpression.Member.Name;
                AddError(propertyName, errorMessage, false);
            }
        }

        /// <summary>
        /// Recomputes one property's errors. Both patterns are expanded with the AddingMaxNumbers
        /// limit and any exception message becomes the error; NumberPattern also fails when its
        /// expansion contains the reserved phonebook number or when it is an empty string. A null
        /// pattern adds no error.
        /// </summary>
        private void Validate<T>(Expression<Func<T>> ex)
        {
            var memberExpression = ex.Body as MemberExpression;
            if (memberExpression != null)
            {
                var propertyName = memberExpression.Member.Name;
                switch (propertyName)
                {
                    case "DeviceIdPattern":
                        if (deviceIdPattern != null)
                        {
                            try
                            {
                                StringExtensions.ExpandDeviceId(deviceIdPattern, AddingMaxNumbers);
                            }
                            catch (Exception e)
                            {
                                AddError(() => DeviceIdPattern, e.Message);
                            }
                        }
                        break;
                    case NumberpatternField:
                        if (numberPattern != null)
                        {
                            try
                            {
                                var expandedNumberPattern = TryExpand(numberPattern);
                                if (!string.IsNullOrEmpty(this.mobilePhonebookNumber))
                                {
                                    if (expandedNumberPattern.Contains(this.mobilePhonebookNumber))
                                    {
                                        AddError(() => NumberPattern, "'" + this.mobilePhonebookNumber + $"' is reserved as messaging number for central phonebook.");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                AddError(() => NumberPattern, e.Message);
                            }
                        }
                        // Show error if string is empty.
                        if (NumberPattern == string.Empty)
                        {
                            AddError(() => NumberPattern, Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_NumberPatternEmptyError);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Expands the pattern with the AddingMaxNumbers limit.
        /// </summary>
        private IEnumerable<string> TryExpand(string pattern)
        {
            return StringExtensions.Expand(pattern, AddingMaxNumbers);
        }

        /// <summary>
        /// CanExecute of AddCommand; each call clears and rebuilds the NumberPattern errors. The
        /// result needs a non-null pattern without errors and, for Personal, Fixed and
        /// SharedWithDeviceExtension, a selected organization. For Axess additions the device id
        /// pattern is validated and counted as well, which sets the add feedback; the returned
        /// value depends only on the number pattern and organization rule.
        /// </summary>
        private bool CanAdd()
        {
            var result = true;
            RemoveError(() => NumberPattern);
            Validate(() => NumberPattern);
            var noErrors = !HasError(() => NumberPattern) && numberPattern != null;

            if (numberType == DeviceAddressKindModel.Personal
                || numberType == DeviceAddressKindModel.Fixed
                || numberType == DeviceAddressKindModel.SharedWithDeviceExtension)
            {
                result = organization != null;
            }

            if (AddDeviceIds)
            {
                RemoveError(() => DeviceIdPattern);
                Validate(() => DeviceIdPattern);
                // if axess, make sure number count == deviceid count
                if (NumberType == DeviceAddressKindModel.SharedWithDeviceExtension && !HasError(() => NumberPattern) && !HasError(() => DeviceIdPattern))
                {
                    // Example: a number pattern expanding to 3 numbers with device ids expanding
                    // to 2 gives the count warning; 3 and 3, or device ids expanding to none, set
                    // the feedback type to None.
                    var numberCount = Ascom.Unite.UtilityLibrary.Extensions.StringExtensions.Expand(numberPattern, AddingMaxNumbers).Count();
                    var deviceidCount = Ascom.Unite.UtilityLibrary.Extensions.StringExtensions.Expand(deviceIdPattern, AddingMaxNumbers).Count();

                    if (deviceidCount > 0 && deviceidCount != numberCount)
                    {
                        AddNumberFeedbackText = Resources.LocalizationResource.DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdCountError;
                        AddNumberFeedbackType = FeedbackType.Warning;
                    }
                    else
                    {
                        AddNumberFeedbackType = FeedbackType.None;
                    }
                }
            }
            // Non-short-circuit &: both values are already computed above.
            return result & noErrors;
        }

        private void RemoveError<T>(Expression<Func<T>> ex)
        {
            var memberExpression = ex.Body as MemberExpression;
            if (memberExpression != null)
            {
                var propertyName = memberExpression.Member.Name;
                RemoveError(propertyName);
            }
        }

        /// <summary>
        /// Reassigning Filter makes the view apply FilterCallback again to every item.
        /// </summary>
        private void FilterDeviceType()
        {
            if (DeviceTypeWithCategoriesView != null)
            {
                DeviceTypeWithCategoriesView.Filter = FilterCallback;
            }
        }

        /// <summary>
        /// Shows a type only when the user has access to its category's module and it fits
        /// NumberType: Functional needs Function sharing; Personal an unshared type that is not
        /// Fixed, MailDevice, GsmPhone or SmartDeviceOrMyco3; All an unshared non-Fixed type; Fixed
        /// a Fixed type; SharedWithDeviceExtension Axess sharing. Any other kind shows nothing.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            if (obj is DeviceTypeWithCategoryModel device)
            {
                var hasModuleAccess = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(device.Category.Module.Id);
                switch (NumberType)
                {
                    case DeviceAddressKindModel.Functional:
                        return device.ShareKind == DeviceShareKindModel.Function && hasModuleAccess;

                    case DeviceAddressKindModel.Personal:
                        {
                            var type = GetDeviceType(device);

                            return !device.IsShared
                                   && type != DeviceTypeEnum.Fixed
                                   && type != DeviceTypeEnum.MailDevice
                                   && type != DeviceTypeEnum.SmartDeviceOrMyco3
                                   && type != DeviceTypeEnum.GsmPhone
                                   && hasModuleAccess;
                        }

                    case DeviceAddressKindModel.All:
                        return !device.IsShared && GetDeviceType(device) != DeviceTypeEnum.Fixed && hasModuleAccess;

                    case DeviceAddressKindModel.Fixed:
                        return GetDeviceType(device) == DeviceTypeEnum.Fixed && hasModuleAccess;

                    case DeviceAddressKindModel.SharedWithDeviceExtension:
                        return device.ShareKind == DeviceShareKindModel.Axess && hasModuleAccess;

                    default:
                        return false;
                }

            }

            return false;
        }

        /// <summary>
        /// Empties the displayed page before the search for newly added numbers refills it.
        /// </summary>
        private void Refresh()
        {
            deviceAddresses.Clear();
        }

        private void RaiseCanExecute()
        {
            AddCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sends a user edit of the listed number properties to the server as soon as it happens;
        /// changes to other properties, and every change while subscribeUpdating is true, are
        /// ignored.
        /// </summary>
        private void UpdateDeviceAddress(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!subscribeUpdating)
            {
                switch (propertyChangedEventArgs.PropertyName)
                {
                    case InputNumberField:
                    case CallIdField:
                    case LocalNumberField:
                    case PublicNumberField:
                    case NumberAddressField:
                        var deviceAddress = sender as DeviceAddressModel;
                        SystemSetupFacade.Instance.UpdateDeviceAddress(deviceAddress);
                        break;
                }
            }
        }

        /// <summary>
        /// Removes all messages of a property and notifies only when something was stored.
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
        /// Duplicate messages are ignored. Errors are inserted first and raise ErrorsChanged;
        /// warnings are appended without notification.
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
        /// Turns module communication and module operation faults into warnings under the given
        /// key, using the same status templates as AddCommand's feedback, and returns whether it
        /// handled the exception.
        /// </summary>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            if (exception is FaultException<Services.DataContracts.ServiceFaults.ModuleCommunicationServiceFault>)
            {
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Warning, resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleCommunicationServiceFault")));
                return true;
            }

            var moduleOperation = exception as FaultException<Services.DataContracts.ServiceFaults.ModuleOperationServiceFault>;
            if (moduleOperation != null)
            {
                string additionalInformation;
                switch (moduleOperation.Detail.OperationStatus)
                {
                    case 101:
                        additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_OtherConnected");
                        break;
                    case 103:
                        additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_InternalError");
                        break;
                    case 108:
                        additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_CapacityLimitReached");
                        break;
                    case 105:
                        additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_ItemExists");
                        break;
                    default:
                        additionalInformation = resourceManager.GetStringSafe("DeviceAddressViewModel_ModuleOperationServiceFault_Generic");
                        break;
                }

                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Warning, string.Format(CultureInfo.CurrentUICulture, additionalInformation, moduleOperation.Detail.OperationStatus)));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the list stale for additions from other sessions, or for any addition while the
        /// view is hidden; own additions while shown are skipped because AddCommand already
        /// searches for the new numbers.
        /// </summary>
        private void HandleNewNumberAddress(NotificationData data)
        {
            var originatorId = ClaimsIdentitySessionManager.Current.OriginatorId;

            if (data.OriginatorId != originatorId || !isNavigatedTo)
            {
                // don't wait, since we'll be outside the view
                NeedsRefresh = true;
            }
        }

        /// <summary>
        /// Publishes the current text and filter; listeners of the event, including this instance's
        /// OnDeviceAddressSearch, receive them.
        /// </summary>
        private void SendClearSearchTextField()
        {
            eventAggregator.GetEvent<DeviceAddressSearchEvent>().Publish(new Tuple<string, DeviceAddressSearchFilterModel>(SearchText, currentSearchFilter));
        }
    }
}
