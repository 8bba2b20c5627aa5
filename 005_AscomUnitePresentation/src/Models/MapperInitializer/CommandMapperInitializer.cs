/*
 * Loads AutoMapper maps inside the static constructor, which runs the first time the class is
 * used. Calling the empty Initialize method is enough to trigger it.
 */
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Models.MapperInitializer
{
    public static class CommandMapperInitializer
    {
        private static readonly object Lock;
        private static readonly bool Initialized;

        static CommandMapperInitializer()
        {
            Lock = new object();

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
