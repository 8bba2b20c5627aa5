using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Specializes repository for <see cref="UserModel"/>.
    /// </summary>
    public class UserRepository : Repository<UserModel>
    {
        /// <summary>
        /// Guards the subscriptions so a second Initialize call does not register the handlers
        /// twice.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Initiated with domain model and site accessor.
        /// </summary>
        /// <param name="facade">the facade</param>
        /// <param name="accessor">the accessor</param>
        public UserRepository(IUniteFacade facade, IModelAccessor<UserModel> accessor) : base(facade, accessor)
        {
        }

        /// <summary>
        /// Initate with domain model and site accessor.
        /// </summary>
        /// <param name="facade">the facade</param>
        public UserRepository(IUniteFacade facade) : base(facade, new UserAccessor(facade))
        {
        }

        /// <summary>
        /// Access user asynchronously using id to find it.
        /// </summary>
        /// <param name="id">id of user to find</param>
        /// <returns>user if found otherwise null</returns>
        public async Task<UserModel> GetUser(int id)
        {
            return await Find(id);
        }

        /// <summary>
        /// Get all users available in an organization.
        /// </summary>
        /// <param name="orgId">identifies organization</param>
        /// <returns>organization users</returns>
        public async Task<IEnumerable<UserModel>> GetUsersByOrganization(int orgId)
        {
            return (await GetAll()).Where(user => user.Organizations.Contains(orgId)).ToList();
        }

        /// <summary>
        /// Subscribe to user changes to keep the repository up to date.
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs on every call; only the subscriptions below are done once.
            base.Initialize();
            if (isInitialized)
            {
                return;
            }

            // Adding a user, updating one and changing their organization membership all refresh
            // that single user by id.
            PublishSubscribeFacade.Instance.Subscribe("UserAdded 329D861A-202F-4055-A680-7B591A3C6D7B", OnUserChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", OnUserChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE", OnUserDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("UserAddedToOrganization 85747EF8-91D6-461B-BBCC-53AB90EEF0D2", OnUserChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("UserRemovedFromOrganization 19A02DE3-C25D-4F8D-BDD0-FFC94D3AA7AD", OnUserChanged, false);

            isInitialized = true;
        }


        /// <summary>
        /// Refresh the user given in the notification, unless the change came from this client
        /// or the data is not loaded.
        /// </summary>
        /// <param name="obj">event data</param>
        private async void OnUserChanged(NotificationData obj)
        {
            // Changes this client made are skipped since it already applied them, and nothing is
            // refreshed until the repository data is loaded.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !IsLoaded)
            {
                return;
            }
            var userNotification = UserNotification.Parse(obj);
            await Refresh(userNotification.UserId);
        }

        /// <summary>
        /// Handle deletion of the user given in the notification, unless the change came from this client
        /// or the data is not loaded.
        /// </summary>
        /// <param name="obj">event data</param>
        private async void OnUserDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !IsLoaded)
            {
                return;
            }
            // Deletion only removes the user locally with no server fetch, using the id from the
            // notification.
            var userNotification = UserNotification.Parse(obj);
            await Deleted(userNotification.UserId);
        }
    }
}
