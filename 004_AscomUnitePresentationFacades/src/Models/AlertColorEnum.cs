namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Alert Color Enum
  /// </summary>
  public enum AlertColorEnum
  {
    /// <summary>
    /// Red color.
    /// </summary>
    Red = 0,

    /// <summary>
    /// Green color.
    /// </summary>
    Green = 1,

    /// <summary>
    /// Blue color.
    /// </summary>
    Blue = 2,

    /// <summary>
    /// Yellow color.
    /// </summary>
    Yellow = 3,

    /// <summary>
    /// Orange color.
    /// </summary>
    Orange = 4,

    /// <summary>
    /// Cyan color.
    /// </summary>
    Cyan = 5,

    /// <summary>
    /// Purple color.
    /// </summary>
    Purple = 6,

    /// <summary>
    /// Brown color.
    /// </summary>
    Brown = 7,

    /// <summary>
    /// Burgundy color.
    /// </summary>
    Burgundy = 8,

    /// <summary>
    /// Pink color.
    /// </summary>
    Pink = 9,

    /// <summary>
    /// Grey color.
    /// </summary>
    Grey = 10,

    /// <summary>
    /// Black color.
    /// </summary>
    Black = 11,

    /// <summary>
    /// White color.
    /// </summary>
    White = 12,

    /// <summary>
    /// Not set.
    /// </summary>
    NotSet = 255,

    Magenta = 13,

    LightBlue = 14,

    LightGreen = 15,

    LightYellow = 16,

    LightCyan = 17,

    LightMagenta = 18
  }
}
