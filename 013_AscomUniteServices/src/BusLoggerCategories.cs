namespace Ascom.Unite.Services
{
    /// <summary>
    /// Enumerates available categories.
    /// </summary>
    public enum BusLoggerCategories
    {
        /// <summary>
        /// Service status messages
        /// </summary>
        ServiceStatus,

        /// <summary>
        /// IBus<->Unite communication messages
        /// </summary>
        UniteCommunication,

        /// <summary>
        /// IBus<->ActiveDirectory communication messages
        /// </summary>
        ActiveDirectoryCommunication,

        /// <summary>
        /// IBus<->Database communication messages
        /// </summary>
        DatabaseCommunication,

        /// <summary>
        /// IBus<->Module communication messages
        /// </summary>
        ModuleCommunication,

        /// <summary>
        /// Publish subscribe messages
        /// </summary>
        PublishSubscribe,

        /// <summary>
        /// The patient information.
        /// </summary>
       PatientInformation
    }
}
