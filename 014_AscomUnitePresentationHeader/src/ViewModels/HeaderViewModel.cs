/*
 * Backs the application header, which shows a title picked by content navigation, a sub-title for
 * system setup pages, the signed-in user's name, a clock and a test-environment banner. Titles
 * come from a dictionary keyed by navigation URI. It is seeded with the default title, extended
 * through RegisterApplicationHeaderEvent and looked up on every navigation in ContentRegion. The
 * about command asks the endpoint last received through ServerEndpointSelectedEvent for service
 * versions and adds each answer to an observable list as it arrives. Logout passes an optional
 * integrations confirmation, then a dialog. The banner is read at construction and again on each
 * relevant settings notification.
 */
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.UtilityLibrary.Extensions;
using CommandsConstants = Ascom.Unite.Services.DataContracts.Constants;
using CommandsApplicationSettingQueries = Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ApplicationPropertiesSingleton = Ascom.Unite.ApplicationProperties.ApplicationPropertiesSingleton;
using Ascom.Unite.Presentation.Events;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;

namespace Ascom.Unite.Presentation.Header.ViewModels
{
	/// <summary>
	/// Shared, so the header view and the about window bind to one instance and its event
	/// subscriptions and timer exist once.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
    public class HeaderViewModel : BindableBase
	{
		private readonly IRegionManager regionManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Supplies the localized default titles and the logout dialog texts from this assembly's
        /// resources.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.Header.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());

        private string applicationHeader;
        private string applicationSubHeader;
        /// <summary>
        /// Key of the default title in applicationDictionary; a navigation whose URI string equals
        /// this key shows that title again.
        /// </summary>
        private const string WidgetKey = "ApplicationList";
        private ServerEndpointModel serverEndpoint;
        private EnvironmentModel environment;
        /// <summary>
        /// Cleared and refilled by LoadMetadata and exposed as Metadata; being observable, the
        /// about window shows each service as soon as its entry is added.
        /// </summary>
        private readonly ICollection<ServiceMetadata> metadatas = new ObservableCollection<ServiceMetadata>();
        private readonly DispatcherTimer timer = new DispatcherTimer();
        private const string ContentRegion = "ContentRegion";
        /// <summary>
        /// Navigation URI string to displayed title; a URI with no entry gives an empty title.
        /// </summary>
        private readonly Dictionary<string, string> applicationDictionary = new Dictionary<string, string>();
        private Visibility testEnvironmentVisibility = Visibility.Collapsed;

        // The ImportingConstructor attribute is used to indicate to MEF that this constructor should be
        // used when creating instances of this type. The parameters are automatically set to
        // instances of the specified types as registered in the CompositionContainer.
        [ImportingConstructor]
        public HeaderViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;

            // Hooks the regions present now, and the handler below hooks regions added later, so
            // ContentRegion is observed whether it exists yet or not.
            RegisterNavigatedCallback(this.regionManager.Regions);
            ((INotifyCollectionChanged)this.regionManager.Regions).CollectionChanged += (sender, args) =>
                {
                    // NewItems is null for removals and resets, which need no hook.
                    if (args.NewItems != null)
                    {
                        RegisterNavigatedCallback(args.NewItems.Cast<IRegion>());
                    }
                };

            // A ten-second tick keeps the minute shown by CurrentTime at most ten seconds late.
            timer.Interval = new TimeSpan(0, 0, 10);
            timer.Tick += TimerTick;
            timer.Start();

            this.eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(SystemSetupNavigate);
            // Null until the first selection arrives; LoadMetadata then leaves the about list
            // empty.
            this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(endpoint => this.serverEndpoint = endpoint);

            // Each opening of the about box reads the versions of the selected server again.
            AboutCommand = new DelegateCommand(LoadMetadata);

            LogoutCommand = new DelegateCommand(() =>
                {
                    var application = Application.Current as ILogout;
                    // When the running application does not implement ILogout the command does
                    // nothing.
                    if (application != null)
                    {
                        ConfirmIntegrationLogout(
                            () =>
                                {
                                    var logoutCompletedAction = new Action<bool?>(
                                        result =>
                                            {
                                                    // Only a true result logs out; null or false keeps
                                                    // the session.
                                                    if (result.HasValue && result.Value)
                                                    {
                                                        application.Logout();
                                                    }
                                            });
                                    CommonDialogHelpers.ShowConfirmationDialog(
                                        resourceManager,
                                        "Header_LogoutFromInstalled_Title",
                                        "Header_LogoutFromInstalled_Statement",
                                        "Header_LogoutQuestion_Installed",
                                        logoutCompletedAction);
                                });
                    }
                });

            this.eventAggregator.GetEvent<RegisterApplicationHeaderEvent>().Subscribe(RegisterApplication);

