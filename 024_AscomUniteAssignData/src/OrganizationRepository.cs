/*
 * Caches the current site's organizations and answers unit queries from that cache, filtering by
 * kind and by the user's claimed organization ids. Initialize subscribes to organization
 * notifications. When another originator changes data, the handlers refresh the cache: one
 * organization for an update, the whole set for a site-wide refresh. Notifications from this
 * session's own originator, or arriving before anything is loaded, are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    public class OrganizationRepository : Repository<OrganizationModel>
    {
        private bool isInitialized = false;

        public OrganizationRepository(IUniteFacade facade, IModelAccessor<OrganizationModel> accessor) :base(facade, accessor)
        {
        }

        public OrganizationRepository(IUniteFacade facade) : base(facade, new OrganizationAccessor(facade))
        {
        }

        public async Task<IReadOnlyList<OrganizationModel>> GetUnits()
        {
            return (await GetAll()).Where(org => org.Kind == OrganizationKindModel.Unit).ToList();
        }

        public async Task<IReadOnlyList<OrganizationModel>> GetUnitsForUser(UserInfo user)
        {
            return (await GetAll()).Where(org => org.Kind == OrganizationKindModel.Unit && user.OrganizationIdsFromClaims.Contains(org.Id)).ToList();
        }

        public async Task<OrganizationModel> GetOrganization(int orgid)
        {
            return await Find(orgid);
        }

        /// <summary>
        /// The base is initialized on every call, but the subscriptions are added only once, so
        /// repeated calls do not register duplicate handlers.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("OrganizationUpdated 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7", OnOrganizationUpdated);
            PublishSubscribeFacade.Instance.Subscribe("OrganizationsRefreshed 97A44693-7F85-47EC-A5FD-8031427A4735", OnOrganizationsRefreshed);

            this.isInitialized = true;
        }
        
        private async void OnOrganizationUpdated(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId
                || !IsLoaded)
            {
                return;
            }

            OrganizationNotification notification = OrganizationNotification.Parse(obj);
            await Refresh(notification.OrganizationId);
        }

        private async void OnOrganizationsRefreshed(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId
                || !IsLoaded)
            {
                return;
            }

            SiteNotification notification = SiteNotification.Parse(obj);

            // Refreshes for other sites are skipped, since the accessor loads only the current
            // site's organizations.
            if (notification.SiteId == UniteFacade.CurrentSite.Id)
            {
                await Refresh();
            }
        }

        public async Task<IReadOnlyList<OrganizationModel>> GetUnitsWithAssignRightsForUser(UserInfo user)
        {
            // HasAllUnitsAssignAccess admits every unit. Otherwise a unit is kept only if its id
            // is among the user's claimed organization ids.
            return (await GetAll()).Where(org => org.Kind == OrganizationKindModel.Unit
                                    && (user.HasAllUnitsAssignAccess || user.OrganizationIdsFromClaims.Contains(org.Id))).ToList();
        }
    }
}
