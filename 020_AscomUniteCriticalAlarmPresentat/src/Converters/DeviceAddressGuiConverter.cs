/*
 * Maps device address facade models to GUI models and back. Both the creating Convert and the
 * in-place Project pass the source through ProtectUniteView46, which clears its CurrentUser in
 * place when device-less assignments are off. Both then call ResfreshCurrentObjects on the GUI
 * model. The reverse Convert returns the wrapped facade model itself.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Converters
{
  public static class DeviceAddressGuiConverter
  {
    public static DeviceAddressGuiModel Convert(this DeviceAddressModel model)
    {
      // User is null when dealing with stationless device assignments
      var deviceAddressGuiModel = new DeviceAddressGuiModel
      {
        Id = model.Id,
        CallId = model.User?.CallId,
        DeviceAddressModel = model.ProtectUniteView46()
      };
      deviceAddressGuiModel.ResfreshCurrentObjects();

      return deviceAddressGuiModel;
    }

    /// <summary>
    /// The wrapped instance is handed back as is, so later edits to it are seen through both
    /// models.
    /// </summary>
    public static DeviceAddressModel Convert(this DeviceAddressGuiModel model) => model.DeviceAddressModel;

    /// <summary>
    /// Updates an existing GUI model in place; Id is not written, so the target keeps its own.
    /// </summary>
    public static void Project(this DeviceAddressModel source, DeviceAddressGuiModel target)
    {
      source.ProtectUniteView46();
      target.CallId = source.User?.CallId;
      target.DeviceAddressModel = source.ProtectUniteView46();
      target.ResfreshCurrentObjects();
    }
  }
}
