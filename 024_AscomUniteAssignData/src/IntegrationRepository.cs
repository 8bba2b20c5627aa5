/*
 * Caches the current site's integrations and offers lookups by id, organization and module, all
 * filtered in memory from GetAll. Initialize subscribes to three notifications once. Each handler
 * skips messages from this session or messages that arrive before loading, then reloads the whole
 * list rather than single items.
 */
namespace Ascom.Unite.Assign.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts.Notification;

    public class IntegrationRepository : Repository<IntegrationLiteWithModuleModel>
    {
        private bool isInitialized;

        public IntegrationRepository(IUniteFacade facade, IModelAccessor<IntegrationLiteWithModuleModel> accessor)
            : base(facade, accessor)
        {
        }

        public IntegrationRepository(IUniteFacade facade)
            : base(facade, new IntegrationAccessor(facade))
        {
        }

        public async Task<IntegrationLiteWithModuleModel> GetIntegration(int id)
        {
            return await this.Find(id);
        }

        public async Task<IReadOnlyList<IntegrationLiteWithModuleModel>> GetIntegrationsByOrganization(int orgId)
        {
            return (await this.GetAll()).Where(integration => integration.OrganizationIds.Contains(orgId)).ToList();
        }

        public async Task<IReadOnlyList<IntegrationLiteWithModuleModel>> GetIntegrationsByModule(int moduleId)
        {
            // Integrations without a module never match, so a null Module is skipped instead of
            // throwing.
            return (await this.GetAll()).Where(integration => integration.Module != null && integration.Module.Id == moduleId).ToList();
        }

        public override void Initialize()
        {
            // The base setup runs on every call; the isInitialized flag only keeps the three
            // subscriptions from being added twice.
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE", this.OnChanged);
            // Update and refresh-request notifications share one handler. Deletions go through
            // OnChanged, which also ends in a full Refresh.
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", this.OnRefresh);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsNeedsRefresh 06186DB6-CC01-42B6-98B8-8A30BFE49067", this.OnRefresh);

            this.isInitialized = true;
        }

        private async void OnChanged(NotificationData obj)
        {
            // A message whose originator is this session is skipped, as is any message that
            // arrives before the first load.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            IntegrationNotification.Parse(obj);

            await this.Refresh();
        }

        private async void OnRefresh(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            await this.Refresh();
        }
    }
}
