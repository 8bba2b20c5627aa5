/*
 * Exception types that service code throws to report a refused or failed operation, told apart by
 * their type rather than by their content. Each derives directly from Exception and is marked
 * Serializable. Most either declare no constructor, which leaves only the implicit parameterless
 * one with the runtime's default Message, or take just a message that goes straight to the base
 * class. Only two add data, as get-only ints filled by an extra constructor.
 */
namespace Ascom.Unite.Services.Exceptions
{
    using System;

    /// <summary>
    /// No constructor is declared, so the compiler supplies a public parameterless one; Message is
    /// then the runtime's generic text and the type name is the only information a handler
    /// receives.
    /// </summary>
    [Serializable]
    public class BadgesAssignedToIntegrationException : Exception
    {
    }

    [Serializable]
    public class CallIdIsWhitespaceOrEmptyException : Exception
    {
        /// <summary>
        /// The message is the sole payload, handed unchanged to Exception and read back through
        /// Message; declaring this constructor removes the implicit parameterless one, so a thrower
        /// must always supply text.
        /// </summary>
        public CallIdIsWhitespaceOrEmptyException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class CategoryNotMulticastEnabledException : Exception
    {
    }

    [Serializable]
    public class ClaimElevationException : Exception
    {
    }

    /// <summary>
    /// CommandArgumentException derives from Exception rather than ArgumentException, so catch
    /// (ArgumentException) blocks do not handle it; the same holds for every other type here whose
    /// name ends in ArgumentException.
    /// </summary>
    [Serializable]
    public class CommandArgumentException : Exception
    {
        public CommandArgumentException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class CurrentWorkshiftMissingException : Exception
    {
    }

    [Serializable]
    public class DepartmentInUseException : Exception
    {
    }

    [Serializable]
    public class DeviceAddressIsUserMainDeviceException : Exception
    {
        public DeviceAddressIsUserMainDeviceException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class DeviceAddressNotOnSameModuleAsUserMainDeviceException : Exception
    {
    }

    [Serializable]
    public class DeviceAddressWithCategoriesDeleteDeviceAddressExistsException : Exception
    {
        public DeviceAddressWithCategoriesDeleteDeviceAddressExistsException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The update variant declares no constructor and carries no text, unlike the delete variant
    /// above, which requires a message.
    /// </summary>
    [Serializable]
    public class DeviceAddressWithCategoriesUpdateDeviceAddressExistsException : Exception
    {
    }

