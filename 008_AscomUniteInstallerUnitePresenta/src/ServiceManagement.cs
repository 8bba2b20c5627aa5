using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
    /// <summary>
    /// This class defines methods for checking and manage the state and status.
    /// </summary>
    public static class ServiceManagement
    {
        /// <summary>
        /// Returns null when no service matches. Names are compared ignoring case.
        /// </summary>
        public static ServiceController GetService(string serviceName)
        {
            return ServiceController.GetServices().FirstOrDefault(d => string.Equals(d.ServiceName, serviceName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// A timeout based loop to check if a service is running.
        /// </summary>
        /// <param name="serviceName">Name of target Service to query</param>
        public static bool IsServiceRunning(string serviceName)
        {
            // Polls up to 30 times with 100 ms sleeps, about 3 seconds, until the service leaves
            // any pending state. If it is still pending at the end, the result is false.
            ServiceControllerStatus state;
            // do while is 30.
            const uint maxTimer = 30;
            uint timer = 0;
            do
            {
                var service = GetService(serviceName);
                if (service == null)
                {
                    // An uninstalled service counts as not running.
                    return false;
                }
                Thread.Sleep(100);
                state = service.Status;
                if (state == ServiceControllerStatus.Stopped ||
                    state == ServiceControllerStatus.Running)
                {
                    break;
                }
            } while (++timer < maxTimer);

            return state == ServiceControllerStatus.Running;
        }

        public static bool IsServiceInstalled(string serviceName)
        {
            return GetService(serviceName) != null;
        }

        /// <summary>
        /// Starts a service and waits for it to be completely running before returning.
        /// </summary>
        /// <param name="serviceName">Name of the service to start.</param>
        public static void StartService(string serviceName)
        {
            var service = GetService(serviceName);
            if (service == null)
            {
                // A missing service is silently ignored, and so is a missing service in
                // StopService.
                return;
            }
            // ServiceController.Start throws if the service is already running. WaitForStatus has
            // no timeout and can block indefinitely.
            service.Start();
            service.WaitForStatus(ServiceControllerStatus.Running);
        }

        /// <summary>
        /// Stops a service and waits for it to be completely stopped before returning.
        /// </summary>
        /// <param name="serviceName">Name of the service to stop.</param>
        public static void StopService(string serviceName)
        {
            var service = GetService(serviceName);
            if (service == null)
            {
                return;
            }
            // Stop throws if the service is not running or cannot be stopped, for example because
            // other services depend on it.
            service.Stop();
            service.WaitForStatus(ServiceControllerStatus.Stopped);
        }
    }
}
