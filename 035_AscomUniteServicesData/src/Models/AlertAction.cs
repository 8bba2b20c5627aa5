namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Actions to be performed by the receiver when receiving this Alert.
    /// </summary>
    public enum AlertAction
    {
        /// <summary>
        /// Unknown (default).
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Send.
        /// </summary>
        Send = 1,

        /// <summary>
        /// Update.
        /// </summary>
        Update = 2,

        /// <summary>
        /// Delete.
        /// </summary>
        Delete = 3
    }
}
