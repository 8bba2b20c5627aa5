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
    /// Names the other parts use; they have no data-contract counterpart.
    /// </summary>
    Alias,
    All,
    Axess,
    B2,
    Bluetooth,
    CallId,
    Device,
    DeviceLess,
    FixedNumber,
    Function,
    FunctionalAndSharedWithDeviceExtension,
    FunctionalNumber,
    FunctionalPhone,
    Handset,
    Individual,
    InvitedShared,
    Mobile,
    NetctUser,
    NetctUserDevice,
    None,
    NumberText,
    Nurse,
    NurseCall,
    OnCall,
    PersonalNumber,
    Physical,
    PublicNumber,
    SharedDevice,
    SharedNumber,
    SharedTerminalPhone,
    SharedWithUserExtension,
    SipAddress,
    Site,
    Standard,
    Voice
  }
}
