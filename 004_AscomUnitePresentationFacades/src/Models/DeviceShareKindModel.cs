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
    /// Names the other parts use; they have no data-contract counterpart.
    /// </summary>
    Axess = 4,
    Device = 5,
    Function = 6,
    Invited = 7,
    Personal = 8,
    Protected = 9,
    Shared = 10,
    SharedWithDevice = 11,
    SharedWithUserPhone = 12,
    System = 13,
    UnSmartShared = 14,
    User = 15
  }
}
