namespace Ascom.Unite.Services
{
    /// <summary>
    /// Syslog facility.
    /// </summary>
    public enum Facility
    {
        /// <summary>
        /// Kern
        /// </summary>
        Kernel = 0,

        /// <summary>
        /// User-level
        /// </summary>
        User = 1,

        /// <summary>
        /// Mail system
        /// </summary>
        Mail = 2,

        /// <summary>
        /// System daemons
        /// </summary>
        Daemon = 3,

        /// <summary>
        /// Security/authorization messages
        /// </summary>
        Auth = 4,

        /// <summary>
        /// Messages generated internally by syslogd
        /// </summary>
        Syslog = 5,

        /// <summary>
        /// Line printer subsystem
        /// </summary>
        Lpr = 6,

        /// <summary>
        /// Network news subsystem
        /// </summary>
        News = 7,

        /// <summary>
        /// UUCP subsystem
        /// </summary>
        UUCP = 8,

        /// <summary>
        /// Cron subsystem
        /// </summary>
        Cron = 9,

        /// <summary>
        /// Local use 0 (local0)
        /// </summary>
        Local0 = 16,

        /// <summary>
        /// Local use 1 (local1)
        /// </summary>
        Local1 = 17,

        /// <summary>
        /// Local use 2 (local2)
        /// </summary>
        Local2 = 18,

        /// <summary>
        /// Local use 3 (local3)
        /// </summary>
        Local3 = 19,

        /// <summary>
        /// Local use 4 (local4)
        /// </summary>
        Local4 = 20,

        /// <summary>
        /// Local use 5 (local5)
        /// </summary>
        Local5 = 21,

        /// <summary>
        /// Local use 6 (local6)
        /// </summary>
        Local6 = 22,

        /// <summary>
        /// Local use 7 (local7)
        /// </summary>
        Local7 = 23
    }
}
