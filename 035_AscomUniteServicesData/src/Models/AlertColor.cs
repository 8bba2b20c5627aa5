namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Color for alert.
    /// </summary>
    public enum AlertColor
    {
        /// <summary>
        /// Red
        /// </summary>
        Red = 0,

        /// <summary>
        /// Green
        /// </summary>
        Green = 1,

        /// <summary>
        /// Blue
        /// </summary>
        Blue = 2,

        /// <summary>
        /// Yellow
        /// </summary>
        Yellow = 3,

        /// <summary>
        /// Orange
        /// </summary>
        Orange = 4,

        /// <summary>
        /// Cyan
        /// </summary>
        Cyan = 5,

        /// <summary>
        /// Purple
        /// </summary>
        Purple = 6,

        /// <summary>
        /// Brown
        /// </summary>
        Brown = 7,

        /// <summary>
        /// Burgundy
        /// </summary>
        Burgundy = 8,

        /// <summary>
        /// Pink
        /// </summary>
        Pink = 9,

        /// <summary>
        /// Grey
        /// </summary>
        Grey = 10,

        /// <summary>
        /// Black
        /// </summary>
        Black = 11,

        /// <summary>
        /// White
        /// </summary>
        White = 12,

        /// <summary>
        /// None
        /// </summary>
        None = 255
    }
}
