using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// This class acts as a facade to all stuff related to login and
    /// general access to entities kept in central database.
    /// </summary>
    public class UniteFacade : IUniteFacade
    {
        /// <summary>
        /// Is user logged in? If so repositories are initialized
        /// and system is aware of entities supplied by it.
        /// </summary>
        private bool isLoggedIn;

        private bool hasStartedPubsub;
        /// <summary>
        /// Object synchronizes access to private fields.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Prevent interleaved complete refresh.
        /// </summary>
        private SemaphoreSlim completeRefreshLock = new SemaphoreSlim(1);

        /// <summary>
        /// When the site data is loaded this is true, otherwise false.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Current site when loaded otherwise null.
        /// </summary>
        private SiteModel currentSite;

        /// <summary>
        /// Set while logged in referring to domain user.
        /// </summary>
        private UserInfo currentUser;

        /// <summary>
        /// Current organization when set.
        /// </summary>
        private OrganizationModel currentUnit;

        /// <summary>
        /// Instantiate a UniteFacade.
        /// </summary>
        public UniteFacade()
        {
            ResetClaimsIdentitySession();
            Organizations = new OrganizationRepository(this);
            AssignmentAreas = new AssignmentAreaRepository(this);
            Users = new UserRepository(this);
            DeviceAddresses = new DeviceAddressRepository(this);
            DeviceTypes = new DeviceTypeRepository(this);
            Categories = new CategoryRepository(this);
            Locations = new LocationRepository(this);
            EventKinds = new EventKindRepository(this);
            Events = new EventRepository(this);
            Integrations = new IntegrationRepository(this);
            WorkShifts = new WorkShiftRepository(this);
            Teams = new TeamRepository(this);
            WorkShiftAssignments = new WorkShiftAssignmentRepository(this);
            UserAssignments = new UserAssignmentRepository(this);
            AssignmentRoles = new AssignmentRoleRepository(this);
            RtlsBadges = new RtlsBadgeRepository(this);
            Patients = new PatientInformationRepository(this);
        }
        #region DataAccessUpdated event + raiser
        /// <summary>
        /// Occurs when access is started, updated or completed.
        /// </summary>
        public event EventHandler<DataAccessEventArgs> DataAccessUpdated;

        /// <summary>
        /// Occurs when site data is loading. 
        /// </summary>
        public event EventHandler<DataAccessProgressEventArgs> LoadProgressUpdated;

        /// <summary>
        /// Occurs when one of the properties listed below are updated, 
        /// event gives the name of the properly.
        /// </summary>
        public event EventHandler<string> PropertyChanged;

        /// <summary>
        /// Occurs when error occurs in publish / subscribe streaming.
        /// </summary>
        public event EventHandler<Exception> PubSubError;

        /// <summary>
        /// Raise event DataAccessUpdated with given arguments when event has listeners.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="args">the event arguments</param>
        public void InvokeDataAccessUpdated(object sender, DataAccessEventArgs args)
        {
            DataAccessUpdated?.Invoke(sender, args);
        }
        #endregion
        #region properties

        /// <summary>
        /// Current site.
        /// </summary>
        public SiteModel CurrentSite
        {
            get { return currentSite; }
            set
            {
                if (currentSite == value)
                {
                    return;
                }
                currentSite = value;
                PropertyChanged?.Invoke(this, nameof(CurrentSite));
            }
        }

        /// <summary>
        /// Returns the unit that a user (system administrator) has selected.
        /// </summary>
        public OrganizationModel CurrentUnit
        {
            get { return currentUnit; }
            set
            {
                if (currentUnit == value)
                {
                    return;
                }
                currentUnit = value;
                PropertyChanged?.Invoke(this, nameof(CurrentUnit));
            }
        }

        /// <summary>
        /// True when site data is loaded, false while reloading.
        /// </summary>
        public bool IsLoaded 
        {  
            get { return isLoaded; } 
            set 
            {
                if(isLoaded == value)
                {
                    return;
                }
                isLoaded = value;
                PropertyChanged?.Invoke(this, nameof(IsLoaded));
            }
        }

        /// <summary>
        /// When logged in this is assigned to user logged in.
        /// </summary>
        public UserInfo CurrentUser { get { return currentUser; } 
            set
            {
                if (Equals(currentUser, value))
                {
                    return;
                }
                currentUser = value;
                PropertyChanged?.Invoke(this, nameof(CurrentUser));
            }
        }
        #endregion
        #region method

        /// <summary>
        /// Attempt logging into Unite system.
        /// </summary>
        /// <param name="username">username of user</param>
        /// <param name="password">password of user</param>
        /// <returns>login result</returns>
        public async Task<LoginResult> LoginAsync(string username, string password)
        {
            try
            {
                // Credentials are handed to the session manager before the token is requested, so
                // the token call below authenticates as this user.
                ClaimsIdentitySessionManager.UseLoginName(true, true, username, password);
                // Token acquisition blocks on the service call, so it runs on a worker task to
                // keep the caller responsive.
                await Task.Factory.StartNew(() =>
                {
                    ClaimsIdentitySessionManager.GetToken2();
                });

                // Access rights come from the claims of the token just obtained; read access plus
                // either activation or updator access is the minimum to proceed.
                var user = new UserInfo(ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims);
                if (!user.HasReadAccess || (!user.HasActivationAccess && !user.HasUpdatorAccess))
                {
                    return AccessRightsFail();
                }
                // Site and the organization and area repositories must be loaded before units with
                // assign rights can be determined.
                await Initialize();
                var units = await Organizations.GetUnitsWithAssignRightsForUser(user);

                var areas = await AssignmentAreas.GetAll();
                // None of the assignments is allowed for OnlyDashboard areas
                var onlyOneStrategy = units
                    .PairOnIdWith(areas, org => org.Id, area => area.Organization.Id)
                    .Where(pair => pair.Item2.WorkShiftStrategy != WorkShiftStrategy.OnlyDashboard)
                    .Select(pair => pair.Item2.WorkShiftStrategy).ToList();

                // An empty list means no unit the user may assign in has a usable area, which is
                // reported through its own flag in the login result.
                if (!onlyOneStrategy.Any())
                {
                    // No applicable strategy in any unit
                    Reset();
                    return new LoginResult(false, false, false, true, null, null);
                }

                // When every remaining area uses WorkShiftsWithProfession, only user assignment is
                // possible, and that needs both activation and updator rights rather than either
                // one.
                if (onlyOneStrategy.All(s => s == WorkShiftStrategy.WorkShiftsWithProfession))
                {
                    // User assignment only, allowed if user has updator AND activate rights
                    if (!user.HasActivationAccess || !user.HasUpdatorAccess)
                    {
                        return AccessRightsFail();
                    }
                }

                // Login state and user are set together under the lock so readers never see one
                // without the other.
                lock (lockObject)
                {
                    isLoggedIn = true;
                    CurrentUser = user;
                }
                // Pub/sub is started before the repositories initialize, because their Initialize
                // methods subscribe to notifications.
                StartPubsub();
                // Runs in the background without being awaited, so login returns before site data
                // has finished loading; callers use WaitUntilLoaded.
                InitializeRepositories();
                return new LoginResult(false, false, false, false, null, null);
            }
            catch (CheckCredentialsException ex)
            {
                // Every failure path calls Reset so no token or partly loaded repository survives
                // a failed login.
                Reset();
                return new LoginResult(false, false, false, false, ex, null);
            }
            catch (System.ServiceModel.Security.MessageSecurityException ex)
            {
                Reset();
                // An InternalError fault from the server is reported as a communication problem,
                // not as bad credentials.
                if (ex.InnerException is System.ServiceModel.FaultException faultException &&
                    faultException.Message == "InternalError")
                    return new LoginResult(false, false, true, false, ex, null);

                if (ex.InnerException is System.ServiceModel.FaultException faultException1 &&
                    faultException1.Message.Contains("User is blocked"))
                {
                    // The blocked message carries the block end time after the first ';', which is
                    // parsed and converted to local time; without a ';' IndexOf gives -1 and the
                    // whole message is parsed.
                    string errMessage = faultException1.Message;
                    var blockedEndDate =
                        DateTime.Parse(errMessage.Substring(errMessage.IndexOf(';') + 1)).ToLocalTime();
                    return new LoginResult(false, false, false, false, null, blockedEndDate);
                }

                // Any other message security failure is reported through the first flag of the
                // login result.
                return new LoginResult(true, false, false, false, ex, null);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                Reset();
                return new LoginResult(false, false, true, false, ex, null);
            }
            catch (TimeoutException ex)
            {
                Reset();
                return new LoginResult(false, false, true, false, ex, null);
            }
            catch (Exception ex)
            {
                Reset();
                return new LoginResult(false, false, true, false, ex, null);
            }
        }

        /// <summary>
        /// Shared exit for insufficient rights: clears session and repositories and sets the
        /// access-rights flag.
        /// </summary>
        private LoginResult AccessRightsFail()
        {
            Reset();
            return new LoginResult(false, true, false, false, null, null);
        }

        /// <summary>
        /// Logout current user stopping any update streaming and unload data loaded from site.
        /// </summary>
        public void Logout()
        {
            Reset();
        }

        /// <summary>
        /// For debugging: enumerate claims in identity ordered by value.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ListClaims()
        {
            ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.OrderBy(claim => claim.Value)
                .ForEach(claim =>
                {

                });
        }
        /// <summary>
        /// Wipe out any authentication data from target Site and make clear neither user is logged in
        /// nor organization is specified.
        /// </summary>
        private void ResetClaimsIdentitySession()
        {
            // The token is cleared before the login state, so nothing can use the old token while
            // isLoggedIn is false.
            ClaimsIdentitySessionManager.ClearToken();
            lock (lockObject)
            {
                isLoggedIn = false;
                CurrentUser = null;
            }
        }
        /// <summary>
        /// Start listening to relevant updates to repositories. Events invoked will reload
        /// affected entities on this client.
        /// </summary>
        public void StartPubsub()
        {
            // The pub/sub client is shared, so it is only started when not already running; one
            // that started earlier is reused.
            if (!PublishSubscribeFacade.Instance.IsStarted())
            {
                DataAccessUpdated?.Invoke(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, "Attempting to start pubsub client"));
                // Let Facade know notifications in general can be acquired.
                PublishSubscribeFacade.Instance.StartSync(RaisePubSubError, RaisePubSubError);
                // No completion event is raised if StartSync returns without the client running;
                // errors arrive through RaisePubSubError instead.
                if (PublishSubscribeFacade.Instance.IsStarted())
                {
                    DataAccessUpdated?.Invoke(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, "pubsub client started"));
                }
            }
            hasStartedPubsub = true;
        }

        private void RaisePubSubError(Exception ex)
        {
            PubSubError?.Invoke(this, ex);
        }

        /// <summary>
        /// While reloading site data we keep repositories in a state where
        /// the GUI does not need to handle different situations - it just needs
        /// to listen to property changed events (WorkShiftAssignments, UserAssignments).
        /// </summary>
        public async Task ReloadSiteData()
        {
            // IsLoaded stays false until every refresh finishes, which holds WaitUntilLoaded
            // callers and makes notification handlers ignore updates.
            IsLoaded = false;

            // Intialize progress
            int totalUsers = 10000; // provisional total
            int currentUsers = 0;
            int totalDevices = 10000;
            int currentDevices = 0;
            int totalWorkShifts = 10000;
            int currentWorkShifts = 0;
            int totalBadges = 10000;
            int currentBadges = 0;

            // Totals and counts are read through closures so each report reflects the latest
            // values from all four refreshes.
            Func<int> totalNow = () => totalUsers + totalDevices + totalWorkShifts + totalBadges;
            Func<int> currentNow = () => currentUsers + currentDevices + currentWorkShifts + currentBadges;

            // The four large refreshes report progress; the smaller ones below do not and only
            // take part in the final wait.
            var usersDone = Users.Refresh(progress =>
            {
                totalUsers = progress.Total;
                currentUsers = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(ReloadSiteData), newNow, currentNow(), totalNow()));
            });
            var devicesDone = DeviceAddresses.Refresh(progress =>
            {
                totalDevices = progress.Total;
                currentDevices = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(ReloadSiteData), newNow, currentNow(), totalNow()));
            });
            var workShiftsDone = WorkShifts.Refresh(progress =>
            {
                totalWorkShifts = progress.Total;
                currentWorkShifts = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(ReloadSiteData), newNow, currentNow(), totalNow()));
            });
            var badgesDone = RtlsBadges.Refresh(progress =>
            {
                totalBadges = progress.Total;
                currentBadges = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(ReloadSiteData), newNow, currentNow(), totalNow()));
            });
            var deviceTypesDone = DeviceTypes.Refresh();
            var categoriesDone = Categories.Refresh();
            var locationsDone = Locations.Refresh();
            var eventKindsDone = EventKinds.Refresh();
            var eventsDone = Events.Refresh();
            var integrationsDone = Integrations.Refresh();
            var teamsDone = Teams.Refresh();

            // If any refresh faults, the await throws and IsLoaded remains false.
            await Task.WhenAll(usersDone, devicesDone, workShiftsDone, badgesDone, deviceTypesDone, categoriesDone, locationsDone, eventKindsDone,
                eventsDone, integrationsDone, teamsDone);
            IsLoaded = true;
        }

        /// <summary>
        /// Reload all data that is specific to selected unit. Leaves the repositories
        /// in uninitialized stage.
        /// </summary>
        /// <param name="unit">organization</param>
        public async Task SetUnitAndReloadData(OrganizationModel unit)
        {
            // The unit is set before the refreshes start, so they load data for the new unit; the
            // clears make sure nothing from the previous unit stays shown.
            CurrentUnit = unit;
            WorkShiftAssignments.Clear();
            UserAssignments.Clear();
            AssignmentRoles.Clear();
            Patients.Clear();

            // Intialize progress
            int totalWorkShiftAssignmentShifts = 10000; // provisional total
            int currentWorkShiftAssignmentShifts = 0;
            int totalUserAssignmentShifts = 10000;
            int currentUserAssignmentShifts = 0;

            Func<int> totalNow = () => totalWorkShiftAssignmentShifts + totalUserAssignmentShifts;
            Func<int> currentNow = () => currentWorkShiftAssignmentShifts + currentUserAssignmentShifts;

            var workShiftShiftsDone = WorkShiftAssignments.Refresh(progress =>
            {
                totalWorkShiftAssignmentShifts = progress.Total;
                currentWorkShiftAssignmentShifts = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(SetUnitAndReloadData), newNow, currentNow(), totalNow()));
            });
            var userShiftsDone = UserAssignments.Refresh(progress =>
            {
                totalUserAssignmentShifts = progress.Total;
                currentUserAssignmentShifts = progress.TotalNumberFetched;
                var newNow = progress.NumberFetchedSinceLastNotification;
                LoadProgressUpdated?.Invoke(this, new DataAccessProgressEventArgs(nameof(SetUnitAndReloadData), newNow, currentNow(), totalNow()));
            });
            var assignmentRolesDone = AssignmentRoles.Refresh();
            var patientsDone = Patients.Refresh();

            await Task.WhenAll(workShiftShiftsDone, userShiftsDone, assignmentRolesDone, patientsDone);
        }

        /// <summary>
        /// Polls every 200 ms on a worker thread instead of waiting on a signal; it returns only
        /// once IsLoaded becomes true, so a load that never ends keeps it waiting.
        /// </summary>
        public async Task WaitUntilLoaded(string whoIsWaiting = null)
        {
            // Returns at once when already loaded, without raising any DataAccessUpdated events.
            if (!isLoaded)
                await Task.Factory.StartNew(() =>
                {
                    InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, "WaitUntilLoaded by " + whoIsWaiting));
                    // If this fails, it might be that something went wrong in Initialize across in ReloadSiteData
                    while (!isLoaded)
                    {
                        Thread.Sleep(200);
                    }
                    InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, "WaitUntilLoaded by " + whoIsWaiting));
                });
        }
        #endregion
        #region detail method
        /// <summary>
        /// On logging in the repositories are initialized asynchronously.
        /// </summary>
        private void InitializeRepositories()
        {
            // Start async on initializing repositories
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Site data is reloaded only when not already loaded; repositories are
                    // initialized, and subscribe, after the data is in place, even when it failed.
                    if(!IsLoaded)
                        await ReloadSiteData();
                }
                catch (Exception ex)
                {
                    InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, "reloading site data failed", ex));
                    // Make wait until loaded stop and deliver gracefully
                    IsLoaded = true;
                }
                Organizations.Initialize();
                AssignmentAreas.Initialize();
                Users.Initialize();
                DeviceAddresses.Initialize();
                DeviceTypes.Initialize();
                Categories.Initialize();
                Locations.Initialize();
                EventKinds.Initialize();
                Events.Initialize();
                Integrations.Initialize();
                WorkShifts.Initialize();
                Teams.Initialize();
                WorkShiftAssignments.Initialize();
                UserAssignments.Initialize();
                AssignmentRoles.Initialize();
                RtlsBadges.Initialize();
                Patients.Initialize();
            });
        }

        /// <summary>
        /// Initialize some critical repositories to get sense into displaying server/site.
        /// </summary>
        private async Task Initialize()
        {
            // Mappings must be configured before any facade call maps service data into models.
            AutoMapperInitializer.Initialize();

            // Some things must have finished before we have sense in any entities
            var endpoint = await GetEndpoint();
            CurrentSite = await GetSite(endpoint);
            // Task necessary for initial setup of GUI.
            var organizationsTask = Organizations.Refresh();
            var areasTask = AssignmentAreas.Refresh();
            await Task.WhenAll(organizationsTask, areasTask);
        }

        /// <summary>
        /// Reset repositories to empty, clear claims identity and set <see cref="isLoggedIn"/> to false.
        /// </summary>
        private void Reset()
        {
            // The repositories cleared here are the ones filled by Initialize and by unit
            // selection; the other site-wide repositories keep their contents.
            CurrentSite = null;
            ResetClaimsIdentitySession();
            Organizations.Clear();
            AssignmentAreas.Clear();
            WorkShiftAssignments.Clear();
            UserAssignments.Clear();
            AssignmentRoles.Clear();
            Patients.Clear();
        }

        /// <summary>
        /// Attempt to acquire the endpoint with host,port,secured pairs.
        /// </summary>
        /// <exception cref="ApplicationException">when loading the endpoint fails</exception>
        /// <returns>the endpoint</returns>
        private async Task<ServerEndpointModel> GetEndpoint()
        {
            InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, "loading endpoint"));
            try
            {
                // Only the first endpoint is used; an empty or null list yields a null endpoint
                // rather than an exception.
                var endpoint = (await SystemSetupFacade.Instance.GetServerEndpoints())?.FirstOrDefault();

                InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, "completed loading endpoint"));
                return endpoint;
            }
            catch (Exception ex)
            {
                InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, "loading endpoint failed", ex));
                // The original exception is not kept as inner exception; it is passed only with
                // the AccessFailed event.
                throw new ApplicationException("No server endpoint defined!");
            }
        }

        /// <summary>
        /// Attempt to acquire information about the site that we are logged into. In a multisite setting,
        /// this site should be chosen to correspond to what was selected up front.
        /// </summary>
        /// <param name="endpoint">where to see site</param>
        /// <exception cref="ApplicationException">when loading the site fails</exception>
        /// <returns>the site</returns>
        private async Task<SiteModel> GetSite(ServerEndpointModel endpoint)
        {
            InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, "loading site"));
            try
            {
                var sitesCf = SystemSetupFacade.Instance.GetSites(endpoint);
                // Only the first site is used; a null result is returned as is, and the endpoint
                // is attached only to a non-null site.
                var site = (await sitesCf)?.FirstOrDefault();
                InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, "completed loading site"));
                if (site != null)
                {
                    site.ServerEndpoint = endpoint;
                }
                return site;
            }
            catch (Exception ex)
            {
                InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, "loading site failed", ex));
                throw new ApplicationException($"No site defined at {endpoint?.Host}:{endpoint?.Port}");
            }
        }
        #endregion
        #region repository accessors

        /// <summary>
        /// access to organizations
        /// </summary>
        public OrganizationRepository Organizations { get; }

        /// <summary>
        /// access to areas
        /// </summary>
        public AssignmentAreaRepository AssignmentAreas { get; }

        /// <summary>
        /// access to users
        /// </summary>
        public UserRepository Users { get; }

        /// <summary>
        /// access to device addresses
        /// </summary>
        public DeviceAddressRepository DeviceAddresses { get; }

        /// <summary>
        /// access to device types
        /// </summary>
        public DeviceTypeRepository DeviceTypes { get; }

        /// <summary>
        /// access to categories
        /// </summary>
        public CategoryRepository Categories { get; }

        /// <summary>
        /// access to locations
        /// </summary>
        public LocationRepository Locations { get; }

        /// <summary>
        /// access to event kinds
        /// </summary>
        public EventKindRepository EventKinds { get; }

        /// <summary>
        /// access to events
        /// </summary>
        public EventRepository Events { get; }

        /// <summary>
        /// access to integrations
        /// </summary>
        public IntegrationRepository Integrations { get; }

        /// <summary>
        /// access to work shifts
        /// </summary>
        public WorkShiftRepository WorkShifts { get; }

        /// <summary>
        /// access to teams
        /// </summary>
        public TeamRepository Teams { get; }

        /// <summary>
        /// access to work shift assignments
        /// </summary>
        public WorkShiftAssignmentRepository WorkShiftAssignments { get; }

        /// <summary>
        /// access to user assignments
        /// </summary>
        public UserAssignmentRepository UserAssignments { get; }

        /// <summary>
        /// access to assignment roles
        /// </summary>
        public AssignmentRoleRepository AssignmentRoles { get; }

        /// <summary>
        /// access to RTLS badges
        /// </summary>
        public RtlsBadgeRepository RtlsBadges { get; }

        /// <summary>
        /// access to patient information
        /// </summary>
        public PatientInformationRepository Patients { get; }

        #endregion
    }
}
