/*
 * Converts device addresses between data contract and view model and copies one model onto
 * another, with extra handling for the SharedWithDeviceExtension kind, which the model has but the
 * contract does not. Reading a contract folds a matching functional address into that kind.
 * Writing a contract turns it back into Functional only for the duration of the map.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View DataContracts <paramref name="DeviceAddressDataContract"/> and the View <see cref="DeviceAddressModel" />.
    /// </summary>
    public static class DeviceAddressConverter
    {
        static DeviceAddressConverter()
        {
            MapperInitializer.Initialize();
        }

        public static void Project(this DeviceAddressModel source, DeviceAddressModel target, Action<bool> protect)
        {
            // The flag is raised before the copy and lowered in finally, so an exception from the
            // map still resets it.
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        public static void Project(this DeviceAddressModel source, DeviceAddressModel target)
        {
            Mapper.Map(source, target);
        }

        public static DeviceAddressModel Convert(this DeviceAddressDataContract dataContract)
        {
            var result = Mapper.Map<DeviceAddressModel>(dataContract);
            // The user image is copied by hand only after mapping. Every object in the chain is
            // checked, so a null contract or a missing user leaves the result as mapped.
            if (result != null && result.User != null && dataContract != null && dataContract.User != null)
            {
                result.User.Image = dataContract.User.Image;
            }

            if (result?.CurrentUser != null)
            {
                if (dataContract?.CurrentUser != null)
                {
                    result.CurrentUser.Image = dataContract.CurrentUser.Image;
                }
            }

            // Example: Kind Functional with ShareKind SharedWithDeviceExtension becomes
            // SharedWithDeviceExtension. Functional with any other share kind, or with no device
            // type, stays Functional.
            if ((result != null) && (result.Kind == DeviceAddressKindModel.Functional) &&
                (result.DeviceTypeWithCategory?.ShareKind == DeviceShareKindModel.SharedWithDeviceExtension))
            {
                result.Kind = DeviceAddressKindModel.SharedWithDeviceExtension;
            }            

            return result;
        }

        public static DeviceAddressDataContract Convert(this DeviceAddressModel model)
        {
            // data contract functional kind doesn't contain information about shared with device extension kind
            // so we change kind SharedWithDeviceExtension to Functional, and after data contract is created
            // we revert that change back to previous state
            DeviceAddressKindModel changedKind = model.Kind;
            // The model's own Kind is swapped only around the map and put back once it returns, so
            // the caller's model keeps SharedWithDeviceExtension.
            model.Kind = (model.Kind == DeviceAddressKindModel.SharedWithDeviceExtension)
                ? DeviceAddressKindModel.Functional
                : model.Kind;

            DeviceAddressDataContract result = Mapper.Map<DeviceAddressDataContract>(model);
            model.Kind = changedKind;

            return result;
        }
    }
}
