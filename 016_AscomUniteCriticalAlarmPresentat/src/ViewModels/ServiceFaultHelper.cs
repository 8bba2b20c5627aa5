using System;
using System.Globalization;
using System.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// Supplies specific converting methods for ServiceFaults.
    /// </summary>
    public class ServiceFaultHelper
    {
        /// <summary>
        /// Handlers the user assignments fault.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="serviceFaultInfoHandler">The service fault information handler.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <returns><c>true</c> if <see cref="FaultException{UserAssignmentsExistForEventServiceFault}"/> is catched, otherwise <c>false</c>.</returns>
        public static bool HandlerUserAssignmentsFault(string key, Exception exception, ServiceFaultInfoHandler serviceFaultInfoHandler, ResourceManager resourceManager)
        {
            // Returns false for any other exception, so callers can chain further handlers.
            if (!(exception is System.ServiceModel.FaultException<UserAssignmentsExistForEventServiceFault> userAssignmentFault))
            {
                return false;
            }

            // The number of existing user assignments is format argument {0} of the message.
            string message = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("IntegrationsViewModel_UserAssignmentsServiceFault"), userAssignmentFault.Detail.NumberOfUserAssignments);

            serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, message));
            return true;
        }

        /// <summary>
        /// Handles the event manager fault.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="serviceFaultInfoHandler">The service fault information handler.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <returns><c>true</c> if <see cref="FaultException{EventManagerCommunicationServiceFault}"/> or <see cref="FaultException{EventManagerOperationServiceFault}"/> or <see cref="FaultException{EventManagerDriverServiceFault}"/> is catched, otherwise <c>false</c>.</returns>
        public static bool HandleEventManagerFault(string key, Exception exception, ServiceFaultInfoHandler serviceFaultInfoHandler, ResourceManager resourceManager)
        {
            if (exception is System.ServiceModel.FaultException<EventManagerCommunicationServiceFault> eventManagerCommunicationFault)
            {
                // The address is argument {0} and the message code is argument {1}.
                string message = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("IntegrationsViewModel_EventManagerServiceFault"), eventManagerCommunicationFault.Detail.Address, eventManagerCommunicationFault.Detail.MessageCode);

                serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, message));
                return true;
            }
            if (exception is System.ServiceModel.FaultException<EventManagerOperationServiceFault>)
            {
                serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, Resources.LocalizationResource.IntegrationsViewModel_EventManagerOperationServiceFault));

                return true;
            }
            if (exception is System.ServiceModel.FaultException<EventManagerDriverServiceFault>)
            {
                serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, Resources.LocalizationResource.IntegrationsViewModel_EventManagerDriverServiceFault));

                return true;
            }
            if (exception is System.ServiceModel.FaultException<EventManagerUnavailableFault>)
            {
                serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, Resources.LocalizationResource.Hydra_Error_EventManager_Not_Available_Statement));

                return true;
            }

            // Plugin unavailability is the last case checked. Every other exception returns false,
            // leaving it to the caller.
            if (!(exception is System.ServiceModel.FaultException<PluginUnavailableFault>))
            {
                return false;
            }

            serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, Resources.LocalizationResource.IntegrationsViewModel_Plugin_Not_Available_Statement));

            return true;
        }

        /// <summary>
        /// Handles an unknown <see cref="Exception"/> and creates a serviceFaultInfoHandler.
        /// </summary>
        /// <param name="key">The key to add to serviceFaultInfoHandler.</param>
        /// <param name="exception">The Exception to handle.</param>
        /// <param name="serviceFaultInfoHandler">The serviceFaultInfoHandler of the current thread.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <returns><c>false</c> as this handler will handle all exceptions.</returns>
        public static bool HandleUnknownException(string key, Exception exception, ServiceFaultInfoHandler serviceFaultInfoHandler, ResourceManager resourceManager)
        {
            // The exception message is argument {0}. The fault is always recorded, yet the method
            // returns false, so callers rethrow after reporting it.
            string description = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Unknown.Exception"), exception.Message);

            serviceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, description));

            return false;
        }
    }
}
