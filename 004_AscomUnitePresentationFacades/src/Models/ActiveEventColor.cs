namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Contains a value indicating a specific color of an active event.
  /// </summary>
  public enum ActiveEventColor
  {
    /// <summary>
    /// Red.
    /// </summary>
    Red,

    /// <summary>
    /// Green.
    /// </summary>
    Green,

    /// <summary>
    /// Blue.
    /// </summary>
    Blue,

    /// <summary>
    /// Yellow.
    /// </summary>
    Yellow,

    /// <summary>
    /// Orange.
    /// </summary>
    Orange,

    /// <summary>
    /// Cyan.
    /// </summary>
    Cyan,

    /// <summary>
    /// Purple.
    /// </summary>
    Purple,

    /// <summary>
    /// Brown.
    /// </summary>
    Brown,

    /// <summary>
    /// Burgundy.
    /// </summary>
    Burgundy,

    /// <summary>
    /// Pink.
    /// </summary>
    Pink,

    /// <summary>
    /// Grey.
    /// </summary>
    Grey,

    /// <summary>
    /// Black.
    /// </summary>
    Black,

    /// <summary>
    /// White.
    /// </summary>
    White,

    /// <summary>
    /// Not set.
    /// </summary>
    NotSet
  }
}
