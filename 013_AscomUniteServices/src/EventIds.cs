namespace Ascom.Unite.Services
{
    using System;

    /// <summary>
    /// Enumerates a ever increasing list of event IDs
    /// </summary>
    /// <remarks>
    /// Moving IDs from one service to another is not a valid option, as these service dates are locked already.
    /// </remarks>
    [Flags]
    public enum EventIds
    {
        /// <summary>
        /// The none
        /// </summary>
        None = 0,

        /// <summary>
        /// The trace activity
        /// </summary>
        TraceActivity = 1,

        /// <summary>
        /// The logging service
        /// </summary>
        LoggingService = 2,

        /// <summary>
        /// The uri builder
        /// </summary>
        UriBuilder = 3,

        /// <summary>
        /// The windows service
        /// </summary>
        WindowsService = 4,

        /// <summary>
        /// The authorization.
        /// </summary>
        Authorization = 5,

        /// <summary>
        /// The licensing
        /// </summary>
        Licensing = 6,

        /// <summary>
        /// The module state
        /// </summary>
        ModuleState = 7,

        /// <summary>
        /// The web api service
        /// </summary>
        WebApiService = 8,

        /// <summary>
        /// The publish subscribe service
        /// </summary>
        PublishSubscribeService = 9,

        /// <summary>
        /// The scheduler service
        /// </summary>
        SchedulerService = 10,

        /// <summary>
        /// The web service
        /// </summary>
        WebService = 11,

        /// <summary>
        /// Same value as Licensing.
        /// </summary>
        LicenseError = Licensing
    }
}
