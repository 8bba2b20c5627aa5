using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.DataContracts;
using DS = Ascom.Unite.DuplexServices.Facades;

namespace Ascom.Unite.Presentation.Facades
{
    public class SystemSetupFacade
    {
        #region Singleton

        /// <summary>
        /// Stays null until Instance is first read or set.
        /// </summary>
        private static ISystemSetupFacade instance;
        public static ISystemSetupFacade Instance
        {
            get
            {
                // A SystemSetupFacadeWeb is created only when no instance exists, so assigning
                // null makes the next read build a new one.
                return instance ?? (instance = new SystemSetupFacadeWeb());
            }
            set
            {
                // Later reads return this value instead of the default.
                instance = value;
            }
        }
        #endregion

    }
}
