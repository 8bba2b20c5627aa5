/*
 * Builds Enterprise Library exception-handling policies that turn server-side exceptions into WCF
 * faults, and installs them as the process-wide exception manager. ConfigureExceptionHandling
 * creates a fresh configuration builder and passes its fluent exception configuration to a
 * caller-supplied action, together with the policy name and any additional faults. It then
 * compiles the result into an ExceptionManager and hands it to ExceptionPolicy. The extension
 * methods below extend that fluent configuration. Each one registers a single exception type,
 * shields it as a specific ServiceFault with a generic message and a handling-instance GUID,
 * copies chosen exception properties onto the fault, and throws the new fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using static Ascom.Unite.Services.HostConfiguration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Fluent;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Ascom.Unite.Services
{
    public static class ExceptionConfigurationExtensions
    {
        /// <summary>
        /// Lock object for every ConfigureExceptionHandling call, so that checking and recording a
        /// policy name in ConfiguredHosts happens as one step across threads.
        /// </summary>
        private static readonly object SynchObj = new object();
        /// <summary>
        /// Policy names already configured in this process. It is only read or written under
        /// SynchObj, and names are matched case-sensitively by List.Contains.
        /// </summary>
        private static readonly List<String> ConfiguredHosts = new List<string>();

        /// <summary>
        /// Runs the action at most once per distinct serviceHostPolicy. A repeated call with the
        /// same name returns without running the action, even if additionalServiceFaults differ.
        /// </summary>
        public static void ConfigureExceptionHandling(Action<IExceptionConfigurationGivenPolicyWithName, string, List<AdditionalServiceFaults>> action, string serviceHostPolicy, List<AdditionalServiceFaults> additionalServiceFaults)
        {
            lock (SynchObj)
            {
                if (!ConfiguredHosts.Contains(serviceHostPolicy))
                {
                    var builder = new ConfigurationSourceBuilder();

                    var exceptionConfiguration = builder.ConfigureExceptionHandling();

                    // The action must fill the builder before UpdateConfigurationWithReplace
                    // below, or the dictionary source would receive no exception-handling section.
                    action(exceptionConfiguration, serviceHostPolicy, additionalServiceFaults);

                    var config = new DictionaryConfigurationSource();
                    // Copies the built sections into an empty in-memory configuration source. The
                    // exception manager is built from this source, not from the application's
                    // config file.
                    builder.UpdateConfigurationWithReplace(config);
                    // Passing false for throwIfSet lets a later call replace an already installed
                    // manager instead of throwing.
                    ExceptionPolicy.SetExceptionManager(new ExceptionPolicyFactory(config).CreateManager(), false);
                    // The name is recorded only after the manager is installed. If the action or
                    // the factory throws, the name stays unrecorded, and the next call with it
                    // tries again.
                    ConfiguredHosts.Add(serviceHostPolicy);
                }
            }
        }

        /// <summary>
        /// Registers TException on the policy. The handler replaces the exception with a
        /// FaultException carrying a new TServiceFault whose HandlingInstanceId receives the
        /// handling GUID. Each extra pair maps fault property Item1 from exception property Item2.
        /// For example, ("Reason", "ReasonValue") copies the exception's ReasonValue into the
        /// fault's Reason.
        /// </summary>
        public static void AddExceptionToServiceFaultHandling<TException, TServiceFault>(this IExceptionConfigurationForExceptionType exceptionPolicy, Tuple<string, string>[] propertyNamePairsToBeMapped = null)
            where TException : Exception
            where TServiceFault : ServiceFault
        {
            var shield = exceptionPolicy.ForExceptionType<TException>()
                              .ShieldExceptionForWcf(typeof(TServiceFault), "An error has occured")
                              .MapProperty("HandlingInstanceId", "{Guid}");

            // A null array and an empty array have the same effect: only HandlingInstanceId is
            // mapped.
            if (propertyNamePairsToBeMapped != null)
            {
                foreach (var pair in propertyNamePairsToBeMapped)
                {
                    shield.MapProperty(pair.Item1, pair.Item2);
                }
            }
            // Sets the post-handling action so the new fault, not the original exception, is
            // thrown back to the WCF caller.
            shield.ThenThrowNewException();
        }

        /// <summary>
        /// Same as the generic overload, but it reads only the runtime types of exception and
        /// serviceFault and ignores their contents. Both arguments must be non-null, because
        /// GetType is called on each.
        /// </summary>
        public static void AddExceptionToServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy, Exception exception, ServiceFault serviceFault, Tuple<string, string>[] propertyNamePairsToBeMapped = null)
        {
            var shield = exceptionPolicy.ForExceptionType(exception.GetType())
                .ShieldExceptionForWcf(serviceFault.GetType(), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}");

            if (propertyNamePairsToBeMapped != null)
            {
                foreach (var pair in propertyNamePairsToBeMapped)
                {
                    shield.MapProperty(pair.Item1, pair.Item2);
                }
            }
            shield.ThenThrowNewException();
        }

        /// <summary>
        /// Registers FaultException&lt;TServiceFault&gt; with no shielding handler, so a fault that
        /// is already typed is not wrapped in a new one.
        /// </summary>
        public static void AddFaultPassThrough<TServiceFault>(this IExceptionConfigurationForExceptionType exceptionPolicy)
            where TServiceFault : ServiceFault
        {
            exceptionPolicy.ForExceptionType<FaultException<TServiceFault>>()
                           .ThenThrowNewException();
        }

        /// <summary>
        /// Shields ModuleOperationException as ModuleOperationServiceFault, copying
        /// OperationStatus, ContractName and DetailedResult under the same names.
        /// </summary>
        public static void AddModuleOperationExceptionToModuleOperationServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.ModuleOperationException>()
                .ShieldExceptionForWcf(typeof(ModuleOperationServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("OperationStatus", "OperationStatus")
                .MapProperty("ContractName", "ContractName")
                .MapProperty("DetailedResult", "DetailedResult")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields ModuleCommunicationException as ModuleCommunicationServiceFault, carrying over
        /// the Uri, StatusCode and ErrorCode properties.
        /// </summary>
        public static void AddModuleCommunicationExceptionToModuleCommunicationServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.ModuleCommunicationException>()
                .ShieldExceptionForWcf(typeof(ModuleCommunicationServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Uri", "Uri")
                .MapProperty("StatusCode", "StatusCode")
                .MapProperty("ErrorCode", "ErrorCode")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields EventManagerCommunicationException as EventManagerCommunicationServiceFault,
        /// carrying over Address and MessageCode.
        /// </summary>
        public static void AddEventManagerCommunicationExceptionToServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.EventManagerCommunicationException>()
                .ShieldExceptionForWcf(typeof(EventManagerCommunicationServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Address", "Address")
                .MapProperty("MessageCode", "MessageCode")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields DeviceAddressInUseException. The fault's Reason is filled from the exception's
        /// ReasonValue property, not from a property named Reason.
        /// </summary>
        public static void AddDeviceAddressInUseExceptionToDeviceAddressInUseServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.DeviceAddressInUseException>()
                .ShieldExceptionForWcf(typeof(DeviceAddressInUseServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Reason", "ReasonValue")
                .MapProperty("MessagingGroups", "MessagingGroups")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields TeamInUseException. Reason comes from ReasonValue, and Message and
        /// MessagingGroups are copied by name.
        /// </summary>
        public static void AddTeamInUseExceptionToTeamInUseServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.TeamInUseException>()
                .ShieldExceptionForWcf(typeof(TeamInUseServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Reason", "ReasonValue")
                .MapProperty("Message", "Message")
                .MapProperty("MessagingGroups", "MessagingGroups")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields DeleteProhibitedException. Reason comes from ReasonValue, and ObjectType and
        /// ApplicationIdentifier are copied by name.
        /// </summary>
        public static void AddDeleteProhibitedExceptionToDeleteProhibitedServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.DeleteProhibitedException>()
                .ShieldExceptionForWcf(typeof(DeleteProhibitedServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Reason", "ReasonValue")
                .MapProperty("ObjectType", "ObjectType")
                .MapProperty("ApplicationIdentifier", "ApplicationIdentifier")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields DeviceAddressIsMainDeviceAddressForMulticastMemberException, copying only
        /// MessagingGroups besides the handling GUID.
        /// </summary>
        public static void AddDeviceAddressIsMainDeviceAddressForMulticastMemberServiceFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.DeviceAddressIsMainDeviceAddressForMulticastMemberException>()
                .ShieldExceptionForWcf(typeof(DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("MessagingGroups", "MessagingGroups")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields LicenseValidationException, copying SoftwareType, Key, SiteId and Count by name,
        /// and Reason from ReasonValue.
        /// </summary>
        public static void AddLicenseValidationExceptionToLicenseValidationFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.LicenseValidationException>()
                .ShieldExceptionForWcf(typeof(LicenseValidationServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("SoftwareType", "SoftwareType")
                .MapProperty("Key", "Key")
                .MapProperty("SiteId", "SiteId")
                .MapProperty("Count", "Count")
                .MapProperty("Reason", "ReasonValue")
                .ThenThrowNewException();
        }

        /// <summary>
        /// Shields LocationInUseException. Reason and Operation come from the ReasonValue and
        /// OperationValue properties, and the three id collections are copied by name.
        /// </summary>
        public static void AddLocationInUseExceptionToLocationInUseFaultHandling(this IExceptionConfigurationForExceptionType exceptionPolicy)
        {
            exceptionPolicy.ForExceptionType<Services.Exceptions.LocationInUseException>()
                .ShieldExceptionForWcf(typeof(LocationInUseServiceFault), "An error has occured")
                .MapProperty("HandlingInstanceId", "{Guid}")
                .MapProperty("Reason", "ReasonValue")
                .MapProperty("Operation", "OperationValue")
                .MapProperty("LocationConditionIds", "LocationConditionIds")
                .MapProperty("LocationIds", "LocationIds")
                .MapProperty("IntegrationIds", "IntegrationIds")
                .ThenThrowNewException();
        }
    }
}