    [Serializable]
    public class EventManagerDriverException : Exception
    {
        public EventManagerDriverException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class EventManagerOperationException : Exception
    {
        public EventManagerOperationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// It is parameterless like the other data-free types here, so a handler that needs wording for
    /// the user must derive it from the type.
    /// </summary>
    [Serializable]
    public class EventManagerUnavailableException : Exception
    {
    }

    [Serializable]
    public class InvalidIntegrationStateException : Exception
    {
        public InvalidIntegrationStateException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class InvalidLicenseContentException : Exception
    {
        public InvalidLicenseContentException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class InvalidMemberCategoryForMulticastGroupException : Exception
    {
        /// <summary>
        /// In this message-only form UserId, CategoryId and SyncMulticastMessagingGroupId keep
        /// their default of 0, so a handler cannot tell this form from ids that really are 0.
        /// </summary>
        public InvalidMemberCategoryForMulticastGroupException(string message) : base(message)
        {
        }

        /// <summary>
        /// Stores the three ids next to the message so a handler can report them without parsing
        /// text; the message is not built from them, so the thrower keeps both consistent.
        /// </summary>
        public InvalidMemberCategoryForMulticastGroupException(string message, int userId, int categoryId, int syncMulticastMessagingGroupId) : base(message)
        {
            UserId = userId;
            CategoryId = categoryId;
            SyncMulticastMessagingGroupId = syncMulticastMessagingGroupId;
        }

        /// <summary>
        /// Get-only auto-properties can be assigned only in a constructor, so the ids cannot change
        /// after the throw.
        /// </summary>
        public int UserId { get; }

        public int CategoryId { get; }

        public int SyncMulticastMessagingGroupId { get; }
    }

    [Serializable]
    public class InvalidPagingException : Exception
    {
    }

    [Serializable]
    public class InvalidSignatureException : Exception
    {
    }

    [Serializable]
    public class InvalidUserAssignmentException : Exception
    {
        public InvalidUserAssignmentException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class IsMappedException : Exception
    {
        public IsMappedException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ItemNotUniqueException : Exception
    {
        public ItemNotUniqueException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class MapOwnerVersionException : Exception
    {
    }

    [Serializable]
    public class MessagingGroupDoesNotExistsOnModuleException : Exception
    {
    }

    [Serializable]
    public class MessagingGroupMaxNoOfMulticastMembershipsForDeviceException : Exception
    {
        public MessagingGroupMaxNoOfMulticastMembershipsForDeviceException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class MessagingGroupMemberNotFoundException : Exception
    {
    }

    [Serializable]
    public class MessagingGroupNotFoundException : Exception
    {
    }

    [Serializable]
    public class MessagingGroupUnsupportedMemberTypeException : Exception
    {
        public MessagingGroupUnsupportedMemberTypeException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleDeleteDeviceTypeWithCategoryExistsException : Exception
    {
        public ModuleDeleteDeviceTypeWithCategoryExistsException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleDeleteIntegrationExistsException : Exception
    {
        public ModuleDeleteIntegrationExistsException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleDeleteMessagingGroupExistsException : Exception
    {
        public ModuleDeleteMessagingGroupExistsException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleDeleteNurseCallMapsExistException : Exception
    {
        public ModuleDeleteNurseCallMapsExistException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleDeleteRtlsBadgeExistsException : Exception
    {
    }

    [Serializable]
    public class ModuleDeleteUserExistsException : Exception
    {
        public ModuleDeleteUserExistsException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleExistsException : Exception
    {
    }

    [Serializable]
    public class ModuleFaultedException : Exception
    {
        public ModuleFaultedException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class ModuleUpdateUriWrongModuleKeyException : Exception
    {
    }

    [Serializable]
    public class ModuleUpdateUriWrongModuleKindException : Exception
    {
    }

    [Serializable]
    public class NumericalUserIdArgumentException : Exception
    {
    }

    [Serializable]
    public class NumericalUserIdNotUniqueException : Exception
    {
    }

    [Serializable]
    public class OrganizationHasUndefinedLocationsException : Exception
    {
    }

    [Serializable]
    public class OrganizationInUseException : Exception
    {
        public OrganizationInUseException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class OrganizationKindMismatchException : Exception
    {
        public OrganizationKindMismatchException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// OrganizationScopeException and UserModuleAuthorizationScopeException are separate
    /// message-only types with no common base besides Exception, so catching one never catches the
    /// other.
    /// </summary>
    [Serializable]
    public class OrganizationScopeException : Exception
    {
        public OrganizationScopeException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class OtherUserApiModuleExistOnSiteException : Exception
    {
    }

    [Serializable]
    public class PasswordPolicyArgumentException : Exception
    {
        public PasswordPolicyArgumentException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class PinArgumentException : Exception
    {
    }

    [Serializable]
    public class PluginUnavailableException : Exception
    {
    }

    [Serializable]
    public class PrefixCallIdCollisionException : Exception
    {
    }

    [Serializable]
    public class UserAssignmentVersionException : Exception
    {
        public UserAssignmentVersionException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class UserAssignmentsExistForEventException : Exception
    {
        public UserAssignmentsExistForEventException(string message) : base(message)
        {
        }

        /// <summary>
        /// Adds a count to the message-only form: new UserAssignmentsExistForEventException(text,
        /// 3) gives NumberOfUserAssignments 3, while the one-argument form gives 0.
        /// </summary>
        public UserAssignmentsExistForEventException(string message, int numberOfUserAssignments) : base(message)
        {
            NumberOfUserAssignments = numberOfUserAssignments;
        }

        /// <summary>
        /// The count is read-only after construction and is not derived from the message text.
        /// </summary>
        public int NumberOfUserAssignments { get; }
    }

    [Serializable]
    public class UserDoesNotExistOnModuleException : Exception
    {
    }

    [Serializable]
    public class UserDoesNotExistsOnModuleMessagingGroupException : Exception
    {
    }

    [Serializable]
    public class UserExistsOnModuleException : Exception
    {
    }

    [Serializable]
    public class UserHasNoCompatibleMessagingDeviceException : Exception
    {
    }

    [Serializable]
    public class UserInUseException : Exception
    {
    }

    [Serializable]
    public class UserModuleAuthorizationScopeException : Exception
    {
        public UserModuleAuthorizationScopeException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class UserNameNotUniqueException : Exception
    {
    }

    /// <summary>
    /// This type differs from UserExistsOnModuleException only by type; both derive directly from
    /// Exception, so a catch clause for one does not catch the other.
    /// </summary>
    [Serializable]
    public class UsersExistsOnModuleException : Exception
    {
    }
}
