/*
 * Caches access-right groups on top of CacheTemplate and keeps them current from server
 * notifications. Initialize subscribes to added, updated and deleted notifications. Added and
 * updated notifications refresh the named groups, and deleted ones remove them. All three are
 * ignored until the cache reports IsLoaded. The shorter constructor builds the accessor that
 * fetches from the facade's current site.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Presentation.DataCache.Caches
{
    public class AccessRightGroupCache : CacheTemplate<AccessRightGroupModel>
    {
        public AccessRightGroupCache(ICacheFacade facade)
            : this(facade, new AccessRightGroupAccessor(facade))
        { }
        public AccessRightGroupCache(ICacheFacade facade, IModelAccessor<AccessRightGroupModel> accessor)
            : base(facade, accessor)
        { }

        /// <summary>
        /// Lets Initialize subscribe only once, so repeated calls do not register duplicate
        /// handlers; base.Initialize still runs on every call.
        /// </summary>
        bool isInitialized;

        public async Task<AccessRightGroupModel> GetAccessRightGroup(Guid accessRightGroupId) => (await Find(accessRightGroupId));

        public override void Initialize()
        {
            base.Initialize();

            if (isInitialized) { return; }

            // Added and updated share one handler, since both just re-fetch the named groups.
            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5", OnAccessRightGroupChanged, false);

            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE", OnAccessRightGroupChanged, false);

            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D", OnAccessRightGroupDeleted, false);

            isInitialized = true;
        }

        async void OnAccessRightGroupDeleted(NotificationData obj)
        {
            // Notifications that arrive before the cache has loaded are dropped, not queued.
            if (!IsLoaded)
            { return; }

            var n = AccessGroupsNotification.Parse(obj);

            // Ids are boxed to object to match the object ids the accessor's GetId produces.
            // OriginatorId is passed on with the change.
            await Deleted(obj.OriginatorId, n.Groups.Select(g => (object)g.AccessRightGroupId).ToArray());
        }

        async void OnAccessRightGroupChanged(NotificationData obj)
        {
            if (!IsLoaded)
            { return; }

            var n = AccessGroupsNotification.Parse(obj);

            await Refresh(obj.OriginatorId, n.Groups.Select(g => (object)g.AccessRightGroupId).ToArray());
        }
    }
}
