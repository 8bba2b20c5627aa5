using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="SyncDevice" /> type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class SyncDeviceConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="syncDevice">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static SyncDeviceDataContract Convert(this SyncDevice syncDevice)
        {
            // A device with no loaded SyncUser reports SyncUserId 0 rather than failing, so 0
            // means "no owner" to callers.
            return new SyncDeviceDataContract
                   {
                       CallId = syncDevice.CallId,
                       Id = syncDevice.Id,
                       ModuleCategoryId = syncDevice.ModuleCategoryId,
                       SubAddress = syncDevice.SubAddress,
                       SyncUserId = syncDevice.SyncUser != null ? syncDevice.SyncUser.Id : 0
                   };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract model.</param>
        public static void Populate(this SyncDevice target, SyncDeviceDataContract source)
        {
            // Id and the owning user are left alone: the contract cannot reassign a device or
            // change its key.
            target.CallId = source.CallId;
            target.ModuleCategoryId = source.ModuleCategoryId;
            target.SubAddress = source.SubAddress;
        }

        #endregion
    }
}
