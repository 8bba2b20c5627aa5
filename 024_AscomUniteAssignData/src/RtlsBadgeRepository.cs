/*
 * Caches RTLS badge models through the base repository and looks them up by id, organization or
 * user, loading everything first when the cache is empty. Badge assignment activation for a work
 * shift is passed to the accessor and wrapped in started, completed or failed data-access events.
 * Initialize subscribes once to seven publish-subscribe keys. Notifications from other originators
 * then refresh or delete just the named badge, but only after a full load has happened.
 */
namespace Ascom.Unite.Assign.Data
{
    using Ascom.Unite.Assign.Data.Repositories;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts.Notification;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// RtlsBadge repository.
    /// </summary>
    /// <seealso cref="Repository{RtlsBadgeModel}" />
    public class RtlsBadgeRepository : Repository<RtlsBadgeModel>
    {
        /// <summary>
        /// These are the subscription keys used in Initialize. Only the deleted key is routed to
        /// OnDeleted, and the other six go to OnChanged.
        /// </summary>
        private const string RtlsBadgeAddedToUserSubscriptionKey = "RtlsBadgeAddedToUser 95390DA9-F2EA-4479-90F6-2F35E1B801C5";
        private const string RtlsBadgeAddedToOrganizationSubscriptionKey = "RtlsBadgeAddedToOrganization 1A3C216C-5099-4B33-BA22-B5882F69C1A5";
        private const string RtlsBadgeRemovedFromUserSubscriptionKey = "RtlsBadgeRemovedFromUser EA937806-1FD7-4AB4-8545-6284BA2A3BA2";
        private const string RtlsBadgeRemovedFromOrganizationSubscriptionKey = "RtlsBadgeRemovedFromOrganization D6FF1465-D773-4BED-A0FD-0EBD79F85E3D";
        private const string RtlsBadgeAddedSubscriptinKey = "RtlsBadgeAdded 2AE2B009-9340-4609-B4A7-3157191F151B";
        private const string RtlsBadgeUpdatedSubscriptinKey = "RtlsBadgeUpdated 6866EFB1-F9A3-4679-AEF1-1124BB122DC7";
        private const string RtlsBadgeDeletedSubscriptinKey = "RtlsBadgeDeleted 5F7B6879-FF8E-4C51-B22E-723A4FEE7758";

        /// <summary>
        /// Guards Initialize so the subscriptions are made once; a second set would run each
        /// handler twice per notification.
        /// </summary>
        private bool isInitialized;

        public RtlsBadgeRepository(IUniteFacade facade, IModelAccessor<RtlsBadgeModel> accessor)
            : base(facade, accessor)
        {

        }

        public RtlsBadgeRepository(IUniteFacade facade)
            : base(facade, new RtlsBadgeAccessor(facade))
        {

        }

        public async Task<RtlsBadgeModel> GetRtlsBadge(int id)
        {
            // Find runs a full Refresh first if nothing is loaded, then looks the id up in the
            // base Index.
            return await this.Find(id);
        }

        public async Task<IReadOnlyList<RtlsBadgeModel>> GetRtlsBadgesByOrganization(int orgId)
        {
            var badges = await this.GetAll();
            // Badges with no Organization are skipped, and no match gives an empty list.
            return badges.Where(badge => badge.Organization != null && badge.Organization.Id == orgId).ToList();
        }

        public async Task<RtlsBadgeModel> GetRtlsBadgeForUser(int userId)
        {
            var badges = await this.GetAll();
            // Returns null when no badge has that user; with several matches, the first in cache
            // order wins.
            return badges.FirstOrDefault(badge => badge.User != null && badge.User.Id == userId);
        }

        public async Task ActivateBadgeAssignments(WorkShiftModel workShift, SiteModel site)
        {
            try
            {
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Start activate RTLS badges for work shift {workShift.Id}"));
                // The cast expects a RtlsBadgeAccessor, which the single-argument constructor
                // supplies. With another accessor, the InvalidCastException is caught below,
                // reported as failed and rethrown.
                await((RtlsBadgeAccessor)this.Accessor).ActivateBadgeAssignments(workShift, site);
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished activate RTLS badges for work shift {workShift.Id}"));
            }
            catch (System.Exception)
            {
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Failed activate RTLS badges for work shift {workShift.Id}"));
                throw;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeAddedSubscriptinKey, this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeUpdatedSubscriptinKey, this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeDeletedSubscriptinKey, this.OnDeleted);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeAddedToUserSubscriptionKey, this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeAddedToOrganizationSubscriptionKey, this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeRemovedFromUserSubscriptionKey, this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe(RtlsBadgeRemovedFromOrganizationSubscriptionKey, this.OnChanged);

            this.isInitialized = true;
        }

        private async void OnChanged(NotificationData obj)
        {
            // Notifications this session originated are ignored. So is everything before the first
            // full load, since that load fetches every badge anyway.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId
                || !this.IsLoaded)
            {
                return;
            }

            var notification = RtlsBadgeNotification.Parse(obj);
            // A single id makes the base Refresh call FetchOne, which needs an
            // IModelAccessorExtended accessor and otherwise throws ArgumentException. It then
            // merges only that id into the cache and raises Refreshed; being async void, this
            // handler returns no exception to anyone.
            await this.Refresh(notification.BadgeId);
        }

        private async void OnDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId
                || !this.IsLoaded)
            {
                return;
            }

            var notification = RtlsBadgeNotification.Parse(obj);
            // Deleted fetches nothing for the id, so UpdateCache finds the cached badge absent. It
            // removes the badge from Models and Index and reports it under Deleted in Refreshed.
            await this.Deleted(notification.BadgeId);
        }
    }
}
