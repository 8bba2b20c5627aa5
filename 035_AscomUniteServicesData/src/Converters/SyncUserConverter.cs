using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="SyncUser"/> type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class SyncUserConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="syncUser">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static SyncUserDataContract Convert(this SyncUser syncUser)
        {
            // A missing Module yields ModuleId 0; a null device collection stays null.
            return new SyncUserDataContract
                   {
                       CallId = syncUser.CallId,
                       FirstName = syncUser.FirstName,
                       Id = syncUser.Id,
                       ModuleId = syncUser.Module!=null?syncUser.Module.Id:0,
                       LastName = syncUser.LastName,
                       ModuleUserId = syncUser.ModuleUserId,
                       Title = syncUser.Title,
                       UserName = syncUser.UserName,
                       MainDeviceCallId = syncUser.MainDeviceCallId,
                       IsImported = syncUser.IsImported,
                       SyncDevices = syncUser.SyncDevices != null ? syncUser.SyncDevices.ToList().Select(item => item.Convert()).ToList() : null,
                       Password = syncUser.Password,
                       PasswordHashKind = syncUser.PasswordHashKind,
                       PasswordSalt = syncUser.PasswordSalt,
                       Pin = syncUser.Pin,
                       SipUserId = syncUser.SipId,
                       SipPassword = syncUser.SipPassword,
                       SharedServices = !string.IsNullOrWhiteSpace(syncUser.SharedServices) ? syncUser.SharedServices.Split(',') : null,
                       NumericalUserId = syncUser.NumericalUserId
                    };
        }

        /// <summary>
        /// Converts the specified filter by Module Category ID value to target data contract.
        /// </summary>
        /// <param name="syncUser">The source data model.</param>
        /// <param name="moduleCategoryIdFilter">The <see cref="SyncDevice"/> ModuleCategoryId filter</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static SyncUserDataContract Convert(this SyncUser syncUser, int moduleCategoryIdFilter)
        {
            // Same mapping as the single-argument overload except that only devices whose
            // ModuleCategoryId equals the filter are included; keep the two in step.
            return new SyncUserDataContract
            {
                CallId = syncUser.CallId,
                FirstName = syncUser.FirstName,
                Id = syncUser.Id,
                ModuleId = syncUser.Module != null ? syncUser.Module.Id : 0,
                LastName = syncUser.LastName,
                ModuleUserId = syncUser.ModuleUserId,
                Title = syncUser.Title,
                UserName = syncUser.UserName,
                MainDeviceCallId = syncUser.MainDeviceCallId,
                IsImported = syncUser.IsImported,
                SyncDevices = syncUser.SyncDevices != null ? syncUser.SyncDevices.ToList().Where(item=>item.ModuleCategoryId == moduleCategoryIdFilter).Select(item => item.Convert()).ToList() : null,
                Password = syncUser.Password,
                PasswordHashKind = syncUser.PasswordHashKind,
                PasswordSalt = syncUser.PasswordSalt,
                Pin = syncUser.Pin,
                SipUserId = syncUser.SipId,
                SipPassword = syncUser.SipPassword,
                SharedServices = !string.IsNullOrWhiteSpace(syncUser.SharedServices) ? syncUser.SharedServices.Split(',') : null,
                NumericalUserId = syncUser.NumericalUserId
            };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract model.</param>
        public static void Populate(this SyncUser target, SyncUserDataContract source)
        {
            // Id, ModuleId, IsImported and the devices are not written from the contract.
            target.CallId = source.CallId;
            target.FirstName = source.FirstName;
            target.LastName = source.LastName;
            target.ModuleUserId = source.ModuleUserId;
            target.Title = source.Title;
            target.UserName = source.UserName;
            target.MainDeviceCallId = source.MainDeviceCallId;
            target.Password = source.Password;
            target.PasswordHashKind = source.PasswordHashKind;
            target.PasswordSalt = source.PasswordSalt;
            target.Pin = source.Pin;
            // The contract's SipUserId maps to the model's SipId.
            target.SipId = source.SipUserId;
            target.SipPassword = source.SipPassword;
            // An empty or null list stores null, matching Convert, which also turns blank text
            // into null; items containing commas would split apart on the way back.
            target.SharedServices = source.SharedServices?.Count() > 0 ? string.Join(",", source.SharedServices) : null;
            target.NumericalUserId = source.NumericalUserId;
        }

        #endregion
    }
}
