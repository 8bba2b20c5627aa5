/*
 * Holds one shared IAlarmManagementFacade for the process; the first read creates an
 * AlarmManagementFacadeWeb unless the setter has already stored another instance.
 */
using Ascom.Unite.Presentation.Facades;

namespace Ascom.Unite.Presentation.Facades
{
    public class AlarmManagementFacade
    {
        private static IAlarmManagementFacade instance;

        public static IAlarmManagementFacade Instance
        {
            get
            {
                return instance ?? (instance = new AlarmManagementFacadeWeb());
            }
            set
            {
                instance = value;
            }
        }
    }
}
