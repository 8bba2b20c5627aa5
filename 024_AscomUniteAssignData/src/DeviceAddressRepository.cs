/*
 * Keeps a repository of device addresses, by default filled through DeviceAddressAccessor, and
 * adds lookups by organization and by user that filter the full set returned by GetAll. Initialize
 * subscribes once to publish/subscribe topics. Add, update and delete notifications from other
 * originators refresh or remove cached entries. Connect and disconnect notifications change the
 * CurrentUser of a device address already in the repository, along with the matching user's
 * SharedDeviceAddresses. The UserDeviceConnected and UserDeviceDisconnected events are raised only
 * after those in-memory changes, so handlers see the updated models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.Data
{
    public class DeviceAddressRepository : Repository<DeviceAddressModel>
    {
        /// <summary>
        /// Guards Initialize so the notification subscriptions are registered only on the first
        /// call; it becomes true only after all six Subscribe calls have run.
        /// </summary>
        bool isInitialized;

        #region Constructor

        /// <summary>Create a new instance.</summary>
        public DeviceAddressRepository(IUniteFacade facade, IModelAccessor<DeviceAddressModel> accessor)
            : base(facade, accessor)
        {
        }

        /// <summary>Create a new instance.</summary>
        public DeviceAddressRepository(IUniteFacade facade)
            : base(facade, new DeviceAddressAccessor(facade))
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the user id and device address id after a connect notification has marked a
        /// device address of kind Shared as in use by that user.
        /// </summary>
        public event EventHandler<(int userId, int deviceAddressId)> UserDeviceConnected;

        /// <summary>
        /// Raised only when a disconnect notification cleared CurrentUser on a device address whose
        /// current user matched the notified user; mismatched ids raise nothing.
        /// </summary>
        public event EventHandler<(int userId, int deviceAddressId)> UserDeviceDisconnected;

        #endregion

        #region public Methods

        public async Task<DeviceAddressModel> GetDeviceAddress(int id)
        {
            return await this.Find(id);
        }

        /// <summary>
        /// Loads the whole set through GetAll and filters it in memory. Device addresses without an
        /// organization are skipped, and only the Functional and SharedWithDeviceExtension kinds
        /// are kept; ToList fixes the matches at call time.
        /// </summary>
        public async Task<IEnumerable<DeviceAddressModel>> GetFunctionalAndSharedWithDeviceExtensionDeviceAddressesByOrganization(int orgId)
        {
            return (await this.GetAll()).Where(device => device.Organization != null && device.Organization.Id == orgId && device.Kind.OneOf(
                                                    DeviceAddressKindModel.Functional,
                                                    DeviceAddressKindModel.SharedWithDeviceExtension
                                                    )).ToList();
        }

        /// <summary>
        /// Matches on the assigned User, not CurrentUser, and devices without a User never match.
        /// With no ids the result is empty; with ids 3 and 7 it holds every device whose User.Id is
        /// 3 or 7.
        /// </summary>
        public async Task<IReadOnlyList<DeviceAddressModel>> GetDeviceAddressesByUsers(params int[] userIds)
        {
            return (await this.GetAll()).Where(device => device.User != null && userIds.Contains(device.User.Id)).ToList();
        }

        #region Initialize/ IDisposable
        public override void Initialize()
        {
            // The base call runs on every Initialize, ahead of the guard, so only this class's
            // subscriptions are limited to once.
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            // Added and updated notifications share OnDeviceAddressChanged because both only need
            // that one id refreshed.
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", this.OnDeviceAddressChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", this.OnDeviceAddressChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", this.OnDeviceAddressDeleted, false);
            // This bulk notification carries several ids, which are refreshed together in one
            // call.
            PublishSubscribeFacade.Instance.Subscribe("FunctionalDeviceAddressesAdded BDDDBF77-3E49-4412-9416-A2C2EFACC299", this.OnDeviceAddressesChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("UserDeviceConnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044", this.OnUserDeviceConnected, false);
            PublishSubscribeFacade.Instance.Subscribe("UserDeviceDisconnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044", this.OnUserDeviceDisconnected, false);

            this.isInitialized = true;
        }

        /// <summary>
        /// Undoes a connection, but only when the cached device address's CurrentUser is the
        /// notified user; a missing device address or another current user leaves everything
        /// unchanged. Unlike the change handlers, it has no originator or IsLoaded check.
        /// </summary>
        private async void OnUserDeviceDisconnected(NotificationData data)
        {
            var not = UserDeviceConnectionNotification.Parse(data);

            var deviceAddress = await this.Find(not.DeviceAddressId);
            if (deviceAddress?.CurrentUser?.Id == not.UserId)
            {
                var u = await this.UniteFacade.Users.GetUser(not.UserId);
                // NullAsEmpty lets a user with no shared list pass this check, and RemoveWhere
                // runs only when a matching entry exists.
                if (u.SharedDeviceAddresses.NullAsEmpty().Any(da => da.Id == not.DeviceAddressId))
                {
                    u.SharedDeviceAddresses.RemoveWhere(da => da.Id == not.DeviceAddressId);
                }

                deviceAddress.CurrentUser = null;

                this.UserDeviceDisconnected?.Invoke(this, (userId: not.UserId, deviceAddressId: not.DeviceAddressId));
            }
        }

        /// <summary>
        /// Acts only on device addresses of kind Shared that Find returns; other kinds, and ids it
        /// does not find, are ignored, and there is no originator or IsLoaded check.
        /// </summary>
        private async void OnUserDeviceConnected(NotificationData data)
        {
            var not = UserDeviceConnectionNotification.Parse(data);

            // Note: We only update models which are already loaded in the Repository and thus
            // in the Connection View. We need the Collection Id always in the loaded models..

            // Update the DeviceAddress in the repo (device with kind physical)
            var deviceAddress = await this.Find(not.DeviceAddressId);

            if (deviceAddress?.Kind == DeviceAddressKindModel.Shared)
            {
                // Mark the physical device as connected, update the User in the device address
                var u = await this.UniteFacade.Users.GetUser(not.UserId);

                // The connected device is added to the shared devices of that user, see also
                // UsersRepository.UserRefreshed. The DevicesInRepo.UserRefreshed event handler
                // then will update the Connection View for all shared devices.

                if (u.SharedDeviceAddresses == null)
                {
                    // The list is created on demand so that the duplicate check and the Add below
                    // always have a list to work on.
                    u.SharedDeviceAddresses = new List<DeviceAddressModel>();
                }

                // Adding only when no entry has this id keeps repeated connect notifications from
                // duplicating it. The copy keeps just Id, CallId and the assigned User's Id and
                // CallId.
                if (u.SharedDeviceAddresses.All(da => da.Id != not.DeviceAddressId))
                {
                    u.SharedDeviceAddresses.Add(new DeviceAddressModel()
                    {
                        Id = deviceAddress.Id,
                        CallId =  deviceAddress.CallId,
                        User = new UserModel()
                        {
                            Id = deviceAddress.User.Id,
                            CallId = deviceAddress.User.CallId
                        }
                    });
                }

                // A fresh model holding only the id, the same shape that
                // DeviceAddressAccessor.Copy keeps for CurrentUser.
                deviceAddress.CurrentUser = new UserModel()
                {
                    Id = u.Id
                };

                this.UserDeviceConnected?.Invoke(this, (userId: not.UserId, deviceAddressId: not.DeviceAddressId));
            }
        }

        private async void OnDeviceAddressChanged(NotificationData obj)
        {
            // Skips notifications from this session's own originator and any that arrive while
            // IsLoaded is false; otherwise the single id is refreshed.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var not = DeviceAddressNotification.Parse(obj);
            await this.Refresh(not.DeviceAddressId);
        }

        private async void OnDeviceAddressDeleted(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var not = DeviceAddressNotification.Parse(obj);
            // Passes the id to Deleted, after the same originator and IsLoaded checks, so the
            // entry is dropped rather than refetched.
            await this.Deleted(not.DeviceAddressId);
        }

        private async void OnDeviceAddressesChanged(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded)
            {
                return;
            }

            var not = DeviceAddressesNotification.Parse(obj);
            // The int ids are boxed into an object array for Refresh, and
            // DeviceAddressAccessor.FetchSome casts them back to int.
            await this.Refresh(not.DeviceAddressIds.Cast<object>().ToArray());
        }
        #endregion

        #endregion
    }
}
