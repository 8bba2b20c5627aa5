namespace Ascom.Unite.Services
{
    /// <summary>
    /// Syslog levels.
    /// </summary>
    public enum Level
    {
        /// <summary>
        /// Systems is unusable
        /// </summary>
        Emergency = 0,

        /// <summary>
        /// Action should be taken immediately
        /// </summary>
        Alert = 1,

        /// <summary>
        /// Critical conditions
        /// </summary>
        Critical = 2,

        /// <summary>
        /// Error conditions
        /// </summary>
        Error = 3,

        /// <summary>
        /// An action should be taken before this event become an error
        /// </summary>
        Warning = 4,

        /// <summary>
        /// Normal but significant condition - reason to pay attention to the log
        /// </summary>
        Notice = 5,

        /// <summary>
        /// Information
        /// </summary>
        Information = 6,

        /// <summary>
        /// Verbose
        /// </summary>
        Debug = 7
    }
}
