/*
 * Caches locations and keeps them current from five notification streams, exposing lookups by id
 * and organization and two events for swing and hidden-location changes. The update and refresh
 * handlers skip this session's own messages and wait for the first load. The swing and
 * hidden-location handlers run for every message, reload without the usual refresh event, and then
 * raise their own event. Hidden location ids are read straight from the facade rather than from
 * the cache.
 */
namespace Ascom.Unite.Assign.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary;
    using Ascom.Unite.UtilityLibrary.Comparers;

    public class LocationRepository : Repository<LocationModel>
    {
        private bool isInitialized;
        
        public LocationRepository(IUniteFacade facade, IModelAccessor<LocationModel> accessor)
            : base(facade, accessor)
        {
        }

        public LocationRepository(IUniteFacade facade)
            : base(facade, new LocationAccessor(facade))
        {
        }

        /// <summary>
        /// Carries the organization id and the location id of a swing change, in that order.
        /// </summary>
        public event EventHandler<Tuple<int, int>> LocationSwingUpdated;

        public event EventHandler<int> HiddenLocationsUpdated; 

        public async Task<LocationModel> GetLocation(int id)
        {
            return await this.Find(id);
        }

        public async Task<IReadOnlyList<LocationModel>> GetLocationsByOrganization(int orgId)
        {
            // A location can belong to several organizations; it is returned if any of them has
            // the given id.
            return (await this.GetAll()).Where(loc => loc.Organizations.Any(org => org.Id == orgId)).ToList();
        }

        public async Task<IEnumerable<int>> GetHiddenLocations()
        {
            return await AlarmManagementFacade.Instance.GetHiddenLocations();
        }

        public override void Initialize()
        {
            base.Initialize();
            
            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("LocationUpdated 843A9F6D-D114-4E8D-8684-DDA5D731CBEA", this.OnUpdated);
            PublishSubscribeFacade.Instance.Subscribe("LocationsRefreshed B829C435-30B1-41E8-BF99-01EFDF0FED80", this.OnRefreshed);
            PublishSubscribeFacade.Instance.Subscribe("LocationToOrganizationUpdated C698B5B5-592E-41CF-9BF3-5AD845A4EA26", this.OnRefreshed);
            PublishSubscribeFacade.Instance.Subscribe("SwingOperationUpdated 867F3C4A-F923-4943-ACA7-CED78AEF0353", this.OnSwingUpdatedNotification);
            PublishSubscribeFacade.Instance.Subscribe("HiddenLocationsUpdated 3B21B858-10FD-476D-AA4E-8762A4F06B15", this.OnHiddenLocationUpdatedNotification);

            this.isInitialized = true;
        }

        private async void OnHiddenLocationUpdatedNotification(NotificationData obj)
        {
            var notification = AssignmentAreaNotification.Parse(obj);
            // Single requires exactly one assignment area for the current unit; finding none or
            // several makes it throw.
            var assignmentArea = (await this.UniteFacade.AssignmentAreas.GetAssignmentAreasByOrganizations(new[] { this.UniteFacade.CurrentUnit.Id })).Single();
            // Notifications for other assignment areas are ignored.
            if (assignmentArea.Id != notification.AssignmentAreaId)
            {
                return;
            }

            await this.RefreshSomeWithoutRefreshEvent();
            this.HiddenLocationsUpdated?.Invoke(this, notification.AssignmentAreaId);
        }

        private async void OnSwingUpdatedNotification(NotificationData obj)
        {
            var notification = SwingOperationNotification.Parse(obj);

            // Only the notified location is reloaded before listeners are told of the change.
            await this.RefreshSomeWithoutRefreshEvent(notification.LocationId);
            this.LocationSwingUpdated?.Invoke(this, Tuple.Create(notification.OrganizationId, notification.LocationId));
        }

        private async void OnUpdated(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var e = LocationNotification.Parse(obj);

            await this.Refresh(e.LocationId);
        }

        private async void OnRefreshed(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var notification = SiteNotification.Parse(obj);
            // Notifications for another site are ignored.
            if (notification.SiteId != this.UniteFacade.CurrentSite.Id)
            {
                return;
            }

            // The comparer treats two locations as equal only when their Ids match and their
            // timestamps match element by element. A location whose timestamp changed, for example
            // id 5 going from {1,2} to {1,3}, therefore counts as different. Hashing on Id alone
            // keeps items with the same id in one bucket.
            await this.Refresh(Equality.With((LocationModel x, LocationModel y) => x.Id == y.Id && x.Timestamp.SequenceEqual(y.Timestamp), x => x.Id.GetHashCode()));
        }
    }
}
