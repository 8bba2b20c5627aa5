/*
 * Forwards user operations to a module communicator, shaping each user for the highest API version
 * the module supports. Outgoing users, either the service user contract or the command-side
 * UserContract with a separate device address list, pass through a version switch into a module
 * user whose fields grow with the version: main device call id from 3, separate pin and password
 * hashes from 5, SIP credentials from 6, shared services from 7 and numerical user id from 8.
 * Users returned by AddUser and GetUser are then adjusted in place for the same version and
 * stamped with it. The communicator is the only state the methods share.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces;
using Ascom.Unite.Modules.Services.Converters;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.Commands.DataContracts;
using ModuleDataContract = Ascom.Unite.Services.DataContracts.ModuleDataContract;
using CategoryDataContract = Ascom.Unite.Modules.Services.DataContracts.CategoryDataContract;
using DeviceKindDataContract = Ascom.Unite.Modules.Services.DataContracts.DeviceKindDataContract;
using ServiceUserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;
using ServiceDeviceAddressDataContract = Ascom.Unite.Services.DataContracts.DeviceAddressDataContract;
using ServiceSyncDeviceDataContract = Ascom.Unite.Services.DataContracts.SyncDeviceDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorHelpers
{
    /// <summary>
    /// Every public method is virtual, so a subclass can replace individual calls.
    /// </summary>
    public class UserApiModuleCommunicatorHelper
    {
        /// <summary>
        /// Target of every module call; it stays null when the parameterless constructor is used,
        /// and any call that reaches it then throws NullReferenceException.
        /// </summary>
        private readonly IUserModuleCommunicator userModuleCommunicator;

        public UserApiModuleCommunicatorHelper()
        {
        }

        public UserApiModuleCommunicatorHelper(IUserModuleCommunicator userModuleCommunicator)
        {
            this.userModuleCommunicator = userModuleCommunicator;
        }

        /// <summary>
        /// Converts the user for the module's version, sends it, then adjusts the returned user in
        /// place and hands back that same instance.
        /// </summary>
        public virtual UserDataContract AddUser(ServiceUserDataContract user, ModuleDataContract module, int maxSupportedApiVersion)
        {
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion);
            var userResultData = userModuleCommunicator.AddUser(userParameterData, module);
            ProcessResultDataAccordingToApiVersion(userResultData, maxSupportedApiVersion);
            return userResultData;
        }

        /// <summary>
        /// Device data comes from the separate deviceAddresses list.
        /// </summary>
        public virtual UserDataContract AddUser(UserContract user, ModuleDataContract module, int maxSupportedApiVersion, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Devices are built from deviceAddresses, while the main device call id is still read
            // from the addresses on the user itself.
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion, deviceAddresses);
            var userResultData = userModuleCommunicator.AddUser(userParameterData, module);
            ProcessResultDataAccordingToApiVersion(userResultData, maxSupportedApiVersion);
            return userResultData;
        }

        /// <summary>
        /// The request user is sent unchanged; only the result is adapted to the version.
        /// </summary>
        public virtual UserDataContract GetUser(UserDataContract user, ModuleDataContract module, int maxSupportedApiVersion)
        {
            var userResultData = userModuleCommunicator.GetUser(user, module);
            ProcessResultDataAccordingToApiVersion(userResultData, maxSupportedApiVersion);
            return userResultData;
        }

        public virtual UserDataContract GetUser(UserContract user, ModuleDataContract module, int maxSupportedApiVersion)
        {
            // The lookup user is built with an empty device list, so the request carries no
            // devices.
            var userResultData = userModuleCommunicator.GetUser(InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion, Enumerable.Empty<DeviceAddressContract>()), module);
            ProcessResultDataAccordingToApiVersion(userResultData, maxSupportedApiVersion);
            return userResultData;
        }

        /// <summary>
        /// Passes straight through with no version handling.
        /// </summary>
        public virtual string[] GetUserIdList(ModuleDataContract module)
        {
            return userModuleCommunicator.GetUserIdList(module);
        }

        public virtual void UpdateUser(ServiceUserDataContract user, ModuleDataContract module, int maxSupportedApiVersion)
        {
            // Unlike AddUser, nothing comes back, so no result processing runs.
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion);
            userModuleCommunicator.UpdateUser(userParameterData, module);
        }

        public virtual void UpdateUser(UserContract user, ModuleDataContract module, int maxSupportedApiVersion, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Same as the service-user overload, except that devices come from deviceAddresses.
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion, deviceAddresses);
            userModuleCommunicator.UpdateUser(userParameterData, module);
        }

        public virtual void UpdateUser(ServiceUserDataContract user, ModuleDataContract module, IEnumerable<ServiceSyncDeviceDataContract> syncDevices, int maxSupportedApiVersion)
        {
            // Sync devices are converted by DeviceConverter.ConvertSync and appended after the
            // devices built from the user's addresses; nothing is de-duplicated, so duplicates are
            // kept.
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion);
            // Explicit conversion from synced devices to module devices
            userParameterData.UniteCmUser.Devices =
                userParameterData.UniteCmUser.Devices.Concat(syncDevices.Select(item => DeviceConverter.ConvertSync(item))).ToArray();
            userModuleCommunicator.UpdateUser(userParameterData, module);
        }

        public virtual void UpdateUser(UserContract user, ModuleDataContract module, IEnumerable<ServiceSyncDeviceDataContract> syncDevices, int maxSupportedApiVersion, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Same appending as the service-user overload, with the base devices taken from
            // deviceAddresses.
            var userParameterData = InitParameterDataAccordingToApiVersion(user, maxSupportedApiVersion, deviceAddresses);
            userParameterData.UniteCmUser.Devices =
                userParameterData.UniteCmUser.Devices.Concat(syncDevices.Select(item => DeviceConverter.ConvertSync(item))).ToArray();
            userModuleCommunicator.UpdateUser(userParameterData, module);
        }

        public virtual void DeleteUser(UserDataContract user, ModuleDataContract module)
        {
            userModuleCommunicator.DeleteUser(user, module);
        }

        public virtual void DeleteAllUsers(ModuleDataContract module)
        {
            userModuleCommunicator.DeleteAllUsers(module);
        }

        // "User" object is passed as parameter by reference and value is changed in method (Note: avoid this kind of operations in future)
        private void ProcessResultDataAccordingToApiVersion(UserDataContract user, int maxSupportedApiVersion)
        {
            // Below version 4 the main device call id is taken from the first returned device,
            // replacing whatever the module sent; for version 3 with devices A then B it becomes
            // A's call id.
            if ((maxSupportedApiVersion < 4) && (user != null) && (user.UniteCmUser != null) && (user.UniteCmUser.Devices != null) &&
                user.UniteCmUser.Devices.Any())
            {
                user.UniteCmUser.MainDeviceCallId = user.UniteCmUser.Devices.First().CallId;
            }

            // Below version 5 pin and password are cleared from the result before it reaches the
            // caller.
            if ((maxSupportedApiVersion < 5) && (user != null) && (user.UniteCmUser != null))
            {
                user.UniteCmUser.Pin = null;
                user.UniteCmUser.Password = null;
            }

            // Every non-null result is stamped with the version it was shaped for; a version 4
            // result therefore keeps the main device as sent, has pin and password cleared and
            // carries ApiVersion 4.
            if ((user != null) && (user.UniteCmUser != null))
            {
                user.UniteCmUser.ApiVersion = maxSupportedApiVersion;
            }
        }

        private UserDataContract InitParameterDataAccordingToApiVersion(ServiceUserDataContract user, int maxSupportedApiVersion)
        {
            UserDataContract moduleUserData;
            // Versions 1 to 4 share the pre-version-5 converter and 5 to 7 each have their own.
            // Any other value, including 0, negatives and anything above 8, gets the version 8
            // shape, so 9 produces the same fields as 8.
            switch (maxSupportedApiVersion)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    moduleUserData = ConvertModuleUserMaxV3(user, maxSupportedApiVersion);
                    break;
                case 5:
                    moduleUserData = ConvertModuleUserV5(user);
                    break;
                case 6:
                    moduleUserData = ConvertModuleUserV6(user);
                    break;
                case 7:
                    moduleUserData = ConvertModuleUserV7(user);
                    break;
                default:
                    moduleUserData = ConvertModuleUserV8(user);
                    break;
            }

            return moduleUserData;
        }

        private UserDataContract InitParameterDataAccordingToApiVersion(UserContract user, int maxSupportedApiVersion, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            UserDataContract moduleUserData;
            // Same version mapping as the overload above, passing deviceAddresses down to every
            // converter.
            switch (maxSupportedApiVersion)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    moduleUserData = ConvertModuleUserMaxV3(user, maxSupportedApiVersion, deviceAddresses);
                    break;
                case 5:
                    moduleUserData = ConvertModuleUserV5(user, deviceAddresses);
                    break;
                case 6:
                    moduleUserData = ConvertModuleUserV6(user, deviceAddresses);
                    break;
                case 7:
                    moduleUserData = ConvertModuleUserV7(user, deviceAddresses);
                    break;
                default:
                    moduleUserData = ConvertModuleUserV8(user, deviceAddresses);
                    break;
            }

            return moduleUserData;
        }

        #region Converters

        /// <summary>
        /// Serves versions 1 to 4: starts from UserConverter.Convert and then overrides call id,
        /// main device, credentials and the device list.
        /// </summary>
        private UserDataContract ConvertModuleUserMaxV3(ServiceUserDataContract user, int maxSupportedApiVersion)
        {
            var userResult = UserConverter.Convert(user);
            userResult.UniteCmUser.CallId = user.CallId;
            userResult.UniteCmUser.MainDeviceCallId = user.MainDeviceAddress != null ? user.MainDeviceAddress.CallId : null;
            userResult.UniteCmUser.Password = user.Pin; ////here pin must be converted to Password, because pin is not supported in api version <= 3 but password is supported
            userResult.UniteCmUser.Pin = null; ////pin is null because it is not supported in api version <= 3
            // Each address is split into call id and subaddress using its device type and paired
            // with its converted category; a null DeviceAddresses throws NullReferenceException in
            // the foreach.
            var devicesResult = new List<Services.DataContracts.DeviceDataContract>();
            foreach (ServiceDeviceAddressDataContract deviceAddressWithCategory in user.DeviceAddresses)
            {
                string deviceCallId = DeviceAddressParser.ParseDeviceCallId(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                string deviceSubaddress = DeviceAddressParser.ParseSubaddress(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                var serviceCategory = deviceAddressWithCategory.DeviceTypeWithCategory;
                var deviceResult = new Services.DataContracts.DeviceDataContract()
                {
                    CallId = deviceCallId,
                    Subaddress = deviceSubaddress,
                    Category = CategoryConverter.Convert(serviceCategory.Category)
                };
                devicesResult.Add(deviceResult);
            }

            userResult.UniteCmUser.Devices = devicesResult.ToArray();

            // Versions 1 and 2 carry no main device, while 3 and 4 keep it.
            if (maxSupportedApiVersion < 3)
            {
                userResult.UniteCmUser.MainDeviceCallId = null;
            }

            return userResult;
        }

        private UserDataContract ConvertModuleUserMaxV3(UserContract user, int maxSupportedApiVersion, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // The command-side user is mapped field by field here instead of through
            // UserConverter.
            var userResult = new UserDataContract()
            {
                UniteCmUser = new UniteCmUserDataContract()
                {
                    Id = user.UusId,
                    FirstName = user.Firstname,
                    LastName = user.Lastname,
                    CallId = user.CallId,
                    LoginId = user.Username,
                    Title = user.Title
                }
            };

            userResult.UniteCmUser.CallId = user.CallId;
            // The main device is the first address flagged IsUserMainDeviceAddress, or null when
            // none is flagged.
            userResult.UniteCmUser.MainDeviceCallId = user.DeviceAddresses.FirstOrDefault(item => item.IsUserMainDeviceAddress)?.CallId;
            userResult.UniteCmUser.Password = user.Pin; ////here pin must be converted to Password, because pin is not supported in api version <= 3 but password is supported
            userResult.UniteCmUser.Pin = null; ////pin is null because it is not supported in api version <= 3
            // Only the device array of the version 5 conversion is reused, so devices map the same
            // way in both paths while the plain pin stays in Password.
            userResult.UniteCmUser.Devices = this.ConvertModuleUserV5(user, deviceAddresses).UniteCmUser.Devices;

            if (maxSupportedApiVersion < 3)
            {
                userResult.UniteCmUser.MainDeviceCallId = null;
            }

            return userResult;
        }

        /// <summary>
        /// Same device mapping as the pre-version-5 path, but credentials come from PasswordHash2
        /// and PinHash, and the main device is kept for every version that reaches here.
        /// </summary>
        private UserDataContract ConvertModuleUserV5(ServiceUserDataContract user)
        {
            var userResult = UserConverter.Convert(user);
            userResult.UniteCmUser.CallId = user.CallId;
            userResult.UniteCmUser.MainDeviceCallId = user.MainDeviceAddress != null ? user.MainDeviceAddress.CallId : null;
            userResult.UniteCmUser.Password = user.PasswordHash2;
            userResult.UniteCmUser.Pin = user.PinHash;
            var devicesResult = new List<Services.DataContracts.DeviceDataContract>();
            foreach (ServiceDeviceAddressDataContract deviceAddressWithCategory in user.DeviceAddresses)
            {
                string deviceCallId = DeviceAddressParser.ParseDeviceCallId(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                string deviceSubaddress = DeviceAddressParser.ParseSubaddress(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                var serviceCategory = deviceAddressWithCategory.DeviceTypeWithCategory;
                var deviceResult = new Services.DataContracts.DeviceDataContract()
                {
                    CallId = deviceCallId,
                    Subaddress = deviceSubaddress,
                    Category = CategoryConverter.Convert(serviceCategory.Category)
                };
                devicesResult.Add(deviceResult);
            }

            userResult.UniteCmUser.Devices = devicesResult.ToArray();
            return userResult;
        }

        private UserDataContract ConvertModuleUserV6(ServiceUserDataContract user)
        {
            // The versions build on each other: 6 adds SIP credentials to the version 5 result, 7
            // adds shared services and 8 the numerical user id.
            var userResult = ConvertModuleUserV5(user);
            userResult.UniteCmUser.SipId = user.SipId;
            userResult.UniteCmUser.SipPassword = user.SipPassword;
            return userResult;
        }

        private UserDataContract ConvertModuleUserV7(ServiceUserDataContract user)
        {
            var userResult = ConvertModuleUserV6(user);
            // A null list yields an empty array; each shared entry contributes its category's
            // service name, with duplicates kept.
            userResult.UniteCmUser.SharedServices = user.SharedDeviceTypeWithCategories != null
                ? user.SharedDeviceTypeWithCategories.Select(item => item.Category.Service).ToArray()
                : new string[0];
            return userResult;
        }

        private UserDataContract ConvertModuleUserV8(ServiceUserDataContract user)
        {
            var userResult = ConvertModuleUserV7(user);
            userResult.UniteCmUser.NumericalUserId = user.NumericalUserId;
            return userResult;
        }

        private UserDataContract ConvertModuleUserV5(UserContract user, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Devices come from the deviceAddresses argument, not from user.DeviceAddresses, which
            // here only supplies the main device.
            var userResult = new UserDataContract()
            {
                UniteCmUser = new UniteCmUserDataContract()
                {
                    Id = user.UusId,
                    FirstName = user.Firstname,
                    LastName = user.Lastname,
                    CallId = user.CallId,
                    LoginId = user.Username,
                    Title = user.Title
                }
            };

            userResult.UniteCmUser.CallId = user.CallId;
            userResult.UniteCmUser.MainDeviceCallId = user.DeviceAddresses.FirstOrDefault(item => item.IsUserMainDeviceAddress)?.CallId;
            userResult.UniteCmUser.Password = user.PasswordHash2;
            userResult.UniteCmUser.Pin = user.PinHash;
            var devicesResult = new List<Services.DataContracts.DeviceDataContract>();
            foreach (var deviceAddressWithCategory in deviceAddresses)
            {
                string deviceCallId = DeviceAddressParser.ParseDeviceCallId(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                string deviceSubaddress = DeviceAddressParser.ParseSubaddress(deviceAddressWithCategory, deviceAddressWithCategory.DeviceTypeWithCategory.DeviceType);
                // The category is copied property by property from the address's category, with
                // the module category id as its Id.
                var deviceResult = new Services.DataContracts.DeviceDataContract()
                {
                    CallId = deviceCallId,
                    Subaddress = deviceSubaddress,
                    Category = new CategoryDataContract()
                    {
                        Id = deviceAddressWithCategory.DeviceTypeWithCategory.Category.ModuleCategoryId,
                        Broadcast = deviceAddressWithCategory.DeviceTypeWithCategory.Category.Broadcast,
                        Ip = deviceAddressWithCategory.DeviceTypeWithCategory.Category.Ip,
                        IsComposite = deviceAddressWithCategory.DeviceTypeWithCategory.Category.IsComposite,
                        Multicast = deviceAddressWithCategory.DeviceTypeWithCategory.Category.Multicast,
                        Name = deviceAddressWithCategory.DeviceTypeWithCategory.Category.Name,
                        Service = deviceAddressWithCategory.DeviceTypeWithCategory.Category.Service,
                        ServiceExtension = deviceAddressWithCategory.DeviceTypeWithCategory.Category.ServiceExtension
                    }
                };
                devicesResult.Add(deviceResult);
            }

            userResult.UniteCmUser.Devices = devicesResult.ToArray();
            return userResult;
        }

        private UserDataContract ConvertModuleUserV6(UserContract user, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Chains onto the UserContract version 5 result, so the device source and main device
            // rules above still apply.
            var userResult = this.ConvertModuleUserV5(user, deviceAddresses);
            userResult.UniteCmUser.SipId = user.SipId;
            userResult.UniteCmUser.SipPassword = user.SipPassword;
            return userResult;
        }

        private UserDataContract ConvertModuleUserV7(UserContract user, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            var userResult = this.ConvertModuleUserV6(user, deviceAddresses);
            // Same null handling as the service-user overload: no shared categories give an empty
            // array.
            userResult.UniteCmUser.SharedServices = user.SharedDeviceTypeWithCategories != null
                ? user.SharedDeviceTypeWithCategories.Select(item => item.Category.Service).ToArray()
                : new string[0];
            return userResult;
        }

        private UserDataContract ConvertModuleUserV8(UserContract user, IEnumerable<DeviceAddressContract> deviceAddresses)
        {
            // Version 8 adds only NumericalUserId on top of the version 7 result.
            var userResult = this.ConvertModuleUserV7(user, deviceAddresses);
            userResult.UniteCmUser.NumericalUserId = user.NumericalUserId;
            return userResult;
        }

        #endregion
    }
}
