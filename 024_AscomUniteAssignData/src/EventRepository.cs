/*
 * Caches events and keeps them current through publish/subscribe notifications. Queries go through
 * the base repository's Find and GetAll and are filtered in memory. Initialize registers four
 * notification handlers once. Each handler ignores messages from this session's own originator and
 * messages that arrive before the repository is loaded, then refreshes or removes the affected
 * events.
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

    public class EventRepository : Repository<EventLiteWithLocationLiteModel>
    {
        private bool isInitialized;

        public EventRepository(IUniteFacade facade, IModelAccessor<EventLiteWithLocationLiteModel> accessor)
            : base(facade, accessor)
        {
        }

        public EventRepository(IUniteFacade facade)
            : base(facade, new EventAccessor(facade))
        {
        }

        /// <summary>
        /// Raised with the organization ids of a relation update, after both events and work shifts
        /// have been reloaded.
        /// </summary>
        public event EventHandler<IReadOnlyList<int>> EventLocationRelationsUpdated; 

        public async Task<EventLiteWithLocationLiteModel> GetEvent(int id)
        {
            return await this.Find(id);
        }

        public async Task<IReadOnlyList<EventLiteWithLocationLiteModel>> GetEventsByIntegration(int integrationId)
        {
            // Filters the full cached list on each call and returns a new list; an unknown
            // integration id yields an empty list.
            return (await this.GetAll()).Where(e => e.IntegrationId == integrationId).ToList();
        }

        public async Task<IReadOnlyList<EventLiteWithLocationLiteModel>> GetEventsByLocation(int locationId)
        {
            return (await this.GetAll()).Where(e => e.LocationIds.Contains(locationId)).ToList();
        }

        public override void Initialize()
        {
            // The base initialization runs on every call. Only the subscriptions below are
            // guarded, so the handlers are never registered twice.
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D", this.OnEventsChanged);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D", this.OnEventsChanged);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventDeleted 4D005C3C-4931-4D13-8686-9DE25BCACD8D", this.OnEventsDeleted);
            PublishSubscribeFacade.Instance.Subscribe("EventLocationRelationsForOrganizationsUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D", this.OnEventLocationRelationUpdated);

            this.isInitialized = true;
        }

        private async void OnEventsChanged(NotificationData obj)
        {
            // Changes made by this session are skipped, and nothing is done until the repository
            // reports that it is loaded.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var e = EventNotification.Parse(obj);

            await this.Refresh(e.EventId);
        }

        private async void OnEventsDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var e = EventNotification.Parse(obj);

            await this.Deleted(e.EventId);
        }

        private async void OnEventLocationRelationUpdated(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var notification = OrganizationsNotification.Parse(obj);
            // The handler acts only if at least one notified organization is among the current
            // user's assign organizations. For example, notified {4,7} with user {7} proceeds,
            // while {4} alone returns.
            if (!notification.OrganizationIds.Any(orgId => this.UniteFacade.CurrentUser.OrganizationIdsForAssign.Contains(orgId)))
            {
                return;
            }

            // Both reloads are awaited before the event fires, so listeners see events and work
            // shifts already refreshed.
            await this.RefreshSomeWithoutRefreshEvent();
            await this.UniteFacade.WorkShifts.RefreshSomeWithoutRefreshEvent();
            this.EventLocationRelationsUpdated?.Invoke(this, notification.OrganizationIds.ToList());
        }
    }
}
