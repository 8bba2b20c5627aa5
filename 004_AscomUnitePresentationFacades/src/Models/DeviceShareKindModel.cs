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
    SharedWithDeviceExtension,
    /// <summary>
    /// Same as NotShared.
    /// </summary>
    None = NotShared,
    /// <summary>
    /// Names callers use for the kinds above: a type not shared (numbers of one user or
    /// one function), one a user logs in to with the user's own extension, and one that keeps
    /// the device's extension (shared numbers, Axess).
    /// </summary>
    Function = NotShared,
    Personal = NotShared,
    User = SharedWithUserExtension,
    Invited = SharedWithUserExtension,
    Protected = SharedWithUserExtension,
    SharedWithUserPhone = SharedWithUserExtension,
    Device = SharedWithDeviceExtension,
    Shared = SharedWithDeviceExtension,
    SharedWithDevice = SharedWithDeviceExtension,
    UnSmartShared = SharedWithDeviceExtension,
    System = SharedWithDeviceExtension,
    Axess = SharedWithDeviceExtension
  }
}
