/*
 * Drives the system setup navigation panel. It tracks which content view is selected and exposes
 * brushes, headers and claim-based enabled flags for binding. It moves the content region between
 * views, either through Prism region navigation or through an application widget's own navigation.
 * On construction it builds the per-view table, clears the endpoint and site, and then
 * asynchronously loads the first server endpoint and its first site. That loading ends in one of
 * the GoToState methods, which publish the chosen endpoint and site through the event aggregator
 * before navigating. Notifications that a server endpoint was added or deleted re-run the same
 * loading, and a busy flag keyed "NavigationPanelViewModel.Refresh" is set when loading starts and
 * cleared from its completion branches.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Resources;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Media;

    public class NavigationPanelViewModel : BindableBase
    {
        #region Fields

        /// <summary>
        /// Used to publish ServerEndpointSelectedEvent and SiteSelectedEvent whenever a GoToState
        /// method changes views.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        /// <summary>
        /// Display settings per view, filled once in the constructor with ten entries, None
        /// included; every lookup by view indexes this table, so looking up a view without an entry
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<NavigationViews, ViewData> viewData;
        /// <summary>
        /// Starts at None and changes only inside a navigation callback that reports success, so
        /// the *ViewSelected getters reflect completed navigation, not requested navigation.
        /// </summary>
        private NavigationViews selectedView = NavigationViews.None;
        /// <summary>
        /// The current server endpoint; IsCurrentEndpoint compares notifications against it, and
        /// null means no server is chosen.
        /// </summary>
        private ServerEndpointModel endpoint;
        private SiteModel site;
        /// <summary>
        /// Widget set by SetSelectedApplication; while non-null, navigating to Applications goes
        /// through the widget's Navigate instead of the region manager.
        /// </summary>
        private ApplicationSettingsWidgetViewModel selectedApplication;
        /// <summary>
        /// Backing value for ApplicationsViewEnabled, set from outside; it is false until someone
        /// assigns it.
        /// </summary>
        private bool applicationsViewEnabled;
        /// <summary>
        /// Display settings for one navigation view: the panel brush, the region view name to
        /// request, and the header text and its brush; ApplicationHeader is set only on the
        /// Applications entry, and SetSelectedApplication overwrites that entry's headers.
        /// </summary>
        private class ViewData
        {
            #region Properties

            public SolidColorBrush Brush { get; set; }

            public string ExportedViewName { get; set; }

            public string DisplayHeader { get; set; }

            public SolidColorBrush DisplayHeaderBrush { get; set; }

            public string ApplicationHeader { get; set; }

            #endregion
        }
        #endregion
        private bool isExpanded = true;
        private bool isSticky = true;
        #region Events
        public delegate void NavigateException();

        /// <summary>
        /// Raised just before an application widget's navigation error is rethrown from the
        /// NavigateToView callback.
        /// </summary>
        public event NavigateException NavigateExceptionEvent;
        #endregion
        #region Constructors

        public NavigationPanelViewModel(SystemSetupShellViewModel parent, IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            ParentShell = parent;
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            // The two subscriptions route endpoint add and delete notifications to OnEndpointAdded
            // and OnEndpointDeleted; the keys must match the publisher's topic strings exactly.
            PublishSubscribeFacade.Instance.Subscribe("ServerEndpointAdded D6AEAE04-2723-4AFB-8AB4-9630174C94CB", this.OnEndpointAdded , false);
            PublishSubscribeFacade.Instance.Subscribe("ServerEndpointDeleted FC874B76-4DF9-4820-A927-0E37817F7EE2", this.OnEndpointDeleted, false);

            // The table must be built before the calls below, because GoToStateUninitialized and
            // Refresh reach NavigateToView, which reads ExportedViewName from it; for example,
            // Servers resolves to the region view "Servers" and DevicesAndNumbers to
            // "DeviceShell".
            this.viewData = new Dictionary<NavigationViews, ViewData>
            {
                {
                    NavigationViews.Servers, new ViewData
                    {
                        Brush = this.ParseBrush("#404352"), 
                        ExportedViewName = "Servers",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_SERVER,
                        DisplayHeaderBrush = this.ParseBrush("#FFFFFF")
                    }
                },
                {
                    NavigationViews.Sites,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#816B8B"),
                        ExportedViewName = "Site",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_SITES,
                        DisplayHeaderBrush = this.ParseBrush("#FFFFFF")
                    }
                },
                {
                    NavigationViews.Infrastructures,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#BAB2BD"),
                        ExportedViewName = "Infrastructure",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_INFRASTRUCTURE,
                        DisplayHeaderBrush = this.ParseBrush("#000000")
                    }
                },
                {
                    NavigationViews.Organizations,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#96A0D1"),
                        ExportedViewName = "Organizations",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_ORGANIZATIONS,
                        DisplayHeaderBrush = this.ParseBrush("#000000")
                    }
                },
                {
                    NavigationViews.Locations,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#405A87"),
                        ExportedViewName = "Locations",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_LOCATIONS,
                        DisplayHeaderBrush = this.ParseBrush("#FFFFFF")
                    }
                },
                {
                    NavigationViews.Integrations,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#1B69C0"),
                        ExportedViewName = "Integrations",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_INTEGRATIONS,
                        DisplayHeaderBrush = this.ParseBrush("#FFFFFF")
                    }
                },
                {
                    NavigationViews.DevicesAndNumbers,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#22B3B3"),
                        ExportedViewName = "DeviceShell",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_DEVICES_AND_NUMBERS,
                        DisplayHeaderBrush = this.ParseBrush("#000000")
                    }
                },
                {
                    NavigationViews.Users,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#52BA65"),
                        ExportedViewName = "UserShell",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_USERS,
                        DisplayHeaderBrush = this.ParseBrush("#000000")
                    }
                },
                {
                    NavigationViews.Applications,
                    new ViewData
                    {
                        Brush = this.ParseBrush("#87254D"),
                        ExportedViewName = "Applications",
                        DisplayHeader = LocalizationResource.Navigation_Display_Header_APPLICATIONS,
                        DisplayHeaderBrush = this.ParseBrush("#FFFFFF"),
                        ApplicationHeader = "Applications"
                    }
                },
                {NavigationViews.None, new ViewData { Brush = this.ParseBrush("#000000"), ExportedViewName = "None", DisplayHeader = "None", DisplayHeaderBrush = this.ParseBrush("#FFFFFF") } }
            };

            // At this point selectedView is still None, so this call only nulls the endpoint and
            // site; it publishes nothing and does not navigate.
            this.GoToStateUninitialized();
            // Starts the asynchronous endpoint load, which sets the busy flag and later selects a
            // view through one of the GoToState methods.
            this.Refresh();
        }
        #endregion

        #region Properties
        public SystemSetupShellViewModel ParentShell { get; private set; }
        /// <summary>
        /// The brush for whichever view last finished navigating; it is None's brush until a
        /// navigation succeeds.
        /// </summary>
        public SolidColorBrush CurrentBrush
        {
            get
            {
                return this.viewData[this.selectedView].Brush;
            }
        }

        public string CurrentHeader
        {
            get
            {
                return this.viewData[this.selectedView].DisplayHeader;
            }
        }

        /// <summary>
        /// Always reads the Applications entry, whatever view is selected, so it shows the header
        /// from the last SetSelectedApplication call, or "Applications" before any.
        /// </summary>
        public string CurrenApplicationtHeader
        {
            get
            {
                return this.viewData[NavigationViews.Applications].ApplicationHeader;
            }
        }

        /// <summary>
        /// Despite its name, this returns the header brush of the currently selected view, not of
        /// the Applications entry.
        /// </summary>
        public SolidColorBrush CurrenApplicationtHeaderBrush
        {
            get
            {
                return this.viewData[this.selectedView].DisplayHeaderBrush;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            // The setter raises change notifications even when the value is unchanged, and also
            // notifies IsStickyAndExpanded, which depends on this flag.
            set
            {
                this.isExpanded = value;
                this.OnPropertyChanged(() => this.IsExpanded);
                this.OnPropertyChanged(() => this.IsStickyAndExpanded);
            }
        }

        public bool IsSticky
        {
            get
            {
                return this.isSticky;
            }
            // Notifies the two properties derived from isSticky as well, so the combined flag and
            // the tooltip stay in step.
            set
            {
                this.isSticky = value;
                this.OnPropertyChanged(() => this.IsSticky);
                this.OnPropertyChanged(() => this.IsStickyAndExpanded);
                this.OnPropertyChanged(() => this.StickyToggleButtonToolTipText);
            }
        }

        public bool IsStickyAndExpanded
        {
            get
            {
                // True only when both flags are set; for example, a pinned but collapsed panel
                // gives false.
                return this.isSticky && this.isExpanded;
            }
        }

        public string StickyToggleButtonToolTipText
        {
            get
            {
                return this.IsSticky
                    ? LocalizationResource.Navigation_Collapse_Menu
                    : LocalizationResource.Navigation_Pin_Menu;
            }
        }

        public bool ServerViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Servers;
            }

            // Only a true value triggers navigation, and a false value is ignored. The getter
            // changes only after NavigateToView's callback succeeds and raises PropertyChanged for
            // all properties, so a refused navigation makes the binding fall back to the old
            // selection. The other *ViewSelected setters below follow the same pattern.
            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Servers);
                }
            }
        }

        public bool SiteViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Sites;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Sites);
                }
            }
        }

        public bool InfrastructureViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Infrastructures;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Infrastructures);
                }
            }
        }

        public bool OrganizationViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Organizations;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Organizations);
                }
            }
        }

        public bool LocationViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Locations;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Locations);
                }
            }
        }

        public bool IntegrationViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Integrations;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Integrations);
                }
            }
        }

        public bool DevicesAndNumbersViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.DevicesAndNumbers;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.DevicesAndNumbers);
                }
            }
        }

        public bool UserViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Users;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Users);
                }
            }
        }

        public bool AppSettingsViewSelected
        {
            get
            {
                return this.selectedView == NavigationViews.Applications;
            }

            set
            {
                if (value == true)
                {
                    this.NavigateToView(NavigationViews.Applications);
                }
            }
        }

        public bool ServerViewEnabled
        {
            get
            {
                // A prefix match on claim values, so any claim whose value starts with
                // "ServerRead" enables the view; the other *ViewEnabled getters check their own
                // prefixes the same way.
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("ServerRead"));
            }
        }

        public bool SiteViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("SiteUpdate"));
            }
        }

        public bool InfrastructureViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("ModuleCreate"));
            }
        }

        public bool OrganizationsViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("OrganizationCreate"));
            }
        }

        public bool LocationsViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("LocationCreate"));
            }
        }

        public bool IntegrationsViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("IntegrationCreate"));
            }
        }

        public bool DevicesNumbersViewEnabled
        {
            get
            {
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("DeviceTypeWithCategoryCreate"));
            }
        }

        public bool UsersViewEnabled
        {
            get
            {
                // Either of two claim prefixes enables the Users view.
                return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("UserCreate") || c.Value.StartsWith("MessagingGroupCreate"));
            }
        }

        public bool ApplicationsViewEnabled
        {
            get
            {
                return applicationsViewEnabled;
            }
            set
            {
                // Raises a change only on a real change, unlike IsExpanded and IsSticky, which
                // raise one on every assignment.
                if (value != applicationsViewEnabled)
                {
                    applicationsViewEnabled = value;
                    this.OnPropertyChanged(() => this.ApplicationsViewEnabled);
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Called when the navigation panel state is set to initialized without the server or site yet chosen.
        /// </summary>
        public void GoToStateUninitialized()
        {
            // Both fields are cleared even when the view is already None; in that case the events
            // below are not published.
            this.endpoint = null;
            this.site = null;

            // Publishing null tells subscribers that no endpoint or site is selected; this happens
            // only when leaving some other view.
            if (selectedView != NavigationViews.None)
            {
                this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Publish(this.endpoint);
                this.eventAggregator.GetEvent<SiteSelectedEvent>().Publish(this.site);
                this.NavigateToView(NavigationViews.None);
            }
        }


        /// <summary>
        /// Called when the system setup application has been initialized and the requested server is not found.
        /// </summary>
        public void GoToStateServerNotFound()
        {
            // The site is cleared together with the endpoint, since a site belongs to a server
            // endpoint.
            this.endpoint = null;
            this.site = null;

            // If Servers is already shown, nothing is published and no navigation happens, so
            // subscribers keep the values they last received.
            if (this.selectedView != NavigationViews.Servers)
            {
                this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Publish(this.endpoint);
                this.eventAggregator.GetEvent<SiteSelectedEvent>().Publish(this.site);
                this.NavigateToView(NavigationViews.Servers);
            }
        }

        /// <summary>
        /// Called as the application is being initialized and the requested server is found.
        /// </summary>
        public void GoToStateServerFound(ServerEndpointModel selectedEndpoint)
        {
            // Only the endpoint changes; the stored site is kept and republished below as it
            // stands, which may be null.
            this.endpoint = selectedEndpoint;

            if (this.selectedView != NavigationViews.Servers)
            {
                this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Publish(this.endpoint);
                this.eventAggregator.GetEvent<SiteSelectedEvent>().Publish(this.site);
                this.NavigateToView(NavigationViews.Servers);
            }
        }

        /// <summary>
        /// Called as the application is being initialized and the requested server and site is found.
        /// </summary>
        public void GoToStateSiteFound(ServerEndpointModel selectedEndpoint, SiteModel selectedSite)
        {
            this.endpoint = selectedEndpoint;
            this.site = selectedSite;

            // When Sites is already shown, the fields are updated but nothing is published, and
            // the busy flag is not cleared by this method.
            if (this.selectedView != NavigationViews.Sites)
            {
                this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Publish(this.endpoint);

                // site selected

                if (this.site == null)
                {
                    // With no site on the server, a site named "NewSite" is created for the
                    // endpoint. The created site is stored and published through the dispatcher
                    // only if creation succeeded.
                    SystemSetupFacade.Instance.AddSite(new SiteModel { ServerEndpoint = this.endpoint, Name = "NewSite" }).ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                this.site = task.Result;
                                this.eventAggregator.GetEvent<SiteSelectedEvent>().Publish(this.site);
                            });
                        }

                        // Navigation to Sites is requested whether or not the site creation
                        // failed.
                        NavigateToView(NavigationViews.Sites);

                        // Clears the busy flag set by Refresh; the same key must be used so the
                        // busy waiter can match it.
                        Dispatcher.BeginInvoke(() => this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false));
                    });
                }
                else
                {
                    this.eventAggregator.GetEvent<SiteSelectedEvent>().Publish(this.site);

                    // This is the same claim test as SiteViewEnabled: a user without a
                    // "SiteUpdate" claim is sent to Servers even though a site was found.
                    if (!ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(c => c.Value.StartsWith("SiteUpdate")))
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            this.NavigateToView(NavigationViews.Servers);
                            this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false);
                        });
                    }
                    else
                    {
                        this.NavigateToView(NavigationViews.Sites);
                        Dispatcher.BeginInvoke(() => this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false));
                    }
                }
            }
        }

        public void SetSelectedApplication(ApplicationSettingsWidgetViewModel appsettingsViewModel, string headerText)
        {
            // Stores the widget before navigating, so the Applications branch of NavigateToView
            // finds it.
            this.selectedApplication = appsettingsViewModel;
            this.viewData[NavigationViews.Applications].ApplicationHeader = headerText;
            // The panel header shows the name in upper case, for example "Setup" becomes "SETUP",
            // while CurrenApplicationtHeader keeps the text as given; a null headerText throws
            // here.
            this.viewData[NavigationViews.Applications].DisplayHeader = headerText.ToUpper(CultureInfo.CurrentCulture);
            // The chosen widget's screen is opened, whichever view is shown now.
            this.NavigateToView(NavigationViews.Applications);
        }

        /// <summary>
        /// Use the region navigation service to set the view for the content area.
        /// </summary>
        /// <param name="view">The view to show.</param>
        public void NavigateToView(NavigationViews view)
        {
            // With no widget selected, Applications falls through to normal region navigation
            // using the view name "Applications".
            if (view == NavigationViews.Applications &&  selectedApplication != null)
            {
                selectedApplication.Navigate(navresult => 
                {
                    if (navresult.Result == true)
                    {
                        selectedView = view;
                        // An empty property name tells bindings that every property may have
                        // changed, which refreshes all selection, brush and header bindings
                        // together.
                        OnPropertyChanged(string.Empty);
                    }
                    else if (navresult.Error != null)
                    {
                        // Subscribers are told first, then the navigation error is rethrown from
                        // inside the callback; a false result with no error changes nothing.
                        NavigateExceptionEvent?.Invoke();
                        throw navresult.Error;
                    }
                    });
                return;
            }
            // Asks Prism to load the named view into "SystemSetupContentRegion"; the callback
            // receives a nullable Result.
            this.regionManager.RequestNavigate("SystemSetupContentRegion", this.GetExportedViewName(view), navresult =>
            {
                // The view is recorded only on a definite success; a null or false result keeps
                // the previous selection.
                if (navresult.Result.HasValue == true && navresult.Result == true)
                {
                    selectedView = view;
                }
                // Raised on failure too, so two-way selection bindings are re-read and fall back
                // to the view actually shown.
                this.OnPropertyChanged(string.Empty);
            });
        }
        #endregion

        #region Private methods
        /// <summary>
        /// An added endpoint whose id and timestamp differ from the current one is loaded together
        /// with its first site; a notification for the current endpoint is ignored.
        /// </summary>
        public void OnEndpointAdded(NotificationData data)
        {
            // The notification's ServerEndpointId and Timestamp are read from here.
            var notification = ServerEndpointNotification.Parse(data);
            if (!this.IsCurrentEndpoint(notification.ServerEndpointId, notification.Timestamp))
            {
                // The same id with a new timestamp also counts as a different endpoint and
                // triggers a reload.
                this.GetServerEndpointAndSite(notification.ServerEndpointId);  
            }
        }
        public void OnEndpointDeleted(NotificationData data)
        {
            var notification = ServerEndpointNotification.Parse(data);
            // Only deletion of the endpoint currently in use matters; it sends the panel to the
            // server-not-found state through the null branch below.
            if (this.IsCurrentEndpoint(notification.ServerEndpointId, notification.Timestamp))
            {
                this.GetServerEndpointAndSite(null);
            }
        }

        private void Refresh()
        {
            // Set before the asynchronous call; the continuations clear it through
            // Dispatcher.BeginInvoke with the same key.
            this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", true);
            SystemSetupFacade.Instance.GetServerEndpoints().ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Only the first endpoint returned is used, and an empty list yields null,
                        // which leads to the server-not-found state.
                        var selectedEndpoint = task.Result.FirstOrDefault();
                        this.GetServerEndpointAndSite(selectedEndpoint?.Id);
                    });
                }
                else
                {
                    // No endpoint was found, the application should be in initialization stage - so go and set the server endpoint.
                    Dispatcher.BeginInvoke(() =>
                    {
                        this.GoToStateServerNotFound();
                        this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false);
                    });
                }
            });
        }

        /// <summary>
        /// Resolves an endpoint id to a state: null or a failed or missing endpoint ends in
        /// GoToStateServerNotFound, and otherwise the endpoint's sites are fetched and
        /// GoToStateSiteFound is called with the first one.
        /// </summary>
        private void GetServerEndpointAndSite(int? serverEndpointId)
        {
            if (serverEndpointId == null)
            {
                // No server endpoint was found, the application should be in initialization stage - so go and set the server endpoint.
                this.GoToStateServerNotFound();
                Dispatcher.BeginInvoke(() => this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false));
            }
            else
            {
                // The continuation runs on the synchronization context captured when this method
                // runs, so GoToState calls made from it touch the view model on that context.
                SystemSetupFacade.Instance.GetServerEndpoint(serverEndpointId.Value).ContinueWith(task =>
                {
                    if (!task.IsFaulted && task.Result != null)
                    {
                        // A failed site query and an empty site list both pass a null site, which
                        // makes GoToStateSiteFound create a "NewSite"; the inner continuation uses
                        // the context current when the outer one runs.
                        SystemSetupFacade.Instance.GetSites(task.Result).ContinueWith(task2 => this.GoToStateSiteFound(task.Result, !task2.IsFaulted ? task2.Result.FirstOrDefault() : null), TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        // No endpoint was found, the application should be in initialization stage - so go and set the server endpoint.
                        this.GoToStateServerNotFound();
                        Dispatcher.BeginInvoke(() => this.ParentShell.BusyWaiter.SetBusyState("NavigationPanelViewModel.Refresh", false));
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Determines whether the given id and timestamp match the current server endpoint.
        /// </summary>
        /// <param name="endpointId">The server endpoint id.</param>
        /// <param name="timestamp">The server endpoint timestamp.</param>
        /// <returns>True if they match the current server endpoint.</returns>
        private bool IsCurrentEndpoint(int endpointId, IEnumerable<byte> timestamp)
        {
            // All three must hold: an endpoint is set, the ids are equal, and the timestamps match
            // byte for byte; the stored timestamp goes through NullAsEmpty before being compared.
            return this.endpoint != null && this.endpoint.Id == endpointId && this.endpoint.Timestamp.NullAsEmpty().SequenceEqual(timestamp);
        }


        /// <summary>
        /// Returns the exported view name for a view.
        /// </summary>
        /// <param name="view">The view to return name for.</param>
        /// <returns>The exported view name.</returns>
        private string GetExportedViewName(NavigationViews view)
        {
            // Throws KeyNotFoundException for a view with no entry in viewData.
            return this.viewData[view].ExportedViewName;
        }

        /// <summary>
        /// Parses a string to a color brush.
        /// </summary>
        /// <param name="color">The string represenation of the color.</param>
        /// <returns>A color brush.</returns>
        private SolidColorBrush ParseBrush(string color)
        {
            // Expects six hex digits after an optional '#'; shorter strings throw from Substring,
            // and any alpha digits are not read.
            color = color.Replace("#", string.Empty);
            // Each pair is read as base 16 and narrowed to a byte; for example, "#404352" gives r
            // 64, g 67, b 82.
            byte r = (byte)Convert.ToUInt32(color.Substring(0, 2), 16);
            byte g = (byte)Convert.ToUInt32(color.Substring(2, 2), 16);
            byte b = (byte)Convert.ToUInt32(color.Substring(4, 2), 16);

            // Alpha is fixed at 255, so every brush from here is fully opaque.
            return new SolidColorBrush(Color.FromArgb(255, r, g, b));
        }
        #endregion
    }
}
