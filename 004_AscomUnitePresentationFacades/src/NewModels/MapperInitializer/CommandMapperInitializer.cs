/*
 * Loads the AutoMapper maps once, inside the static constructor. Calling the empty Initialize
 * makes the runtime run that constructor first, and any later call does nothing more.
 */
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Facades.NewModels.MapperInitializer
{
    public static class CommandMapperInitializer
    {
        static readonly object Lock = new object();
        static readonly bool Initialized;

        static CommandMapperInitializer()
        {
            lock (Lock)
            {
                if (!Initialized)
                {
                    AutoMapperConfigurator.LoadMapsFromCaller();
                    Initialized = true;
                }
            }
        }

        public static void Initialize()
        { }
    }
}
