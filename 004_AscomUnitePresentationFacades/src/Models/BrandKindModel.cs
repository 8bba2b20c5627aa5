namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Indicates the brand of UMS4 phone.
  /// </summary>
  public enum BrandKindModel
  {
    /// <summary>
    /// Unknown device.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Ascom devices.
    /// </summary>
    Ascom = 1,

    /// <summary>
    /// Aastra devices.
    /// </summary>
    Aastra = 3,

    /// <summary>
    /// Swyx devices.
    /// </summary>
    Swyx = 5,
    /// <summary>
    /// Mitel devices.
    /// </summary>
    Mitel = 6,

    /// <summary>
    /// Avaya devices.
    /// </summary>
    Avaya = 7,

    /// <summary>
    /// Unbranded devices.
    /// </summary>
    Unbranded = 9,

    /// <summary>
    /// Innovaphone devices.
    /// </summary>
    Innovaphone = 10
  }
}
