/*
 * Caches device types with their categories, by default through DeviceTypeAccessor, and offers
 * lookup by integer id. Initialize subscribes once to added, updated and deleted notifications.
 * Added and updated ids are refreshed and deleted ids are removed. Notifications from this
 * session's originator are skipped, as are any that arrive while the repository is not loaded.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    public class DeviceTypeRepository : Repository<DeviceTypeWithCategoryModel>
    {
        /// <summary>
        /// Set after the three Subscribe calls so that later Initialize calls do not subscribe
        /// again.
        /// </summary>
        bool isInitialized;

        #region Constructor

        /// <summary>Create a new instance.</summary>
        public DeviceTypeRepository(IUniteFacade facade, IModelAccessor<DeviceTypeWithCategoryModel> accessor)
            : base(facade, accessor)
        {
        }

        /// <summary>Create a new instance.</summary>
        public DeviceTypeRepository(IUniteFacade facade)
            : base(facade, new DeviceTypeAccessor(facade))
        {
        }

        #endregion

        #region public Methods

        public async Task<DeviceTypeWithCategoryModel> GetDeviceType(int id)
        {
            return await this.Find(id);
        }

        #region Initialize/ IDisposable
        public override void Initialize()
        {
            // The base call runs on every Initialize, before the guard returns.
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            // subscribe to notifications
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", this.OnDeviceTypeChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", this.OnDeviceTypeDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", this.OnDeviceTypeChanged, false);

            this.isInitialized = true;
        }

        /// <summary>
        /// Handles both the added and updated topics, since each needs only that id reloaded
        /// through Refresh.
        /// </summary>
        private async void OnDeviceTypeChanged(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var not = DeviceTypeWithCategoryNotification.Parse(obj);
            await this.Refresh(not.DeviceTypeWithCategoryId);
        }

        /// <summary>
        /// Uses the same skip rules as OnDeviceTypeChanged, but hands the id to Deleted so the
        /// entry is removed instead of refetched.
        /// </summary>
        private async void OnDeviceTypeDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var not = DeviceTypeWithCategoryNotification.Parse(obj);
            await this.Deleted(not.DeviceTypeWithCategoryId);
        }
        #endregion

        #endregion
    }
}