            // A configured ApplicationHeader wins; otherwise the resource key depends on
            // UseInProcessService.
            var applicationHeader = ApplicationPropertiesSingleton.Instance.ApplicationHeader.IsNullOrEmpty()
                                        ? (ApplicationPropertiesSingleton.Instance.UseInProcessService
                                               ? resourceManager.GetStringSafe("Global_AscomUniteAdminDesktop")
                                               : resourceManager.GetStringSafe("Global_AscomUniteApplicationManager"))
                                        : ApplicationPropertiesSingleton.Instance.ApplicationHeader;
            // Stored under WidgetKey so navigating to that URI restores the default title.
            this.applicationDictionary.Add(WidgetKey, applicationHeader);

            ApplicationHeader = applicationHeader;
            InitTestEnvironmentHandler();
        }

        public DelegateCommand AboutCommand { get; private set; }

        public DelegateCommand LogoutCommand { get; private set; }

        public string ApplicationHeader
        {
            // Null reads as empty so bindings and the comparison in SystemSetupNavigate never see
            // null.
            get { return this.applicationHeader ?? String.Empty; }
            set
            {
                this.applicationHeader = value;
                OnPropertyChanged(() => ApplicationHeader);
            }
        }

        public string ApplicationSubHeader
        {
            get { return this.applicationSubHeader ?? String.Empty; }
            set
            {
                this.applicationSubHeader = value;
                OnPropertyChanged(() => ApplicationSubHeader);
            }
        }

        public IEnumerable<ServiceMetadata> Metadata
        {
            get { return this.metadatas; }
        }

