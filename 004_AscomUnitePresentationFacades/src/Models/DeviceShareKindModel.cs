namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// The kind of DeviceAddress sharing.
  /// </summary>
  public enum DeviceShareKindModel
  {
    /// <summary>
    /// The device will not be shared.
    /// </summary>
    NotShared,
    /// <summary>
    /// The device supports call diversion (call coverage) from another user.
    /// </summary>
    SharedWithUserExtension,
    /// <summary>
    /// The device allows to share its extension with a user extension. When the extensions are the same, the devices can be shared.
    /// </summary>
    SharedWithDeviceExtension
  }
}
