using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="Relation"/> type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class RelationConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="source">The source data model.</param>
        /// <returns>The data contract model.</returns>
        public static RelationDataContract Convert(this Relation source)
        {
            // The contract carries only the four address fields; each is copied as is, null
            // included.
            return new RelationDataContract
                   {
                       DeviceManagementIpAddressFp = source.DeviceManagementIpAddressFp,
                       DeviceManagementIpAddressPp = source.DeviceManagementIpAddressPp,
                       RemoteIpAddress = source.RemoteIpAddress,
                       SmsIpAddress = source.SmsIpAddress
                   };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract model.</param>
        public static void Populate(this Relation target, RelationDataContract source)
        {
            // Writes exactly the fields Convert reads, so a round trip leaves them unchanged; no
            // identity or key field is touched.
            target.DeviceManagementIpAddressFp = source.DeviceManagementIpAddressFp;
            target.DeviceManagementIpAddressPp = source.DeviceManagementIpAddressPp;
            target.RemoteIpAddress = source.RemoteIpAddress;
            target.SmsIpAddress = source.SmsIpAddress;
        }

        #endregion
    }
}
