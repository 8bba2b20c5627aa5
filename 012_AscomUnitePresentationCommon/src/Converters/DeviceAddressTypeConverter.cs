/*
 * Binding converter that turns a device address into a label for its kind. The two shared kinds
 * map to fixed text, and any other kind is returned as the enum value itself. Any input that is
 * not a DeviceAddressModel, including null, passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Common.Converters;

public class DeviceAddressTypeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is DeviceAddressModel deviceAddress)
        {
            return deviceAddress.Kind switch
            {
                DeviceAddressKindModel.Shared => "Shared with user ext.",
                DeviceAddressKindModel.SharedWithDeviceExtension => "Shared with device ext.",
                _ => deviceAddress.Kind
            };
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
