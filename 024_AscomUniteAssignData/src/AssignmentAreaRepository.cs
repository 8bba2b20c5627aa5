/*
 * Keeps a cache of assignment areas in step with server notifications. Initialize subscribes once
 * to the added, changed, deleted and reset topics. Added, changed and reset reload the affected
 * area by id, while deleted removes it. Notifications that come from this session's own
 * originator, or that arrive before the repository has loaded, are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    public class AssignmentAreaRepository : Repository<AssignmentAreaModel>
    {
        public AssignmentAreaRepository(IUniteFacade facade, IModelAccessor<AssignmentAreaModel> accessor) : base(facade, accessor)
        {
        }

        public AssignmentAreaRepository(IUniteFacade facade) : base(facade, new AssignmentAreaAccessor(facade))
        {
        }

        public async Task<AssignmentAreaModel> GetAssignmentArea(int id)
        {
            return await Find(id);
        }

        public async Task<IReadOnlyList<AssignmentAreaModel>> GetAssignmentAreasByOrganizations(params int[] organizationIds)
        {
            // Loads the whole cached set and filters it by organization id; an empty id list
            // yields an empty list.
            return (await GetAll()).Where(area => organizationIds.Contains(area.Organization.Id)).ToList();
        }

        private bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();
            // base.Initialize runs on every call, but this guard stops the subscriptions from
            // being registered twice, which would run each handler twice per notification.
            if (isInitialized) return;
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaAdded CCF8F918-E36B-4E76-9087-290724F92DB1",
                OnAreaChanged);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaChanged CCF8F918-E36B-4E76-9087-290724F92DB1",
                OnAreaChanged);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1",
                OnAreaDeleted);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaReset CCF8F918-E36B-4E76-9087-290724F92DB1",
                OnAreaChanged);

            isInitialized = true;
        }

        private async void OnAreaChanged(NotificationData obj)
        {
            // async void lets the handler be passed as the subscription callback; the publisher
            // cannot await it.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || IsLoaded == false) return;
            var notification = AssignmentAreaNotification.Parse(obj);
            await Refresh(notification.AssignmentAreaId);
        }

        private async void OnAreaDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || IsLoaded == false) return;
            var notification = AssignmentAreaNotification.Parse(obj);
            await Deleted(notification.AssignmentAreaId);
        }
    }
}
