using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Provides conversion between the View <see cref="DeviceAddressSearchFilterDataContract"/> <paramref name="dataContract"/> and the View <see cref="DeviceAddressSearchFilterModel" />.
    /// </summary>
    public static class DeviceAddressSearchFilterConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer before the filter is mapped.
        /// </summary>
        static DeviceAddressSearchFilterConverter()
        {
            MapperInitializer.Initialize();
        }

        public static DeviceAddressSearchFilterDataContract Convert(this DeviceAddressSearchFilterModel model)
        {
            // SharedWithDeviceExtension is not an address kind in the contract. When it is
            // selected, it is sent as a share kind instead. Otherwise ShareKinds stays null rather
            // than empty.
            List<DeviceShareKindDataContract> shareKinds = model.DeviceAddressKinds.NullAsEmpty().Contains(DeviceAddressKindModel.SharedWithDeviceExtension)
                ? new List<DeviceShareKindDataContract>(Seq.One(DeviceShareKindDataContract.SharedWithDeviceExtension))
                : null;

            //  value is needed when KindOfDevice is SharedWithDeviceExtension but, that value is not a part of DeviceAddressKinds, 
            //  and adequate is a part of the ShareKinds

            IEnumerable<DeviceAddressKindModel> deviceAddressKindsBackup = model.DeviceAddressKinds;
            // Removes the extra kind from the filter for the duration of the mapping. The original
            // sequence is put back afterwards. If the mapping throws, the filtered list is left on
            // the model.
            model.DeviceAddressKinds = model.DeviceAddressKinds?.Where(dak => dak != DeviceAddressKindModel.SharedWithDeviceExtension).ToList();

            DeviceAddressSearchFilterDataContract result = Mapper.Map<DeviceAddressSearchFilterDataContract>(model);            
            // Overwrites whatever ShareKinds the mapping produced with the value worked out from
            // the kinds.
            result.ShareKinds = shareKinds;

            model.DeviceAddressKinds = deviceAddressKindsBackup;
            return result;
        }
    }

}
