/*
 * Specializes the generic model cache for organizations, adding filtered views of the full list
 * and keeping it current from published notifications. Every query goes through GetAll or Find, so
 * the first call loads all organizations from the server. After that, notification handlers
 * refresh either the affected ids or the whole set. Initialize must run for the subscriptions to
 * exist.
 */
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using System.Collections.Generic;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Presentation.DataCache.Caches
{
    public class OrganizationCache : CacheTemplate<OrganizationExModel>
    {
        private bool isInitialized;

        public OrganizationCache(ICacheFacade facade, IModelAccessor<OrganizationExModel> accessor)
            : base(facade, accessor)
        { }

        /// <summary>
        /// Uses an OrganizationAccessor, which HasAnySyncedFromAup relies on.
        /// </summary>
        public OrganizationCache(ICacheFacade facade)
            : base(facade, new OrganizationAccessor(facade))
        { }

        public async Task<IReadOnlyList<OrganizationExModel>> GetUnits()
        {
            return (await base.GetAll(null)).Where(org => org.Kind == OrganizationKindModel.Unit).ToList();
        }

        public async Task<IReadOnlyList<OrganizationExModel>> GetDepartments()
        {
            return (await base.GetAll(null)).Where(org => org.Kind == OrganizationKindModel.Department).ToList();
        }

        public async Task<IReadOnlyList<OrganizationExModel>> GetRootNodes()
        {
            // A ParentId of 0 marks an organization with no parent.
            return (await base.GetAll(null)).Where(org => org.ParentId == 0).ToList();
        }

        public async Task<OrganizationExModel> GetOrganization(int orgid)
        {
            return await Find(orgid);
        }

        public bool HasAnySyncedFromAup()
        {
            // This cast throws if the first constructor was given a different accessor type.
            var organizationAccessor = (OrganizationAccessor)this.Accessor;
            return organizationAccessor.HasAnySyncedFromAup();
        }
        public override void Initialize()
        {
            base.Initialize();

            // Guards against subscribing twice, which would run each handler twice for every
            // notification.
            if (isInitialized)
                return;

            PublishSubscribeFacade.Instance.Subscribe(
                "OrganizationUpdated 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7",
                OnOrganizationUpdated);

            PublishSubscribeFacade.Instance.Subscribe(
                "OrganizationsRefreshed 97A44693-7F85-47EC-A5FD-8031427A4735",
                OnOrganizationsRefreshed);

            PublishSubscribeFacade.Instance.Subscribe(
                "OrganizationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                OnOrganizationCustomKindUpdated);

            isInitialized = true;
        }

        private async void OnOrganizationCustomKindUpdated(Services.DataContracts.Notification.NotificationData obj)
        {
            var notification = OrganizationCustomKindNotification.Parse(obj);

            // GetAll loads the cache first if needed. If no organization has one of the notified
            // custom kinds, orgIds is empty, and Refresh with no ids fetches the whole set.
            var orgIds = (await GetAll())
                .Where(item => notification.OrganizationCustomKindIds.Any(ck => ck == item.CustomKindId))
                .Select(item => (object)item.Id)
                .ToArray();

            await Refresh(obj.OriginatorId, orgIds);
        }

        private async void OnOrganizationUpdated(NotificationData obj)
        {
            // Unloaded caches ignore updates, because the first GetAll or Find fetches everything
            // anyway.
            if (!IsLoaded)
                return;

            var notification = OrganizationNotification.Parse(obj);

            await Refresh(obj.OriginatorId, notification.OrganizationId);
        }

        private async void OnOrganizationsRefreshed(NotificationData obj)
        {
            if (!IsLoaded)
                return;

            var notification = SiteNotification.Parse(obj);

            // Notifications for other sites are ignored.
            if (notification.SiteId == CacheFacade.CurrentSite.Id)
                await Refresh(obj.OriginatorId);
        }
    }
}
