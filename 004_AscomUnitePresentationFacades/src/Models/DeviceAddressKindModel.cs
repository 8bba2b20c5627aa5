namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// The kind of DeviceAddress.
  /// </summary>
  public enum DeviceAddressKindModel
  {
    /// <summary>
    /// The device can only be (re)used for one user.
    /// </summary>
    Personal,

    /// <summary>
    /// The device can only be (re)used for non-user addresses.
    /// </summary>
    Functional,

    /// <summary>
    /// The device supports call diversion (call coverage) from another user.
    /// </summary>
    Shared,

    /// <summary>
    /// The device is bound to a specific hardware that does not allow to change it. Example: IPBS1, NEMO, Phone A, Management Server, etc...
    /// </summary>
    Fixed,

    /// <summary>
    /// The device allows to share its extension with a user extension. When the extensions are the same, the devices can be shared.
    /// </summary>
    SharedWithDeviceExtension,
    /// <summary>
    /// Number types some screens test for that this version has no kind for: no address
    /// carries them and they are never sent.
    /// </summary>
    All = 6,
    B2 = 8,
    Bluetooth = 9,
    DeviceLess = 12,
    SipAddress = 36,
    Site = 37,
    Voice = 39
  }
}
