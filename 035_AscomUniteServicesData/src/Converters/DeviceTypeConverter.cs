/*
 * Maps device types between the stored model and the data contract, in both directions. Populate
 * copies a contract's editable fields onto an existing model. Convert and ConvertWithoutImage each
 * build a new contract from a model, and they differ only in that the latter never reads the
 * image, so that contract member stays unset. Services are converted one by one through
 * ModuleServiceConverter, and ShareCapabilities becomes a list of share-kind enum values.
 */
using System;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class DeviceTypeConverter
    {
        /// <summary>
        /// Only Name, Image and MessageCapable are written; every other model field, including Id
        /// and Timestamp, keeps its current value. Neither argument is checked, so a null target or
        /// source throws NullReferenceException.
        /// </summary>
        public static void Populate(this Models.DeviceType target, DeviceTypeDataContract source)
        {
            target.Name = source.Name;
            target.Image = source.Image;
            target.MessageCapable = source.MessageCapable;
        }

        /// <summary>
        /// A null Services collection yields null rather than an empty list, and a null
        /// ShareCapabilities yields null through the ?. chain. Otherwise ToIntList(0) produces
        /// integers that are each cast to DeviceShareKindDataContract, and C# enum casts accept any
        /// int without a range check.
        /// </summary>
        public static DeviceTypeDataContract Convert(this Models.DeviceType deviceType)
        {
            return new DeviceTypeDataContract
            {
                Id = deviceType.Id,
                Timestamp = deviceType.Timestamp,
                Name = deviceType.Name,
                Image = deviceType.Image,
                Services = deviceType.Services != null
                    ? deviceType.Services.Select(item => ModuleServiceConverter.Convert(item)).ToList()
                    : null,
                UserEdit = deviceType.UserEdit,
                InputNumberFormat = deviceType.InputNumberFormat,
                UserCallIdFormat = deviceType.UserCallIdFormat,
                DeviceCallIdFormat = deviceType.DeviceCallIdFormat,
                SubaddressFormat = deviceType.SubaddressFormat,
                VoiceCapable = deviceType.VoiceCapable,
                MessageCapable = deviceType.MessageCapable,
                AlarmCapable = deviceType.AlarmCapable,
                SharedCapable = deviceType.SharedCapable,
                ShareCapabilities = deviceType.ShareCapabilities?.ToIntList(0).Select(i => (DeviceShareKindDataContract)i).ToList()
            };
        }

        /// <summary>
        /// Applies the same Services and ShareCapabilities rules as Convert, with Image left out.
        /// </summary>
        public static DeviceTypeDataContract ConvertWithoutImage(this Models.DeviceType deviceType)
        {
            return new DeviceTypeDataContract
            {
                Id = deviceType.Id,
                Timestamp = deviceType.Timestamp,
                Name = deviceType.Name,
                Services = deviceType.Services != null
                    ? deviceType.Services.Select(item => ModuleServiceConverter.Convert(item)).ToList()
                    : null,
                UserEdit = deviceType.UserEdit,
                InputNumberFormat = deviceType.InputNumberFormat,
                UserCallIdFormat = deviceType.UserCallIdFormat,
                DeviceCallIdFormat = deviceType.DeviceCallIdFormat,
                SubaddressFormat = deviceType.SubaddressFormat,
                VoiceCapable = deviceType.VoiceCapable,
                MessageCapable = deviceType.MessageCapable,
                AlarmCapable = deviceType.AlarmCapable,
                SharedCapable = deviceType.SharedCapable,
                ShareCapabilities = deviceType.ShareCapabilities?.ToIntList(0).Select(i => (DeviceShareKindDataContract)i).ToList()
            };
        }
    }
}
