/*
 * Sets up how a WCF service turns exceptions into faults, and installs server certificate
 * validation. Configure reads the policy name from the ExceptionShieldingAttribute on the
 * service's type. It passes that name, the ConfigureWithExceptionConfiguration method and any
 * caller-supplied exception/fault pairs to
 * ExceptionConfigurationExtensions.ConfigureExceptionHandling, then sets up certificate
 * validation. ConfigureWithExceptionConfiguration fills the named policy in a fixed order:
 * built-in exception-to-fault pairs, caller pairs, helper-registered mappings, a System.Exception
 * catch-all, then fault pass-through entries. AdditionalServiceFaults carries one caller pair. The
 * process-wide ServicePointManager certificate callback is the only shared state it touches.
 */
using Ascom.Unite.License.Utilities;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Services.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Fluent;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Security;

using LicenseExceptions = Ascom.Unite.License.Utilities;
using SystemExceptions = System;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// The host configuration class that services will use to map exceptions to faults.
    /// </summary>
    public static class HostConfiguration
    {
        /// <summary>
        /// The configure method for host configuration.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="additionalFaultHandling">The additional fault handling, e.g. used by integration services.</param>
        public static void Configure(
            object service,
            List<AdditionalServiceFaults> additionalFaultHandling = null)
        {
            // Chec and get exception shielding policy name...
            var shieldingAttribute = service.GetType().CustomAttributes.SingleOrDefault(ca => ca.AttributeType.Name == "ExceptionShieldingAttribute");
            // The attribute is matched by its short type name only, so an attribute called
            // ExceptionShieldingAttribute from any namespace qualifies. SingleOrDefault throws
            // InvalidOperationException if two such attributes are present. An attribute applied
            // with no constructor argument has a count of 0, so it also ends in the
            // ArgumentException below and never falls back to a default policy.
            if (shieldingAttribute != null && shieldingAttribute.ConstructorArguments.Count == 1)
            {
                // The single constructor argument is taken as the policy name. If that argument
                // was passed as null, Value is null and ToString throws NullReferenceException. So
                // [ExceptionShielding("MyPolicy")] yields the policy name "MyPolicy".
                string serviceHostPolicy = shieldingAttribute.ConstructorArguments[0].Value.ToString();

                // The mapping method is passed as a delegate rather than called here. When and how
                // often it runs depends on ConfigureExceptionHandling. The policy name and the
                // caller's extra pairs are forwarded unchanged, so they reach
                // ConfigureWithExceptionConfiguration as its second and third arguments.
                ExceptionConfigurationExtensions.ConfigureExceptionHandling(
                    ConfigureWithExceptionConfiguration,
                    serviceHostPolicy,
                    additionalFaultHandling);

                // Certificate validation is set up only on this success path, after exception
                // handling has been configured. A service without a usable attribute throws first
                // and leaves the certificate callback untouched.
                ConfigureServerCertificateValidation();
            }
            else
            {
                // The parameter name "service" points the exception at the argument whose type
                // lacked the attribute. This also covers an attribute that exists but has zero or
                // several constructor arguments.
                throw new ArgumentException("Missing ExceptionShieldingAttribute", "service");
            }
        }

        /// <summary>
        /// The configure server certificate validation method for host configuration.
        /// </summary>
        public static void ConfigureServerCertificateValidation()
        {
            // The lambda assigns the static
            // ServicePointManager.ServerCertificateValidationCallback, which governs outgoing
            // SSL/TLS connections for the whole AppDomain, not just this service. Whether and when
            // the lambda runs is decided by
            // ServerCertificateValidation.ConfigureServerCertificateValidation. Calling this
            // method again replaces the callback rather than adding a second one.
            ServerCertificateValidation.ConfigureServerCertificateValidation(
                () => ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                    ServerCertificateValidation.ServerCertificateValidationCallback));
        }

        /// <summary>
        /// Internal, and its signature matches the delegate that Configure hands over. The
        /// configuration argument must already be positioned to accept a policy name.
        /// additionalFaultHandling may be null, which simply skips the caller-supplied block.
        /// </summary>
        internal static void ConfigureWithExceptionConfiguration(IExceptionConfigurationGivenPolicyWithName configuration, string serviceHostPolicy, List<AdditionalServiceFaults> additionalFaultHandling)
        {
            // Every registration below is attached to this one builder, so all mappings and
            // pass-throughs land in the policy named by the service's attribute and in no other
            // policy.
            var forPolicy = configuration.GivenPolicyWithName(
                serviceHostPolicy);

            // Each line pairs an exception type (first type argument) with the fault contract type
            // sent to the client in its place (second). For example, a UserNameNotUniqueException
            // raised inside an operation is represented to the caller as a
            // UserNameNotUniqueServiceFault. Most faults here are dedicated, but some are shared,
            // as the license lines further down show.
            forPolicy.AddExceptionToServiceFaultHandling<CallIdIsWhitespaceOrEmptyException, CallIdIsWhitespaceOrEmptyServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CallIdOccupiedByDeviceAddressException, CallIdOccupiedByDeviceAddressServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CallIdOccupiedByMessagingGroupException, CallIdOccupiedByMessagingGroupServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CallIdOccupiedByUserException, CallIdOccupiedByUserServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ClaimElevationException, ClaimElevationServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DeviceAddressIsUserMainDeviceException, DeviceAddressIsUserMainDeviceServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DeviceAddressNotUniqueException, DeviceAddressNotUniqueServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<PropertyNotUniqueException, PropertyNotUniqueServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DeviceAddressNotOnSameModuleAsUserMainDeviceException, DeviceAddressNotOnSameModuleAsUserMainDeviceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DeviceAddressWithCategoriesUpdateDeviceAddressExistsException, DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DeviceAddressWithCategoriesDeleteDeviceAddressExistsException, DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault>();
            // EndpointNotFoundException here and SecurityNegotiationException further down are
            // WCF's own System.ServiceModel exception types. They are mapped the same way as the
            // service's custom exceptions, so a failed downstream WCF call surfaces as a named
            // fault rather than reaching the catch-all.
            forPolicy.AddExceptionToServiceFaultHandling<EndpointNotFoundException, EndpointNotFoundServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidIntegrationStateException, InvalidIntegrationStateServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidPagingException, InvalidPagingServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidUserAssignmentException, InvalidUserAssignmentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupDoesNotExistsOnModuleException, MessagingGroupDoesNotExistsOnModuleServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupMaxNoOfGroupsException, MessagingGroupMaxNoOfGroupsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupMaxNoOfMembersException, MessagingGroupMaxNoOfMembersServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupMaxNoOfMulticastMembershipsForDeviceException, MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupRecursionTooComplexException, MessagingGroupRecursionTooComplexServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupUnsupportedMemberTypeException, MessagingGroupUnsupportedMemberTypeServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteIntegrationExistsException, ModuleDeleteIntegrationExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<OtherUserApiModuleExistOnSiteException, OtherUserApiModuleExistOnSiteServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UpdateConflictException, UpdateConflictServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserAssignmentVersionException, UserAssignmentVersionFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserDoesNotExistsOnModuleMessagingGroupException, UserDoesNotExistsOnModuleMessagingGroupServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserDoesNotExistOnModuleException, UserDoesNotExistOnModuleServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserExistsOnModuleException, UserExistsOnModuleServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UsersExistsOnModuleException, UsersExistsOnModuleServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserHasNoCompatibleMessagingDeviceException, UserHasNoCompatibleMessagingDeviceServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserNameNotUniqueException, UserNameNotUniqueServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<OrganizationInUseException, OrganizationInUseServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<EventManagerUnavailableException, EventManagerUnavailableFault>();
            forPolicy.AddExceptionToServiceFaultHandling<PluginUnavailableException, PluginUnavailableFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleFaultedException, ModuleFaultedServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupMemberNotFoundException, MessagingGroupMemberNotFoundServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MessagingGroupNotFoundException, MessagingGroupNotFoundServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidPagingCategoriesForMulticastMessagingGroupException, InvalidPagingCategoriesForMulticastMessagingGroupServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CategoryNotMulticastEnabledException, CategoryNotMulticastEnabledServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidMemberCategoryForMulticastGroupException, InvalidMemberCategoryForMulticastGroupServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CategoryInUseException, CategoryInUseServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserExistsOnMessagingGroupException, UserExistsOnMessagingGroupServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserInUseException, UserInUseServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleUpdateUriWrongModuleKeyException, ModuleUpdateUriWrongModuleKeyServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleUpdateUriWrongModuleKindException, ModuleUpdateUriWrongModuleKindServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteUserExistsException, ModuleDeleteUserExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteMessagingGroupExistsException, ModuleDeleteMessagingGroupExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteDeviceTypeWithCategoryExistsException, ModuleDeleteDeviceTypeWithCategoryExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<OrganizationScopeException, OrganizationScopeServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserModuleAuthorizationScopeException, UserModuleAuthorizationScopeServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<MapOwnerVersionException, MapOwnerVersionFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteRtlsBadgeExistsException, ModuleDeleteRtlsBadgeExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleDeleteNurseCallMapsExistException, ModuleDeleteNurseCallMapsExistServiceFault>();
            // Three distinct exceptions share one fault: content, format and signature problems
            // all reach the client as InvalidLicenseContentServiceFault. The client therefore
            // cannot tell them apart from the fault type alone. The LicenseExceptions alias pins
            // the two lines below to the types in Ascom.Unite.License.Utilities.
            forPolicy.AddExceptionToServiceFaultHandling<InvalidLicenseContentException, InvalidLicenseContentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<LicenseExceptions.InvalidLicenseFormatException, InvalidLicenseContentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<LicenseExceptions.InvalidLicenseSignatureException, InvalidLicenseContentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<IsMappedException, IsMappedServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<DepartmentInUseException, DepartmentInUseServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<BadgesAssignedToIntegrationException, BadgesAssignedToIntegrationServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<InvalidSignatureException, InvalidSignatureServiceFault>();
            // SecurityNegotiationException comes from System.ServiceModel.Security, imported at
            // the top of the file. It gets its own fault, and that fault also has a pass-through
            // entry in the second block.
            forPolicy.AddExceptionToServiceFaultHandling<SecurityNegotiationException, SecurityNegotiationServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ItemNotFoundException, ItemNotFoundServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ItemNotUniqueException, ItemNotUniqueServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<CurrentWorkshiftMissingException, CurrentWorkshiftMissingServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<ModuleExistsException, ModuleExistsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<OrganizationHasUndefinedLocationsException, OrganizationHasUndefinedLocationsServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<UserAssignmentsExistForEventException, UserAssignmentsExistForEventServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<EventManagerOperationException, EventManagerOperationServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<EventManagerDriverException, EventManagerDriverServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<PasswordPolicyArgumentException, PasswordPolicyArgumentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<NumericalUserIdArgumentException, NumericalUserIdArgumentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<NumericalUserIdNotUniqueException, NumericalUserIdNotUniqueServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<PinArgumentException, PinArgumentServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<OrganizationKindMismatchException, OrganizationKindMismatchServiceFault>();
            forPolicy.AddExceptionToServiceFaultHandling<PrefixCallIdCollisionException, PrefixCallIdCollisionServiceFault>();

            // Check for additional exceptions added by services, e.g. integration services...
            if (additionalFaultHandling != null)
            {
                // Caller pairs are registered after every built-in mapping but before the
                // helper-registered ones and the System.Exception catch-all. An empty list
                // registers nothing. A null element in the list throws NullReferenceException when
                // item.Exception is read.
                foreach (AdditionalServiceFaults item in additionalFaultHandling)
                {
                    // This overload takes instances rather than generic type arguments, so the
                    // pair comes from the objects stored in AdditionalServiceFaults.
                    // PropertyNamePairsToBeMapped is not passed along at this call.
                    forPolicy.AddExceptionToServiceFaultHandling(item.Exception, item.Servicefault);
                }
            }

            // These named helpers register mappings that are not written as a plain generic pair.
            // Their fault types (LicenseValidationServiceFault, ModuleOperationServiceFault,
            // ModuleCommunicationServiceFault, EventManagerCommunicationServiceFault,
            // DeviceAddressInUseServiceFault, TeamInUseServiceFault,
            // DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault,
            // LocationInUseServiceFault and DeleteProhibitedServiceFault) each have a matching
            // pass-through entry in the block below.
            forPolicy.AddLicenseValidationExceptionToLicenseValidationFaultHandling();
            forPolicy.AddModuleOperationExceptionToModuleOperationServiceFaultHandling();
            forPolicy.AddModuleCommunicationExceptionToModuleCommunicationServiceFaultHandling();
            forPolicy.AddEventManagerCommunicationExceptionToServiceFaultHandling();
            forPolicy.AddDeviceAddressInUseExceptionToDeviceAddressInUseServiceFaultHandling();
            forPolicy.AddTeamInUseExceptionToTeamInUseServiceFaultHandling();
            forPolicy.AddDeviceAddressIsMainDeviceAddressForMulticastMemberServiceFaultHandling();
            forPolicy.AddLocationInUseExceptionToLocationInUseFaultHandling();
            forPolicy.AddDeleteProhibitedExceptionToDeleteProhibitedServiceFaultHandling();
            // System.Exception is the base of every exception type mapped above. The Enterprise
            // Library exception policy looks up the most specific registered type in an
            // exception's hierarchy. So this entry catches whatever has no entry of its own, for
            // example a plain InvalidOperationException, and turns it into the generic
            // ServiceFault. The SystemExceptions alias makes it explicit that System.Exception is
            // meant.
            forPolicy.AddExceptionToServiceFaultHandling<SystemExceptions.Exception, ServiceFault>();

            // Each fault contract type listed from here to the end is handed to
            // AddFaultPassThrough for the same policy. The set differs from the mapping block
            // above. Some mapped faults, such as CallIdIsWhitespaceOrEmptyServiceFault or
            // InvalidPagingServiceFault, have no entry here. A new mapping above therefore does
            // not gain a pass-through entry unless it is added to this block as well.
            forPolicy.AddFaultPassThrough<CallIdOccupiedByMessagingGroupServiceFault>();
            forPolicy.AddFaultPassThrough<CallIdOccupiedByUserServiceFault>();
            forPolicy.AddFaultPassThrough<ClaimElevationServiceFault>();
            forPolicy.AddFaultPassThrough<DepartmentInUseServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressInUseServiceFault>();
            forPolicy.AddFaultPassThrough<TeamInUseServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressIsUserMainDeviceServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressNotUniqueServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault>();
            forPolicy.AddFaultPassThrough<DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault>();
            // LicenseValidationServiceFault is one of the fault types whose mapping comes from a
            // named helper rather than a generic pair. Here it appears alongside the directly
            // mapped faults.
            forPolicy.AddFaultPassThrough<LicenseValidationServiceFault>();
            forPolicy.AddFaultPassThrough<EventManagerUnavailableFault>();
            forPolicy.AddFaultPassThrough<PluginUnavailableFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupDoesNotExistsOnModuleServiceFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupMaxNoOfGroupsServiceFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupMaxNoOfMembersServiceFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupRecursionTooComplexServiceFault>();
            forPolicy.AddFaultPassThrough<MessagingGroupUnsupportedMemberTypeServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleCommunicationServiceFault>();
            forPolicy.AddFaultPassThrough<EventManagerCommunicationServiceFault>();
            forPolicy.AddFaultPassThrough<EventManagerOperationServiceFault>();
            forPolicy.AddFaultPassThrough<EventManagerDriverServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteIntegrationExistsServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleOperationServiceFault>();
            forPolicy.AddFaultPassThrough<OtherUserApiModuleExistOnSiteServiceFault>();
            forPolicy.AddFaultPassThrough<UpdateConflictServiceFault>();
            forPolicy.AddFaultPassThrough<UserDoesNotExistsOnModuleMessagingGroupServiceFault>();
            forPolicy.AddFaultPassThrough<UserExistsOnModuleServiceFault>();
            forPolicy.AddFaultPassThrough<UsersExistsOnModuleServiceFault>();
            forPolicy.AddFaultPassThrough<UserHasNoCompatibleMessagingDeviceServiceFault>();
            forPolicy.AddFaultPassThrough<UserNameNotUniqueServiceFault>();
            forPolicy.AddFaultPassThrough<OrganizationInUseServiceFault>();
            forPolicy.AddFaultPassThrough<CategoryInUseServiceFault>();
            forPolicy.AddFaultPassThrough<UserExistsOnMessagingGroupServiceFault>();
            forPolicy.AddFaultPassThrough<UserInUseServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleUpdateUriWrongModuleKeyServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleUpdateUriWrongModuleKindServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteUserExistsServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteMessagingGroupExistsServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteDeviceTypeWithCategoryExistsServiceFault>();
            forPolicy.AddFaultPassThrough<OrganizationScopeServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteRtlsBadgeExistsServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleDeleteNurseCallMapsExistServiceFault>();
            forPolicy.AddFaultPassThrough<LocationInUseServiceFault>();
            forPolicy.AddFaultPassThrough<IsMappedServiceFault>();
            forPolicy.AddFaultPassThrough<BadgesAssignedToIntegrationServiceFault>();
            forPolicy.AddFaultPassThrough<InvalidSignatureServiceFault>();
            forPolicy.AddFaultPassThrough<DeleteProhibitedServiceFault>();
            forPolicy.AddFaultPassThrough<SecurityNegotiationServiceFault>();
            forPolicy.AddFaultPassThrough<ItemNotFoundServiceFault>();
            forPolicy.AddFaultPassThrough<CurrentWorkshiftMissingServiceFault>();
            forPolicy.AddFaultPassThrough<ModuleExistsServiceFault>();
            forPolicy.AddFaultPassThrough<OrganizationKindMismatchServiceFault>();
            // ServiceFault, the target of the catch-all mapping, is registered last. Every fault
            // that the catch-all can produce thus also has a pass-through entry.
            forPolicy.AddFaultPassThrough<ServiceFault>();
        }

        /// <summary>
        /// The additional service faults class that service will use on host when configuring.
        /// </summary>
        public class AdditionalServiceFaults
        {
            /// <summary>
            /// The exception.
            /// </summary>
            public readonly SystemExceptions.Exception Exception;

            /// <summary>
            /// The serviceFault.
            /// </summary>
            public readonly ServiceFault Servicefault;

            /// <summary>
            /// The PropertyNamePairsToBeMapped.
            /// </summary>
            public readonly Tuple<string, string>[] PropertyNamePairsToBeMapped;

            /// <summary>
            /// Consturcts the AdditionalServiceFaults.
            /// </summary>
            /// <param name="exception">The exception</param>
            /// <param name="serviceFault">The serviceFault</param>
            /// <param name="propertyNamePairsToBeMapped">Optional parameter of property names to be mapped</param>
            public AdditionalServiceFaults(SystemExceptions.Exception exception, ServiceFault serviceFault, Tuple<string, string>[] propertyNamePairsToBeMapped = null)
            {
                // The exception and the fault are stored as the instances given, not as types, and
                // no null check is made. These two fields are what the loop in
                // ConfigureWithExceptionConfiguration passes to the instance overload of
                // AddExceptionToServiceFaultHandling.
                Exception = exception;
                Servicefault = serviceFault;
                // The array stays null when the optional argument is omitted. Any code that reads
                // this field must allow for null, and for an empty array when one is supplied.
                PropertyNamePairsToBeMapped = propertyNamePairsToBeMapped;
            }
        }
    }
}
