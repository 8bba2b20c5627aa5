/*
 * Maps device-type-with-category records between the model and the data contract. Populate writes
 * a contract's name, sharing flag and share kind onto an existing model, storing the enum as its
 * int value. Convert and ConvertWithoutImage go the other way and cast that int back to
 * DeviceShareKindDataContract without a range check. The two Convert methods differ only in how
 * the nested device type is built, and each delegates to the matching method of
 * DeviceTypeConverter.
 */
using System;
using System.Text;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class DeviceTypeWithCategoryConverter
    {
        public static void Populate(this DeviceTypeWithCategory target, DeviceTypeWithCategoryDataContract source)
        {
            // source is validated before target, so when both are null the exception names source.
            if(source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if(target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Name = source.Name;
            target.IsShared = source.IsShared;
            // Id, Timestamp, Category and DeviceType on the target are left as they were.
            target.ShareKind = (int)source.ShareKind;
        }

        public static DeviceTypeWithCategoryDataContract Convert(this DeviceTypeWithCategory deviceTypeWithCategory)
        {
            if (deviceTypeWithCategory == null)
            {
                throw new ArgumentNullException(nameof(deviceTypeWithCategory));
            }

            // A missing Category or DeviceType becomes null in the contract; a present one is
            // converted, and the device type keeps its image.
            return new DeviceTypeWithCategoryDataContract
            {
                Id = deviceTypeWithCategory.Id,
                Timestamp = deviceTypeWithCategory.Timestamp,
                Name = deviceTypeWithCategory.Name,
                IsShared = deviceTypeWithCategory.IsShared,
                ShareKind = (DeviceShareKindDataContract)deviceTypeWithCategory.ShareKind,
                Category = deviceTypeWithCategory.Category == null ? null : CategoryConverter.Convert(deviceTypeWithCategory.Category),
                DeviceType = deviceTypeWithCategory.DeviceType == null ? null : DeviceTypeConverter.Convert(deviceTypeWithCategory.DeviceType)
            };
        }

        public static DeviceTypeWithCategoryDataContract ConvertWithoutImage(this DeviceTypeWithCategory deviceTypeWithCategory)
        {
            if (deviceTypeWithCategory == null)
            {
                throw new ArgumentNullException(nameof(deviceTypeWithCategory));
            }

            // Only the nested device type drops its image; the category is still converted in full
            // by CategoryConverter.Convert.
            return new DeviceTypeWithCategoryDataContract
            {
                Id = deviceTypeWithCategory.Id,
                Timestamp = deviceTypeWithCategory.Timestamp,
                Name = deviceTypeWithCategory.Name,
                IsShared = deviceTypeWithCategory.IsShared,
                ShareKind = (DeviceShareKindDataContract)deviceTypeWithCategory.ShareKind,
                Category = deviceTypeWithCategory.Category == null ? null : CategoryConverter.Convert(deviceTypeWithCategory.Category),
                DeviceType = deviceTypeWithCategory.DeviceType == null ? null : DeviceTypeConverter.ConvertWithoutImage(deviceTypeWithCategory.DeviceType)
            };
        }
    }
}
