/*
 * Wraps the system setup service's Begin/End call pairs as Tasks for managing device addresses and
 * reading or writing per-application settings. Each method gives FromAsync a begin lambda, which
 * converts the model arguments to service contracts before the call, and an end lambda, which
 * converts the reply back to a model where needed. The optional error delegate is handed to
 * FromAsync unchanged. The enum-driven methods choose which service operation to call from the
 * device address kind. The methods share no state of their own beyond the client that FromAsync
 * supplies to both lambdas.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;

using Ascom.Unite.Services.DataContracts;

using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades
{
    public partial class SystemSetupFacadeWeb: FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade
    {
        /// <summary>
        /// Creates a device address of the given kind and links it to the user in one service call,
        /// returning the created address as a model. Only Personal and Shared kinds are accepted.
        /// localNumber, publicNumber and numberAddress reach the service only on the Personal path
        /// and are ignored for Shared.
        /// </summary>
        public Task<DeviceAddressModel> AddDeviceAddressAndConnectToUser(
            UserModel user,
            DeviceAddressKindModel kind,
            DeviceTypeWithCategoryModel deviceTypeWithCategory,
            string callId,
            NumberPlanModel numberPlan,
            string localNumber,
            string publicNumber,
            string numberAddress,
            Func<Exception, bool> error = null
        )
        {
            // The switch runs in this ordinary, non-async method, so the kind check happens as
            // soon as the method is called, before any service call starts.
            switch (kind)
            {
                case DeviceAddressKindModel.Personal:
                    // The Personal call sends the user id, call id, converted device type and
                    // number plan, plus the three number strings.
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressPersonalAndConnectToUser(user.Id, callId, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), localNumber, publicNumber, numberAddress, callback, null),
                        (client, asyncResult) => DeviceAddressConverter.Convert(client.EndAddDeviceAddressPersonalAndConnectToUser(asyncResult)),
                        error);
                case DeviceAddressKindModel.Shared:
                    // Unlike the Personal branch, this one passes no local, public or address
                    // numbers to the service.
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressSharedAndConnectToUser(user.Id, callId, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), callback, null),
                        (client, asyncResult) => DeviceAddressConverter.Convert(client.EndAddDeviceAddressSharedAndConnectToUser(asyncResult)),
                        error);
                // Functional, Fixed and SharedWithDeviceExtension are not handled here. Any of
                // these, or any other value, throws immediately to the caller instead of producing
                // a faulted task.
                default:
                    throw new ArgumentOutOfRangeException("kind");
            }
        }

        /// <summary>
        /// Sends one fully described address with its number plan and returns the service's version
        /// of the stored address, converted back to a model. Callers should read ids or other
        /// server-filled fields from the returned model, not from the argument.
        /// </summary>
        public virtual Task<DeviceAddressModel> AddDeviceAddress(
            DeviceAddressModel deviceAddress,
            NumberPlanModel numberPlan,
            Func<Exception, bool> error=null
        )
        {
            return FromAsync(
                (client, callback) => client.BeginAddDeviceAddress(DeviceAddressConverter.Convert(deviceAddress), NumberPlanConverter.Convert(numberPlan), callback, null),
                (client, asyncResult) => DeviceAddressConverter.Convert(client.EndAddDeviceAddress(asyncResult)),
                error);
        }

        /// <summary>
        /// Shortcut for AddDeviceAddressesAndDeviceIds with no device id pattern. If kind is
        /// SharedWithDeviceExtension, null is therefore sent as that pattern.
        /// </summary>
        public virtual Task<IEnumerable<int>> AddDeviceAddress(
            string pattern,
            DeviceAddressKindModel kind,
            DeviceTypeWithCategoryModel deviceTypeWithCategory,
            NumberPlanModel numberPlan,
            OrganizationModel organization,
            Func<Exception, bool> error = null
        )
        {
            // The null in second position is the deviceIdsPattern argument.
            return AddDeviceAddressesAndDeviceIds(
                pattern,
                null,
                kind,
                deviceTypeWithCategory,
                numberPlan,
                organization,
                error);
        }

        /// <summary>
        /// Creates device addresses from a pattern and returns the integers the service reports, as
        /// an unconverted sequence. The kind picks one of five service operations. Organization is
        /// sent only for Functional, Fixed and SharedWithDeviceExtension, and deviceIdsPattern only
        /// for SharedWithDeviceExtension. For other kinds these arguments are silently dropped.
        /// </summary>
        public virtual Task<IEnumerable<int>> AddDeviceAddressesAndDeviceIds(
            string pattern,
            string deviceIdsPattern,
            DeviceAddressKindModel kind,
            DeviceTypeWithCategoryModel deviceTypeWithCategory,
            NumberPlanModel numberPlan,
            OrganizationModel organization,
            Func<Exception, bool> error = null)
        {
            // As in the user-linked overload, an unlisted kind throws synchronously from this
            // method rather than through the returned task.
            switch (kind)
            {
                // Personal addresses are created without an organization.
                case DeviceAddressKindModel.Personal:
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressPersonal(pattern, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), callback, null),
                        (client, asyncResult) => client.EndAddDeviceAddressPersonal(asyncResult),
                        error);

                // Functional addresses carry the converted organization along with the pattern.
                case DeviceAddressKindModel.Functional:
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressFunctional(pattern, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), OrganizationConverter.Convert(organization), callback, null),
                        (client, asyncResult) => client.EndAddDeviceAddressFunctional(asyncResult),
                        error);

                // Shared addresses, like Personal ones, send no organization.
                case DeviceAddressKindModel.Shared:
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressShared(pattern, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), callback, null),
                        (client, asyncResult) => client.EndAddDeviceAddressShared(asyncResult),
                        error);

                // Fixed addresses send the organization, in the same argument order as the
                // Functional branch.
                case DeviceAddressKindModel.Fixed:
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressFixed(pattern, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), OrganizationConverter.Convert(organization), callback, null),
                        (client, asyncResult) => client.EndAddDeviceAddressFixed(asyncResult),
                        error);
                // This is the only branch that uses deviceIdsPattern. It calls a different
                // operation that creates addresses and device ids together from the two patterns.
                case DeviceAddressKindModel.SharedWithDeviceExtension:
                    return FromAsync(
                        (client, callback) => client.BeginAddDeviceAddressesAndDeviceIdsSharedNumber(pattern, deviceIdsPattern, DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), NumberPlanConverter.Convert(numberPlan), OrganizationConverter.Convert(organization), callback, null),
                        (client, asyncResult) => client.EndAddDeviceAddressesAndDeviceIdsSharedNumber(asyncResult),
                        error);
                // Any kind outside the five handled above ends here.
                default:
                    throw new ArgumentOutOfRangeException("kind");
            }
        }

        /// <summary>
        /// Sends the whole converted address and returns the service's copy after the update, so
        /// values the server changes are visible to the caller.
        /// </summary>
        public virtual Task<DeviceAddressModel> UpdateDeviceAddress(
            DeviceAddressModel deviceAddress,
            Func<Exception, bool> error = null
        )
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateDeviceAddress(DeviceAddressConverter.Convert(deviceAddress), callback, null),
                (client, asyncResult) => DeviceAddressConverter.Convert(client.EndUpdateDeviceAddress(asyncResult)),
                error);
        }

        /// <summary>
        /// Deletes one address by id. The site is converted and sent with the id, and no result
        /// value is returned.
        /// </summary>
        public virtual Task DeleteDeviceAddress(
            int deviceAddressId,
            SiteModel site,
            Func<Exception, bool> error = null
        )
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteDeviceAddress(deviceAddressId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteDeviceAddress(asyncResult),
                error);
        }

        /// <summary>
        /// Bulk form of DeleteDeviceAddress, with the same site applied to every id in one call.
        /// </summary>
        public virtual Task DeleteDeviceAddresses(
            IEnumerable<int> deviceAddressIds,
            SiteModel site,
            Func<Exception, bool> error = null
        )
        {
            // The ids are enumerated into an ObservableCollection only when the begin lambda runs.
            // An empty sequence sends an empty collection, and a null sequence makes that
            // constructor throw ArgumentNullException.
            return FromAsync(
                (client, callback) => client.BeginDeleteDeviceAddresses(new ObservableCollection<int>(deviceAddressIds), SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteDeviceAddresses(asyncResult),
                error);
        }

        /// <summary>
        /// Links an existing address to an existing user within the given site. Both are referenced
        /// by id only, so no conversion is needed besides the site.
        /// </summary>
        public virtual Task AddDeviceAddressToUser(
            int deviceAddressId,
            int userId,
            SiteModel site,
            Func<Exception, bool> error = null
        )
        {
            // The end lambda only completes the call, so the Task carries no value.
            return FromAsync(
                (client, callback) => client.BeginAddDeviceAddressToUser(deviceAddressId, userId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndAddDeviceAddressToUser(asyncResult),
                error);
        }

        /// <summary>
        /// Reverse of AddDeviceAddressToUser, with the same id and site arguments.
        /// </summary>
        public virtual Task RemoveDeviceAddressFromUser(
            int deviceAddressId,
            int userId,
            SiteModel site,
            Func<Exception, bool> error = null
        )
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveDeviceAddressFromUser(deviceAddressId, userId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndRemoveDeviceAddressFromUser(asyncResult),
                error);
        }

        /// <summary>
        /// Reads the site's number plan and converts it to a model. No error delegate is accepted,
        /// so FromAsync is called without one.
        /// </summary>
        public virtual Task<NumberPlanModel> GetNumberPlan(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetNumberPlan(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => NumberPlanConverter.Convert(client.EndGetNumberPlan(asyncResult)));
        }

        /// <summary>
        /// Asks the service for the module sync run times at an endpoint and takes the Result
        /// member of the reply as the returned sequence of DateTime values.
        /// </summary>
        public virtual Task<IEnumerable<DateTime>> GetModuleSyncRuns(
            ServerEndpointModel endpoint)
        {
            // The constants 0 and int.MaxValue are passed on every call, so callers cannot choose
            // other values.
            return FromAsync(
                (client, callback) => client.BeginGetModuleSyncRuns(
                    ServerEndpointConverter.Convert(endpoint), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetModuleSyncRuns(asyncResult).Result);
        }

        /// <summary>
        /// Makes the given address the user's main address in the site and returns the affected
        /// address, converted from the service reply.
        /// </summary>
        public virtual Task<DeviceAddressModel> SetMainDeviceAddressForUser(int deviceAddressId, int userId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginSetMainDeviceAddressForUser(deviceAddressId, userId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => DeviceAddressConverter.Convert(client.EndSetMainDeviceAddressForUser(asyncResult)),
                error);
        }

        /// <summary>
        /// The AddOrUpdate setting methods share one shape: a setting is identified by application
        /// Guid and key at a server endpoint, and the value and description are sent as given. The
        /// Task's result is whatever value the service returns, with no conversion.
        /// </summary>
        public virtual Task<bool> AddOrUpdateApplicationBoolSetting(
            Guid applicationIdentifier,
            string settingKey,
            bool value,
            string description,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateApplicationBoolSetting(applicationIdentifier, settingKey, value, description, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateApplicationBoolSetting(asyncResult),
                error);
        }

        /// <summary>
        /// Int form of the setting write. Only the value type differs from the bool form.
        /// </summary>
        public virtual Task<int> AddOrUpdateApplicationIntSetting(
            Guid applicationIdentifier,
            string settingKey,
            int value,
            string description,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateApplicationIntSetting(applicationIdentifier, settingKey, value, description, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateApplicationIntSetting(asyncResult),
                error);
        }

        /// <summary>
        /// DateTime form. The value is passed through with no time zone handling in this code.
        /// </summary>
        public virtual Task<DateTime> AddOrUpdateApplicationDateTimeSetting(
            Guid applicationIdentifier,
            string settingKey,
            DateTime value,
            string description,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateApplicationDateTimeSetting(applicationIdentifier, settingKey, value, description, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateApplicationDateTimeSetting(asyncResult),
                error);
        }

        /// <summary>
        /// TimeSpan form of the same write operation.
        /// </summary>
        public virtual Task<TimeSpan> AddOrUpdateApplicationTimeSpanSetting(
            Guid applicationIdentifier,
            string settingKey,
            TimeSpan value,
            string description,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateApplicationTimeSpanSetting(applicationIdentifier, settingKey, value, description, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateApplicationTimeSpanSetting(asyncResult),
                error);
        }

        /// <summary>
        /// String form. The value and description strings are forwarded as they are, including
        /// null.
        /// </summary>
        public virtual Task<string> AddOrUpdateApplicationStringSetting(
            Guid applicationIdentifier,
            string settingKey,
            string value,
            string description,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateApplicationStringSetting(applicationIdentifier, settingKey, value, description, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateApplicationStringSetting(asyncResult),
                error);
        }

        /// <summary>
        /// The Get setting methods send a defaultValue along with the application Guid, key and
        /// endpoint. The result is the service's reply, returned unconverted.
        /// </summary>
        public virtual Task<bool> GetApplicationBoolSetting(
            Guid applicationIdentifier,
            string settingKey,
            bool defaultValue,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetApplicationBoolSetting(applicationIdentifier, settingKey, defaultValue, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndGetApplicationBoolSetting(asyncResult),
                error);
        }

        /// <summary>
        /// Int form of the setting read, identical to the bool form except for the type.
        /// </summary>
        public virtual Task<int> GetApplicationIntSetting(
            Guid applicationIdentifier,
            string settingKey,
            int defaultValue,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetApplicationIntSetting(applicationIdentifier, settingKey, defaultValue, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndGetApplicationIntSetting(asyncResult),
                error);
        }

        /// <summary>
        /// DateTime form. The default and the result pass through without any conversion.
        /// </summary>
        public virtual Task<DateTime> GetApplicationDateTimeSetting(
            Guid applicationIdentifier,
            string settingKey,
            DateTime defaultValue,
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetApplicationDateTimeSetting(applicationIdentifier, settingKey, defaultValue, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                (client, asyncResult) => client.EndGetApplicationDateTimeSetting(asyncResult),
                error);
        }
    }
}
