/*
 * Converts device types between data contract and view model through AutoMapper, then copies the
 * image across by hand in both directions.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View <see cref="DeviceTypeDataContract"/> <paramref name="dataContract"/> and the View <see cref="DeviceTypeModel" />.
    /// </summary>
    public static class DeviceTypeConverter
    {
        static DeviceTypeConverter()
        {
            MapperInitializer.Initialize();
        }

        public static DeviceTypeModel Convert(this DeviceTypeDataContract dataContract)
        {
            DeviceTypeModel model = Mapper.Map<DeviceTypeModel>(dataContract);
            // The image is assigned only when the map produced an object, and a null result is
            // returned as is.
            if (model != null)
            {
                model.Image = dataContract.Image;
            }

            return model;
        }

        public static DeviceTypeDataContract Convert(this DeviceTypeModel model)
        {
            DeviceTypeDataContract dataContract = Mapper.Map<DeviceTypeDataContract>(model);
            if (dataContract != null)
            {
                // This is the same hand copy of the image, for the contract direction.
                dataContract.Image = model.Image;
            }

            return dataContract;
        }
    }
}
