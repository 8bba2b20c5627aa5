/*
 * Exception types that carry structured details besides a message. Several hold a reason enum of
 * this assembly together with a ...Value property that casts it to the matching fault-contract
 * enum. Others add lists of ids or data contracts, call ids with number plans, or counts. Types
 * with constructor parameters keep them in get-only properties. The rest expose settable
 * properties that a thrower fills after construction, leaving Message at the runtime default. A
 * few build their own message with the invariant culture, so that text does not change with the
 * thread's culture.
 */
namespace Ascom.Unite.Services.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Ascom.Unite.Services.DataContracts;
    using Faults = Ascom.Unite.Services.DataContracts.ServiceFaults;

    /// <summary>
    /// The Reason properties hold this assembly's enums; the ...Value properties give the fault
    /// contract's enum of the same number, which is what ExceptionMapper and the shielding map.
    /// </summary>
    [Serializable]
    public class LicenseValidationException : Exception
    {
        public LicenseValidationException(string message) : base(message)
        {
        }

        /// <summary>
        /// These properties are settable, unlike most detail properties here, so a thrower fills
        /// SoftwareType, Key, SiteId and Count after calling the message constructor; any left
        /// unset stay null or 0.
        /// </summary>
        public string SoftwareType { get; set; }

        public string Key { get; set; }

        public int SiteId { get; set; }

        public int Count { get; set; }

        public LicenseValidationReason Reason { get; set; }

        /// <summary>
        /// The cast keeps the underlying number, not the name: a Reason of value 2 becomes the
        /// fault enum member of value 2. The two enums must therefore keep their numbering in step,
        /// and a value with no counterpart passes through as an undefined member.
        /// </summary>
        public Faults.LicenseValidationStatus ReasonValue => (Faults.LicenseValidationStatus)Reason;
    }

    [Serializable]
    public class LocationInUseException : Exception
    {
        /// <summary>
        /// The three id sequences are stored as passed, without ToList, so a lazy query runs each
        /// time a property is read; the message comes from the caller and is not built from these
        /// values.
        /// </summary>
        public LocationInUseException(LocationInUseReason reason, LocationInUseOperation operation, IEnumerable<int> locationConditionIds, IEnumerable<int> locationIds, IEnumerable<int> integrationIds, string message)
            : base(message)
        {
            Reason = reason;
            Operation = operation;
            LocationConditionIds = locationConditionIds;
            LocationIds = locationIds;
            IntegrationIds = integrationIds;
        }

        public LocationInUseReason Reason { get; }

        public LocationInUseOperation Operation { get; }

        public Faults.LocationInUseReason ReasonValue => (Faults.LocationInUseReason)Reason;

        public Faults.LocationOperation OperationValue => (Faults.LocationOperation)Operation;

        public IEnumerable<int> LocationConditionIds { get; }

        public IEnumerable<int> LocationIds { get; }

        public IEnumerable<int> IntegrationIds { get; }
    }

    [Serializable]
    public class DeleteProhibitedException : Exception
    {
        /// <summary>
        /// In this minimal form ObjectType and ApplicationDescription stay null and
        /// ApplicationIdentifier is Guid.Empty.
        /// </summary>
        public DeleteProhibitedException(DeleteProhibitedReason reason, string message) : base(message)
        {
            Reason = reason;
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so Reason and Message are set before the
        /// application details are added.
        /// </summary>
        public DeleteProhibitedException(DeleteProhibitedReason reason, string objectType, Guid applicationIdentifier, string applicationDescription, string message)
            : this(reason, message)
        {
            ObjectType = objectType;
            ApplicationIdentifier = applicationIdentifier;
            ApplicationDescription = applicationDescription;
        }

        public DeleteProhibitedReason Reason { get; }

        public Faults.DeleteProhibitedReason ReasonValue => (Faults.DeleteProhibitedReason)Reason;

        public string ObjectType { get; }

        public Guid ApplicationIdentifier { get; }

        public string ApplicationDescription { get; }
    }

    [Serializable]
    public class DeviceAddressInUseException : Exception
    {
        /// <summary>
        /// No constructor is declared, so Message is the default text. The thrower sets the reason
        /// and the messaging groups, work shifts, procedures, assignment areas and user, and any it
        /// leaves out stay null.
        /// </summary>
        public DeviceAddressInUseReason Reason { get; set; }

        public Faults.DeviceAddressInUseReason ReasonValue => (Faults.DeviceAddressInUseReason)Reason;

        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }

        public IEnumerable<WorkShiftDataContract> WorkShifts { get; set; }

        public IEnumerable<CatchNetProcedureDataContract> CatchNetProcedures { get; set; }

        public IEnumerable<AssignmentAreaDataContract> AssignmentAreasWhereActive { get; set; }

        public UserDataContract User { get; set; }
    }

    [Serializable]
    public class TeamInUseException : Exception
    {
        public TeamInUseReason Reason { get; set; }

        public Faults.TeamInUseReason ReasonValue => (Faults.TeamInUseReason)Reason;

        public IEnumerable<WorkShiftDataContract> WorkShifts { get; set; }

        /// <summary>
        /// This flag is set independently of Reason; nothing here derives one from the other.
        /// </summary>
        public bool TeamIsUsedInActivatedShift { get; set; }
    }

    [Serializable]
    public class ModuleOperationException : Exception
    {
        public int OperationStatus { get; set; }

        public string ContractName { get; set; }

        public IEnumerable<ResultDetailDataContract> DetailedResult { get; set; }
    }

    [Serializable]
    public class ModuleCommunicationException : Exception
    {
        public Uri Uri { get; set; }

        public ModuleStateDataContract StatusCode { get; set; }

        public int ErrorCode { get; set; }
    }

    [Serializable]
    public class EventManagerCommunicationException : Exception
    {
        public string Address { get; set; }

        public int MessageCode { get; set; }
    }

    [Serializable]
    public class DeviceAddressNotUniqueException : Exception
    {
        /// <summary>
        /// ConflictingInputNumbers is a single string, and the two counts are set separately;
        /// nothing here checks that they agree with it or with each other.
        /// </summary>
        public string ConflictingInputNumbers { get; set; }

        public int ConflictingInputNumbersCount { get; set; }

        public int NotListedConflictingInputNumbersCount { get; set; }
    }

    [Serializable]
    public class PropertyNotUniqueException : Exception
    {
        public string PropertyName { get; set; }

        public string ConflictingValues { get; set; }
    }

    [Serializable]
    public class DeviceAddressIsMainDeviceAddressForMulticastMemberException : Exception
    {
        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }
    }

    /// <summary>
    /// Thrown when the timestamp sent with an update differs from the stored one.
    /// </summary>
    [Serializable]
    public class UpdateConflictException : Exception
    {
        /// <summary>
        /// Takes a ready message; the four-argument constructor composes one and chains here.
        /// </summary>
        public UpdateConflictException(string message) : base(message)
        {
        }

        /// <summary>
        /// Formats the message before the base call. For a type named Alarm, id 7, timestamp bytes
        /// {0x00, 0x01} and a null stored timestamp, it reads "Alarm with id 7 was changed by
        /// someone else (timestamp 00-01, stored none)." A null type throws NullReferenceException
        /// while formatting, and a null id prints as empty.
        /// </summary>
        public UpdateConflictException(Type type, object id, byte[] timestamp, byte[] storedTimestamp)
            : this(string.Format(CultureInfo.InvariantCulture, "{0} with id {1} was changed by someone else (timestamp {2}, stored {3}).", type.Name, id, Hex(timestamp), Hex(storedTimestamp)))
        {
        }

        /// <summary>
        /// BitConverter.ToString writes each byte as two uppercase hex digits joined by hyphens; an
        /// empty array gives an empty string, while null is shown as none.
        /// </summary>
        private static string Hex(byte[] timestamp) => timestamp == null ? "none" : BitConverter.ToString(timestamp);
    }

    [Serializable]
    public class CallIdOccupiedByDeviceAddressException : Exception
    {
        /// <summary>
        /// CallId and NumberPlanId appear both in the message and as properties, so a handler need
        /// not parse the text; the two sibling types below differ only in the wording of their
        /// message.
        /// </summary>
        public CallIdOccupiedByDeviceAddressException(string callId, int numberPlanId)
            : base(string.Format(CultureInfo.InvariantCulture, "The CallId {0} is used by a device address in number plan {1}.", callId, numberPlanId))
        {
            CallId = callId;
            NumberPlanId = numberPlanId;
        }

        public string CallId { get; }

        public int NumberPlanId { get; }
    }

    [Serializable]
    public class CallIdOccupiedByMessagingGroupException : Exception
    {
        public CallIdOccupiedByMessagingGroupException(string callId, int numberPlanId)
            : base(string.Format(CultureInfo.InvariantCulture, "The CallId {0} is used by a messaging group in number plan {1}.", callId, numberPlanId))
        {
            CallId = callId;
            NumberPlanId = numberPlanId;
        }

        public string CallId { get; }

        public int NumberPlanId { get; }
    }

    [Serializable]
    public class CallIdOccupiedByUserException : Exception
    {
        public CallIdOccupiedByUserException(string callId, int numberPlanId)
            : base(string.Format(CultureInfo.InvariantCulture, "The CallId {0} is used by a user in number plan {1}.", callId, numberPlanId))
        {
            CallId = callId;
            NumberPlanId = numberPlanId;
        }

        public string CallId { get; }

        public int NumberPlanId { get; }
    }

    [Serializable]
    public class UserExistsOnMessagingGroupException : Exception
    {
        /// <summary>
        /// Like the CallId types, this one builds its own invariant-culture message from the same
        /// values it exposes.
        /// </summary>
        public UserExistsOnMessagingGroupException(int userId, string callId, int messagingGroupId)
            : base(string.Format(CultureInfo.InvariantCulture, "The user {0} (CallId {1}) is already a member of messaging group {2}.", userId, callId, messagingGroupId))
        {
            UserId = userId;
            CallId = callId;
            MessagingGroupId = messagingGroupId;
        }

        public int UserId { get; }

        public string CallId { get; }

        public int MessagingGroupId { get; }
    }

    [Serializable]
    public class CategoryInUseException : Exception
    {
        /// <summary>
        /// The message is passed in and is not built from the category id, name and module id
        /// stored next to it.
        /// </summary>
        public CategoryInUseException(string message, int categoryId, string categoryName, int moduleId) : base(message)
        {
            CategoryId = categoryId;
            CategoryName = categoryName;
            ModuleId = moduleId;
        }

        public int CategoryId { get; }

        public string CategoryName { get; }

        public int ModuleId { get; }
    }

    [Serializable]
    public class InvalidPagingCategoriesForMulticastMessagingGroupException : Exception
    {
        /// <summary>
        /// A null sequence makes ToList throw ArgumentNullException here, so this exception is
        /// never created; empty sequences give empty lists.
        /// </summary>
        public InvalidPagingCategoriesForMulticastMessagingGroupException(string message, IEnumerable<int> userPagingCategories, IEnumerable<int> groupPagingCategories)
            : base(message)
        {
            // Copied, as the caller's sequences are queries of a context that is disposed after the throw.
            UserPagingCategories = userPagingCategories.ToList();
            GroupPagingCategories = groupPagingCategories.ToList();
        }

        public IEnumerable<int> UserPagingCategories { get; }

        public IEnumerable<int> GroupPagingCategories { get; }
    }

    [Serializable]
    public class ModifyExternalAssignmentException : Exception
    {
        public ModifyExternalAssignmentException(string message) : base(message)
        {
        }

        /// <summary>
        /// The one-argument form leaves Details null, so a handler must allow for it being absent.
        /// </summary>
        public ModifyExternalAssignmentException(string message, string details) : base(message)
        {
            Details = details;
        }

        public string Details { get; }
    }

    [Serializable]
    public class MessagingGroupMaxNoOfGroupsException : Exception
    {
        public MessagingGroupMaxNoOfGroupsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Name is settable and is not passed to the constructor; it stays null unless the thrower
        /// assigns it.
        /// </summary>
        public string Name { get; set; }
    }

    [Serializable]
    public class MessagingGroupMaxNoOfMembersException : Exception
    {
        public MessagingGroupMaxNoOfMembersException(string message) : base(message)
        {
        }

        public int MessagingGroupId { get; set; }

        public string Name { get; set; }
    }

    [Serializable]
    public class MessagingGroupRecursionTooComplexException : Exception
    {
        public MessagingGroupRecursionTooComplexException(string message) : base(message)
        {
        }

        public int MessagingGroupId { get; set; }

        public string Name { get; set; }
    }

    [Serializable]
    public class ItemNotFoundException : Exception
    {
        public ItemNotFoundException(string message) : base(message)
        {
        }

        public string Name { get; set; }
    }

    [Serializable]
    public class DataLinkMissingException : Exception
    {
        /// <summary>
        /// Offers the usual parameterless, message, and message-plus-inner constructors; the third
        /// keeps the causing exception in InnerException.
        /// </summary>
        public DataLinkMissingException()
        {
        }

        public DataLinkMissingException(string message) : base(message)
        {
        }

        public DataLinkMissingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
