/*
 * Declares the data entry point of the assign application: login and logout, the current site,
 * unit and user, and one repository per kind of entity. It also declares events for data access,
 * load progress, property changes and publish/subscribe errors. Accessors such as UserAccessor
 * read CurrentSite.ServerEndpoint and report each request through InvokeDataAccessUpdated.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Login and general access to the entities kept in the central database; see <see cref="UniteFacade"/>.
    /// </summary>
    public interface IUniteFacade
    {
        /// <summary>
        /// Raised through InvokeDataAccessUpdated. UserAccessor passes the facade itself as sender
        /// and an AccessStarted event for each batch it loads.
        /// </summary>
        event EventHandler<DataAccessEventArgs> DataAccessUpdated;

        event EventHandler<DataAccessProgressEventArgs> LoadProgressUpdated;

        event EventHandler<string> PropertyChanged;

        event EventHandler<Exception> PubSubError;

        SiteModel CurrentSite { get; }

        OrganizationModel CurrentUnit { get; }

        bool IsLoaded { get; }

        UserInfo CurrentUser { get; }

        OrganizationRepository Organizations { get; }

        AssignmentAreaRepository AssignmentAreas { get; }

        UserRepository Users { get; }

        DeviceAddressRepository DeviceAddresses { get; }

        DeviceTypeRepository DeviceTypes { get; }

        CategoryRepository Categories { get; }

        LocationRepository Locations { get; }

        EventKindRepository EventKinds { get; }

        EventRepository Events { get; }

        IntegrationRepository Integrations { get; }

        WorkShiftRepository WorkShifts { get; }

        TeamRepository Teams { get; }

        WorkShiftAssignmentRepository WorkShiftAssignments { get; }

        UserAssignmentRepository UserAssignments { get; }

        AssignmentRoleRepository AssignmentRoles { get; }

        RtlsBadgeRepository RtlsBadges { get; }

        PatientInformationRepository Patients { get; }

        /// <summary>
        /// Public so that accessors outside the facade can raise DataAccessUpdated.
        /// </summary>
        void InvokeDataAccessUpdated(object sender, DataAccessEventArgs args);

        Task<LoginResult> LoginAsync(string username, string password);

        void Logout();

        Task ReloadSiteData();

        Task SetUnitAndReloadData(OrganizationModel unit);

        /// <summary>
        /// whoIsWaiting is optional and may be left null.
        /// </summary>
        Task WaitUntilLoaded(string whoIsWaiting = null);
    }
}
