namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts a <see cref="DeviceTypeModel"/> to a <see cref="DeviceTypeUiModel"/>.
    /// </summary>
    public static class DeviceTypeConverter
    {
        public static DeviceTypeUiModel Convert(DeviceTypeModel model)
        {
            return UiMapper.Map<DeviceTypeModel, DeviceTypeUiModel>(model);
        }
    }
}
