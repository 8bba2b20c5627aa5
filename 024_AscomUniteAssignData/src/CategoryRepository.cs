/*
 * Caches the categories of the current site and reloads the full set when a category update
 * notification arrives for that site.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Unit = System.ValueTuple;

namespace Ascom.Unite.Assign.Data
{
    public class CategoryRepository : Repository<CategoryModel>
    {
        public CategoryRepository(IUniteFacade facade, IModelAccessor<CategoryModel> accessor):base(facade,accessor)
        {
        }

        public CategoryRepository(IUniteFacade facade):base(facade,new CategoryAccessor(facade))
        {
        }

        public async Task<CategoryModel> GetCategory(int id)
        {
            return await Find(id);
        }

        private bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();
            // Subscription happens only once; later Initialize calls rerun base.Initialize only.
            if (isInitialized) return;

            PublishSubscribeFacade.Instance.Subscribe("Cateogories updated 34AFE3E8-2230-4C48-B1E1-C6EC8813C58B",OnRefreshed);
            
            isInitialized = true;
        }

        private async void OnRefreshed(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || IsLoaded == false) return;

            var notification = CategoryNotification.Parse(obj);
            // Notifications for other sites are dropped after parsing. Only the current site's
            // categories are fetched, so only its changes call for a refresh.
            if (notification.SiteId != UniteFacade.CurrentSite.Id) return;

            await Refresh().ConfigureAwait(false);
        }
    }
}
