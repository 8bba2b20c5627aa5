using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels.MapperInitializer
{
    /// <summary>
    /// This class used to create all mappings that allow mapping objects between ContractServiceModels and WPF Commands .
    /// </summary>
    public static class CommandMapperInitializer
    {
        /// <summary>
        /// The lock object
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// The initialized
        /// </summary>
        private static readonly bool Initialized;

        /// <summary>
        /// Initializes the <see cref="CommandMapperInitializer"/> class.
        /// </summary>
        static CommandMapperInitializer()
        {
            // The static constructor runs once per AppDomain, so every map loads a single time.
            // Initialize is empty and only serves to force that constructor to run before the maps
            // are used.
            lock (Lock)
            {
                if (!Initialized)
                {
                    AutoMapperConfigurator.LoadMapsFromCaller();
                    Initialized = true;
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
