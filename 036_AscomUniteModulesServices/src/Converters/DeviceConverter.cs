/*
 * Converts devices between the service contract and the sync contract. The two ConvertSync
 * overloads copy the call id and subaddress each way and carry the category as a bare id.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using CategoryDataContract = Ascom.Unite.Modules.Services.DataContracts.CategoryDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class DeviceConverter
    {
        #region Methods

        /// <summary>
        /// A null Category becomes ModuleCategoryId 0, so the sync form cannot tell "no category"
        /// apart from a category whose id is 0.
        /// </summary>
        public static SyncDeviceDataContract ConvertSync(this DeviceDataContract device)
        {
            return new SyncDeviceDataContract()
            {
                CallId = device.CallId,
                ModuleCategoryId = device.Category == null ? 0 : device.Category.Id,
                SubAddress = device.Subaddress
            };
        }

        /// <summary>
        /// This always creates a Category object, even for id 0. A device that had a null Category
        /// comes back from the round trip with a Category whose Id is 0, not with null.
        /// </summary>
        public static DeviceDataContract ConvertSync(this SyncDeviceDataContract device)
        {
            return new DeviceDataContract()
            {
                CallId = device.CallId,
                Category = new CategoryDataContract() { Id = device.ModuleCategoryId },
                Subaddress = device.SubAddress
            };
        }

        #endregion
    }
}
