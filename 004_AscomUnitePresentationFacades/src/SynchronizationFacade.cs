/*
 * Holds a replaceable static ISynchronizationFacade, created as a SynchronizationFacadeWeb on
 * first read when none has been assigned.
 */
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public class SynchronizationFacade
    {
        private static ISynchronizationFacade instance;

        public static ISynchronizationFacade Instance
        {
            get => instance ?? (instance = new SynchronizationFacadeWeb());
            set => instance = value;
        }
    }
}
