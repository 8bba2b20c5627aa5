namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Priority determined how the receiver of an alert should respond. The priority is separated into three categories: low and medium priority are treated the same. On high priority (or above) the audible indication is played until a user has acknowledged the alert or another high priority alert has been received.
    /// </summary>
    public enum AlertPriority
    {
        /// <summary>
        /// Low priority (default)
        /// </summary>
        Low = 0,

        /// <summary>
        /// Medium priority
        /// </summary>
        Medium = 1,

        /// <summary>
        /// High priority
        /// </summary>
        High = 2,

        /// <summary>
        /// Alarm
        /// </summary>
        Alarm = 3
    }
}