        public string Name
        {
            get
            {
                // Claims with empty values are dropped first, so an empty given name does not
                // count as present.
                var claims = Facades.ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Where(o => o.Value != string.Empty).ToList();

                // These are the standard name, given-name and surname claim types; SingleOrDefault
                // throws if two non-empty name claims exist.
                var nameClaim = claims.SingleOrDefault(claim => claim.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", StringComparison.Ordinal));
                var firstname = claims.FirstOrDefault(claim => claim.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname", StringComparison.Ordinal));
                var lastname = claims.FirstOrDefault(claim => claim.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname", StringComparison.Ordinal));
                // Given or surname wins over the name claim; e.g. given "Ann" with no surname
                // yields "Ann " with a trailing space.
                if (firstname != null || lastname != null)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1}", firstname != null ? firstname.Value : string.Empty, lastname != null ? lastname.Value : string.Empty);
                }

                return nameClaim == null ? string.Empty : nameClaim.Value;
            }
        }

        public string CurrentTime
        {
            // "f" gives the full date with short time in the user's culture; it is computed anew
            // each time TimerTick raises the change.
            get { return DateTime.Now.ToString("f", CultureInfo.CurrentCulture); }
        }

        public string ResourceString
        {
            get { return string.Empty; }
        }


        /// <summary>
        /// Gets or sets whether the 'Test Enivironment' banner should be visible or collapsed.
        /// </summary>
        public Visibility TestEnvironmentVisibility
        {
            get
            {
                return this.testEnvironmentVisibility;
            }
            set
            {
                this.testEnvironmentVisibility = value;
                this.OnPropertyChanged(() => TestEnvironmentVisibility);
            }
        }

        /// <summary>
        /// Sets the sub-title from system setup navigation messages, only while the header reads
        /// "SYSTEM CONFIGURATION".
        /// </summary>
        public void SystemSetupNavigate(string text)
        {
            // Cleared first, so under any other header the sub-title stays empty.
            ApplicationSubHeader = string.Empty;
            if (ApplicationHeader != "SYSTEM CONFIGURATION")
            {
                return;
            }

            // The navigated-to and navigated-from markers leave the sub-title empty; "Devices"
            // becomes "Devices and numbers" and any other text is shown as given.
            if (text != "SystemConfiguration_NavigatedTo" && text != "SystemConfiguration_NavigatedFrom")
            {
                if (text == "Devices")
                    ApplicationSubHeader = "Devices and numbers";
                else
                    ApplicationSubHeader = text;
            }
        }

        public void RegisterApplication(KeyValuePair<string,string> keyValuePair)
        {
            // Dictionary.Add throws ArgumentException on a key already present, including
            // WidgetKey, so each key can be registered once.
            this.applicationDictionary.Add(keyValuePair.Key,keyValuePair.Value);
        }

        private void TimerTick(object o, EventArgs sender)
        {
            // Raising the change makes bindings re-read CurrentTime.
            OnPropertyChanged(() => CurrentTime);
        }

        /// <summary>
        /// Runs the action at once unless the Integrations page is open inside system setup. In
        /// that case the action waits for whoever handles NavigationContinuationEvent to call back
        /// with true.
        /// </summary>
        private void ConfirmIntegrationLogout(Action action)
        {

            if (this.regionManager.GetIsViewActive("SystemSetupShell", ContentRegion) && this.regionManager.GetIsViewActive("Integrations", "SystemSetupContentRegion"))
            {
                this.eventAggregator.GetEvent<NavigationContinuationEvent>().Publish(
                    logout =>
                        {
                            if (logout)
                            {
                                action();
                            }
                        });
            }
            else
            {
                action();
            }
        }
        
        /// <summary>
        /// Only ContentRegion navigations change the header title.
        /// </summary>
        private void RegisterNavigatedCallback(IEnumerable<IRegion> regions)
        {
            foreach (var region in regions.Where(region => region.Name == ContentRegion))
            {
                region.NavigationService.Navigated += (sender, args) =>
                {
                    string uri = args.Uri.ToString();
                    // E.g. navigating to "ApplicationList" shows the default title; an
                    // unregistered URI blanks the title.
                    ApplicationHeader = applicationDictionary.ContainsKey(uri) ? applicationDictionary[uri] : string.Empty;
                };
            }
        }

        /// <summary>
        /// Lists the versions and environment of the services the admin tool calls on the selected
        /// server; a call that fails is reported by the facade and leaves its entry out.
        /// </summary>
        private void LoadMetadata()
        {
            // Cleared first, so each opening lists only the answers of the current request.
            this.metadatas.Clear();
            if (this.serverEndpoint == null)
            {
                return;
            }

            // Each service's versions and environment requests are passed as tasks and awaited
            // together in AddMetadata.
            AddMetadata("System setup", SystemSetupFacade.Instance.GetVersions(this.serverEndpoint), SystemSetupFacade.Instance.GetEnvironment(this.serverEndpoint));
            AddMetadata("Users", UserFacade.Instance.GetVersions(this.serverEndpoint), UserFacade.Instance.GetEnvironment(this.serverEndpoint));
        }

        private void AddMetadata(string name, Task<IEnumerable<VersionModel>> versions, Task<EnvironmentModel> environment)
        {
            // If either task faults, WhenAll faults and that service gets no entry; entries appear
            // in the order the services answer.
            Task.WhenAll(versions, environment).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    // The continuation is not tied to the UI thread, so the add on the bound
                    // collection is posted through Facades.Dispatcher.
                    Facades.Dispatcher.BeginInvoke(() => this.metadatas.Add(new ServiceMetadata(name) { Versions = versions.Result, Environment = environment.Result }));
                }
            });
        }

        /// <summary>
        /// Subscribes to Environment setting modifications.
        /// </summary>
        private void InitTestEnvironmentHandler()
        {
            // Both topics feed SettingsChanged, which filters them; one topic reports single
            // settings, the other multi-setting changes.
            PublishSubscribeFacade.Instance.Subscribe("SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", this.SettingsChanged, false);          // individual setting notification
            PublishSubscribeFacade.Instance.Subscribe("SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7", this.SettingsChanged, false);  // single multiple-setting notification

            // Reads the current value once so the banner is right before any notification arrives.
            GetTestEnvironmentSetting();
        }

        /// <summary>
        /// Called when subscriptions happen.
        /// </summary>
        private void SettingsChanged(NotificationData data)
        {
            // check if the setting is relevant
            var setting = SettingsNotification.Parse(data);
            // Only the platform application's TestEnvironment category matters.
            if (setting.ApplicationIdentifier == CommandsConstants.PlatformApplicationIdentifierGuid
                && setting.CategoryKey == "TestEnvironment")
            {
                // A multi-setting notification always triggers a re-read, since it may include
                // IsEnabled; a single-setting one triggers it only for the IsEnabled key.
                if (setting.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7" ||
                    (setting.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && setting.Key == "IsEnabled"))
                {
                    GetTestEnvironmentSetting();
                }
            }
        }

        /// <summary>
        /// Gets whether the setting is enabled.
        /// </summary>
        private async void GetTestEnvironmentSetting()
        {
            // async void, so an exception from the query or the cast is not returned to the
            // caller and is handled here.
            try
            {
                // Asks for the platform application's TestEnvironment/IsEnabled setting; the value
                // is re-queried rather than taken from the notification.
                var queryResult = (ApplicationSettingLiteQueryResult)await CommandFacade.Instance.SendQuery(new CommandsApplicationSettingQueries.ApplicationSettingLiteQuery(CommandsConstants.PlatformApplicationIdentifierGuid, "TestEnvironment", "IsEnabled", false));
                // No item or a null value counts as false, so the banner collapses.
                bool testEnvironment = queryResult.Items.FirstOrDefault()?.BoolValue ?? false;

                // Invoke sets the bound property on the UI dispatcher whichever thread the await
                // resumed on.
                Facades.Dispatcher.Invoke(() => TestEnvironmentVisibility = testEnvironment ? Visibility.Visible : Visibility.Collapsed);
            }
            catch (Exception)
            {
                // The banner keeps its current state when the setting cannot be read.
            }
        }

        /// <summary>
        /// One about-box row: a service label with the versions and environment returned for it.
        /// </summary>
        public class ServiceMetadata
        {
           public ServiceMetadata(string name) 
           {
               this.Name = name;
           }
            public string Name { get; set; }
            public IEnumerable<VersionModel> Versions { get; set; }

            public EnvironmentModel Environment { get; set; }
        }
	}
}
