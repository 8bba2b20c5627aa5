namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Indicates what device to use.
  /// </summary>
  public enum HardwareKindModel
  {
    /// <summary>
    /// Unknown device.
    /// </summary>
    Unknown,

    /// <summary>
    /// Ascom Elise 3 Standard.
    /// </summary>
    Elise3Standard,

    /// <summary>
    /// Ascom Elise 3 Lite.
    /// </summary>
    Elise3Lite,

    /// <summary>
    /// Ascom IPBS1.
    /// </summary>
    Ipbs1,

    /// <summary>
    /// Ascom IPBS2.
    /// </summary>
    Ipbs2,

    /// <summary>
    /// Ascom IPBL1.
    /// </summary>
    Ipbl1,

    /// <summary>
    /// Generic server device.
    /// </summary>
    GeneralPurposeServer,
  }
}
