/*
 * Holds one process-wide shell view model and one facade. The static constructor builds them on
 * first access, and the static properties hand those same objects to every caller.
 */
using Ascom.Unite.Assign.Data;


namespace Ascom.Unite.Assign.Common
{
    public class ServiceLocator
    {
        private readonly IShellViewModel _shellViewModel;
        private readonly IUniteFacade _uniteFacade;

        static ServiceLocator() {
            Instance = new ServiceLocator();
        }

        public ServiceLocator() {
            // These two objects are what the views pass into their view models' Initialize calls.
            _shellViewModel = new ShellViewModel();
            _uniteFacade = new UniteFacade();
        }

        private static readonly ServiceLocator Instance;

        public static IShellViewModel ShellViewModel
        {
            get { return Instance._shellViewModel; }
        }

        public static IUniteFacade UniteFacade
        {
            get { return Instance._uniteFacade; }
        }
    }
}
