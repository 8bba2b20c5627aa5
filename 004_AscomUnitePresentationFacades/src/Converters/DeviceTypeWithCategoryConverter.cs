/*
 * Converts a device type with its category between data contract and view model, and copies one
 * model onto another. Reading a contract copies the nested device type's image by hand after
 * mapping. Writing a contract relies on the mapping alone.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View <see cref="DeviceTypeWithCategoryDataContract"/> <paramref name="dataContract"/> and the View <see cref="DeviceTypeWithCategoryModel" />.
    /// </summary>
    public static class DeviceTypeWithCategoryConverter
    {
        static DeviceTypeWithCategoryConverter()
        {
            MapperInitializer.Initialize();
        }

        public static void Project(this DeviceTypeWithCategoryModel source, DeviceTypeWithCategoryModel target, Action<bool> protect)
        {
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                // The flag is lowered in finally, so it is reset even when the map throws.
                protect(false);
            }
        }

        public static void Project(this DeviceTypeWithCategoryModel source, DeviceTypeWithCategoryModel target)
        {
            Mapper.Map(source, target);
        }

        public static DeviceTypeWithCategoryModel Convert(this DeviceTypeWithCategoryDataContract dataContract)
        {
            DeviceTypeWithCategoryModel model = Mapper.Map<DeviceTypeWithCategoryModel>(dataContract);
            // All four objects must be present. Otherwise the mapped model is returned without the
            // image copy.
            if (model != null && model.DeviceType != null && dataContract != null && dataContract.DeviceType != null)
            {
                model.DeviceType.Image = dataContract.DeviceType.Image;
            }

            return model;
        }

        public static DeviceTypeWithCategoryDataContract Convert(this DeviceTypeWithCategoryModel model)
        {
            return Mapper.Map<DeviceTypeWithCategoryDataContract>(model);
        }
    }
}
