/*
 * Names of work queues for Connect, timers, legacy routing, logging and location updates, kept as
 * constants so that producers and consumers share exact strings.
 */
namespace Ascom.Unite.MessageQueue.CommonNames
{
    public static class WorkQueues
    {
		public const string ConnectASE                  = "Unite.Connect.ASE";
		public const string TimerServiceManageTimers    = "Unite.TimerService.ManageTimersQueue";
		public const string LegacyRouterToLegacy        = "Unite.LegacyRouter.ToLegacyQueue";
        public const string ActivityLog                 = "Unite.Logs.ActivityLogQueue";
        public const string StatusLog                   = "Unite.Logs.StatusLogQueue";
        public const string LocationHandlerLocationUpdates  = "Unite.LocationHandler.LocationUpdates";
    }
}
