/*
 * Turns exceptions into WCF fault contracts. MapExceptionToServiceFault picks a ServiceFault
 * subtype from the data contracts assembly by naming convention, creates it by reflection and
 * copies the exception's details onto it. MapExceptionToFaultException wraps that fault in a
 * FaultException typed with the fault's own runtime type. The data contracts assembly is resolved
 * once and cached in a static field under a lock. An exception outside the checked namespace
 * prefix, with no matching fault type, or failing during mapping yields a plain ServiceFault
 * carrying only a fresh HandlingInstanceId.
 */
namespace Ascom.Unite.Services
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.ServiceModel;
    using AutoMapper;
    using DataContracts.ServiceFaults;
    using Exceptions;
    using System.Linq;

    public class ExceptionMapper
    {
        #region Fields

        private const string DefaultDll = "Ascom.Unite.Services.Implementation.dll";

        /// <summary>
        /// The cached data contracts assembly. It stays null until the first prefixed exception is
        /// mapped, then is reused by every later call.
        /// </summary>
        private static Assembly dataContractsAssembly;

        // Used to protect the data contracts assembly from a race condition
        private static readonly object DataContractsAssemblyLock = new object();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Directory taken from the PlatformPath app setting; a value starting with "." is resolved
        /// relative to the application base directory. The result is joined to the assembly file
        /// name by plain concatenation, so it needs a trailing separator. A missing setting gives
        /// null, and the concatenation then yields just the file name.
        /// </summary>
        private static string PlatformPath
        {
            get
            {
                string platformPath = ConfigurationManager.AppSettings["PlatformPath"];
                if (platformPath != null)
                {
                    if (platformPath.StartsWith(@"."))
                    {
                        platformPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, platformPath);
                    }
                }

                return platformPath;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Produces FaultException&lt;T&gt; with T the runtime fault type, for example
        /// FaultException&lt;ModuleOperationServiceFault&gt; for a ModuleOperationException, so
        /// clients receive the specific fault contract. Reflection is needed because T is known
        /// only at run time.
        /// </summary>
        public static Exception MapExceptionToFaultException(Exception exceptionToMap)
        {
            var serviceFault = MapExceptionToServiceFault(exceptionToMap);

            return (Exception)Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(serviceFault.GetType()), serviceFault);
        }

        /// <summary>
        /// Does not throw. Any failure inside the mapping, including a null input, is caught and
        /// replaced by a plain ServiceFault with a new id.
        /// </summary>
        public static ServiceFault MapExceptionToServiceFault(Exception exceptionToMap)
        {
            var serviceFault = new ServiceFault { HandlingInstanceId = Guid.NewGuid() };
            try
            {
                // Only exceptions whose type full name starts with this prefix are mapped; all
                // others keep the plain fault created above.
                if (exceptionToMap.GetType().FullName.StartsWith("Ascom"))
                {

                    var exceptionTypeName = exceptionToMap.GetType().Name;
                    // Naming convention: every "Exception" in the type name becomes
                    // "ServiceFault". For example, ModuleOperationException maps to
                    // ModuleOperationServiceFault in the ServiceFaults namespace.
                    var serviceFaultTypeName = "Ascom.Unite.Services.DataContracts.ServiceFaults." + exceptionTypeName.Replace("Exception", "ServiceFault");
                    // The lock stops concurrent first calls from resolving the assembly twice. An
                    // already loaded copy, matched by manifest module name, is preferred over
                    // loading one from PlatformPath.
                    lock (DataContractsAssemblyLock)
                    {
                        dataContractsAssembly = dataContractsAssembly ?? AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(loadedAssembly => loadedAssembly.ManifestModule.Name == "Ascom.Unite.Services.DataContracts.dll") ??
                            Assembly.LoadFrom(PlatformPath + "Ascom.Unite.Services.DataContracts.dll");
                    }

                    // A few faults are named <Name>Fault instead of <Name>ServiceFault.
                    var serviceFaultType = dataContractsAssembly.GetType(serviceFaultTypeName) ?? dataContractsAssembly.GetType("Ascom.Unite.Services.DataContracts.ServiceFaults." + exceptionTypeName.Replace("Exception", "Fault"));

                    // If neither name resolves, the type is null and CreateInstance throws, which
                    // ends in the plain fault.
                    serviceFault = (ServiceFault)Activator.CreateInstance(serviceFaultType);
                    // The new instance needs its own id, because the one generated at the start
                    // belonged to the discarded default fault.
                    serviceFault.HandlingInstanceId = Guid.NewGuid();

                    var exceptionMessage = exceptionToMap;

                    // Known types are copied field by field, including fields whose names differ,
                    // such as ReasonValue to Reason. The tests run in order, so an exception
                    // matching more than one takes the first branch. If the created fault is not
                    // the type a branch casts to, the cast throws and the result falls back to the
                    // plain fault.
                    if (exceptionToMap is LicenseValidationException)
                    {
                        var licenseValidationException = exceptionToMap as LicenseValidationException;
                        ((LicenseValidationServiceFault)serviceFault).SoftwareType = licenseValidationException.SoftwareType;
                        ((LicenseValidationServiceFault)serviceFault).Key = licenseValidationException.Key;
                        ((LicenseValidationServiceFault)serviceFault).SiteId = licenseValidationException.SiteId;
                        ((LicenseValidationServiceFault)serviceFault).Count = licenseValidationException.Count;
                        ((LicenseValidationServiceFault)serviceFault).Reason = licenseValidationException.ReasonValue;
                    }
                    else if (exceptionToMap is ModuleOperationException)
                    {
                        var moduleOperationException = exceptionToMap as ModuleOperationException;
                        ((ModuleOperationServiceFault)serviceFault).OperationStatus = moduleOperationException.OperationStatus;
                        ((ModuleOperationServiceFault)serviceFault).ContractName = moduleOperationException.ContractName;
                        ((ModuleOperationServiceFault)serviceFault).DetailedResult = moduleOperationException.DetailedResult;
                    }
                    else if (exceptionToMap is ModuleCommunicationException)
                    {
                        var moduleCommunicationException = exceptionToMap as ModuleCommunicationException;
                        ((ModuleCommunicationServiceFault)serviceFault).Uri = moduleCommunicationException.Uri;
                        ((ModuleCommunicationServiceFault)serviceFault).StatusCode = moduleCommunicationException.StatusCode;
                        ((ModuleCommunicationServiceFault)serviceFault).ErrorCode = moduleCommunicationException.ErrorCode;
                    }
                    else if (exceptionToMap is EventManagerCommunicationException)
                    {
                        var eventManagerCommunicationException = exceptionToMap as EventManagerCommunicationException;
                        ((EventManagerCommunicationServiceFault)serviceFault).Address = eventManagerCommunicationException.Address;
                        ((EventManagerCommunicationServiceFault)serviceFault).MessageCode = eventManagerCommunicationException.MessageCode;
                    }
                    else if (exceptionToMap is DeviceAddressInUseException)
                    {
                        var deviceAddressInUseException = exceptionToMap as DeviceAddressInUseException;
                        ((DeviceAddressInUseServiceFault)serviceFault).Message = deviceAddressInUseException.Message;
                        ((DeviceAddressInUseServiceFault)serviceFault).Reason = deviceAddressInUseException.ReasonValue;
                        ((DeviceAddressInUseServiceFault)serviceFault).MessagingGroups = deviceAddressInUseException.MessagingGroups;
                        ((DeviceAddressInUseServiceFault)serviceFault).WorkShifts = deviceAddressInUseException.WorkShifts;
                        ((DeviceAddressInUseServiceFault)serviceFault).CatchNetProcedures = deviceAddressInUseException.CatchNetProcedures;
                        ((DeviceAddressInUseServiceFault)serviceFault).AssignmentAreasWhereActive = deviceAddressInUseException.AssignmentAreasWhereActive;
                        ((DeviceAddressInUseServiceFault)serviceFault).User = deviceAddressInUseException.User;
                    }
                    else if (exceptionToMap is TeamInUseException)
                    {
                        var teamInUseException = exceptionToMap as TeamInUseException;
                        ((TeamInUseServiceFault)serviceFault).Message = teamInUseException.Message;
                        ((TeamInUseServiceFault)serviceFault).Reason = teamInUseException.ReasonValue;
                        ((TeamInUseServiceFault)serviceFault).WorkShifts = teamInUseException.WorkShifts;
                        ((TeamInUseServiceFault)serviceFault).TeamIsUsedInActivatedShift = teamInUseException.TeamIsUsedInActivatedShift;
                    }
                    else if (exceptionToMap is DeviceAddressNotUniqueException)
                    {
                        var deviceAddressNotUniqueException = exceptionToMap as DeviceAddressNotUniqueException;
                        ((DeviceAddressNotUniqueServiceFault)serviceFault).ConflictingInputNumbers = deviceAddressNotUniqueException.ConflictingInputNumbers;
                        ((DeviceAddressNotUniqueServiceFault)serviceFault).ConflictingInputNumbersCount = deviceAddressNotUniqueException.ConflictingInputNumbersCount;
                        ((DeviceAddressNotUniqueServiceFault)serviceFault).NotListedConflictingInputNumbersCount = deviceAddressNotUniqueException.NotListedConflictingInputNumbersCount;
                    }
                    else if (exceptionToMap is PropertyNotUniqueException)
                    {
                        // ConflictingValues on the exception lands in ConflictingIdentifiers on
                        // the fault.
                        var propertyNotUniqueException = exceptionToMap as PropertyNotUniqueException;
                        ((PropertyNotUniqueServiceFault)serviceFault).PropertyName = propertyNotUniqueException.PropertyName;
                        ((PropertyNotUniqueServiceFault)serviceFault).ConflictingIdentifiers = propertyNotUniqueException.ConflictingValues;
                    }
                    else if (exceptionToMap is DeviceAddressIsMainDeviceAddressForMulticastMemberException)
                    {
                        var deviceAddressIsMainDeviceAddressForMulticastMemberException = exceptionToMap as DeviceAddressIsMainDeviceAddressForMulticastMemberException;
                        ((DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault)serviceFault).MessagingGroups = deviceAddressIsMainDeviceAddressForMulticastMemberException.MessagingGroups;
                    }
                    else if (exceptionToMap is LocationInUseException)
                    {
                        // Reason and Operation come from the exception's ReasonValue and
                        // OperationValue, alongside the three id lists.
                        var locationInUseException = exceptionToMap as LocationInUseException;
                        ((LocationInUseServiceFault)serviceFault).Reason = locationInUseException.ReasonValue;
                        ((LocationInUseServiceFault)serviceFault).Operation = locationInUseException.OperationValue;
                        ((LocationInUseServiceFault)serviceFault).LocationConditionIds = locationInUseException.LocationConditionIds;
                        ((LocationInUseServiceFault)serviceFault).LocationIds = locationInUseException.LocationIds;
                        ((LocationInUseServiceFault)serviceFault).IntegrationIds = locationInUseException.IntegrationIds;
                    }
                    else if (exceptionToMap is DeleteProhibitedException)
                    {
                        var deleteProhibitedException = exceptionToMap as DeleteProhibitedException;
                        ((DeleteProhibitedServiceFault)serviceFault).Reason = deleteProhibitedException.ReasonValue;
                        ((DeleteProhibitedServiceFault)serviceFault).ObjectType = deleteProhibitedException.ObjectType;
                        ((DeleteProhibitedServiceFault)serviceFault).ApplicationIdentifier = deleteProhibitedException.ApplicationIdentifier;
                    }
                    else
                    {
                        // Any other prefixed exception is copied with AutoMapper's DynamicMap,
                        // which matches members by name between the two runtime types.
                        Mapper.DynamicMap(exceptionMessage, serviceFault, exceptionToMap.GetType(), serviceFaultType);
                    }
                }
            }
            catch (Exception)
            {
                // On a reflection, cast or mapping failure, any partly filled fault is discarded
                // for a plain one with a fresh id.
                serviceFault = new ServiceFault { HandlingInstanceId = Guid.NewGuid() };
            }

            return serviceFault;
        }

        #endregion Methods
    }
}
