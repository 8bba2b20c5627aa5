/*
 * Builds and reads the notifications published when a user changes: each public static factory
 * pairs one topic constant with one of four protected constructors, and every constructor ends by
 * calling JsonifyMe. Parse goes the other way, deserializing the JSON content when there is any
 * and otherwise decoding a legacy payload of user id, timestamp and organization id. Only the
 * second constructor hands the base such an encoded payload, so which constructor a factory
 * reaches decides what that payload holds. The three small classes at the end are nested data some
 * of these messages carry.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public class UserNotification : TimeStampEntityNotification
    {
        /// <summary>
        /// Each topic is a readable event name followed by an identifier, and several share the
        /// same trailing identifier (UpdatedTopic and AvailabilityInfoUpdatedTopic, for example),
        /// so only the leading name tells them apart.
        /// </summary>
        public const string AddedTopic = "UserAdded 329D861A-202F-4055-A680-7B591A3C6D7B";
        public const string UpdatedTopic = "UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2";
        public const string DeletedTopic = "UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE";
        public const string AddedToOrganizationTopic = "UserAddedToOrganization 85747EF8-91D6-461B-BBCC-53AB90EEF0D2";
        public const string RemovedFromOrganizationTopic = "UserRemovedFromOrganization 19A02DE3-C25D-4F8D-BDD0-FFC94D3AA7AD";
        public const string AvailabilityInfoUpdatedTopic = "UserAvailabilityInfoUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2";
        /// <summary>
        /// Prefix that the second constructor adds to the encoded payload and that Parse trims off
        /// again, so both sides must use this same value.
        /// </summary>
        public const string SerializationIdentifier = "{31826F11-50B5-4F6E-84A8-01E9C35E1E31}";
        public const string RTLSInfoUpdatedTopic = "RTLSInfoUpdated E4872ACF-2314-49FF-9EB9-140451733583";
        public const string UsersGotCollaborateClaimTopic = "UsersGotCollaborateClaim F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69";
        public const string UsersLostAllCollaborateClaimsTopic = "UsersLostAllCollaborateClaims F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69";
        public const string DefaultVoiceNumberUpdatedTopic = "DefaultVoiceNumberUpdated E4872ACF-2314-49FF-9EB9-140451733583";
        public const string DynamicMessagingGroupsChangedTopic = "DynamicMessagingGroupsChanged E4872ACF-2314-49FF-9EB9-140451733583";
        public const string LoggedOnToCollaborateForMobileAppsTopic = "UserLoggedOnToCollaborateForMobileApps E4872ACF-2314-49FF-9EB9-140451733583";
        public const string LoggedOutFromCollaborateForMobileAppsTopic = "UserLoggedOutFromCollaborateForMobileApps E4872ACF-2314-49FF-9EB9-140451733583";

        /// <summary>
        /// Json.NET calls this when deserializing and matches parameters to property names
        /// case-insensitively (organizationId to OrganizationId). It assigns only UserId and
        /// OrganizationId. Added, Updated and RTLSInfoUpdated pass the topic as a string third
        /// argument and so land here: their capability collections stay null rather than empty, and
        /// no encoded payload goes to the base.
        /// </summary>
        [JsonConstructor]
        protected UserNotification(int userId, byte[] timestamp, string topic = null, int? organizationId = null)
            : base(timestamp, topic)
        {
            this.UserId = userId;
            this.OrganizationId = organizationId;

            // Runs after the assignments, so anything it reads from this instance already holds
            // the constructor's values.
            this.JsonifyMe();
        }

        /// <summary>
        /// Main constructor for single-user messages. Besides timestamp and topic, it gives the
        /// base Encode(userId, timestamp, orgId) prefixed with SerializationIdentifier, with a null
        /// orgId written as -1. Parse reads the same triple back. For example,
        /// AddedToOrganization(7, ts, 3) encodes 7, ts, 3, while Deleted(7, 12) encodes 7, an empty
        /// array and -1. Parse passes an int? as the third argument, which cannot bind to a string
        /// topic, so it reaches this constructor.
        /// </summary>
        protected UserNotification(int userId, byte[] timestamp, int? orgId = null, string topic = null, int? uusId = null, int? availabilityInfo = null, DateTimeOffset? availabilityInfoTime = null, AvailabilityInfoDetails availabilityInfoDetails = null, bool? automaticExpiration = null, IEnumerable<string> availabilityCapabilities = null, string defaultVoiceNumber = null, IEnumerable<string> addedAvailabilityCapabilities = null, IEnumerable<string> removedAvailabilityCapabilities = null, string externalDeviceIdentifier = null, bool isAutoLogout = false, int? previousDelegateId = null)
            : base(timestamp, topic, AddSerializationIdentifier(SerializationIdentifier, Encode(userId, timestamp, orgId ?? -1)))
        {
            this.UserId = userId;
            this.OrganizationId = orgId;
            this.UusId = uusId;
            this.AvailabilityInfo = availabilityInfo;
            this.AvailabilityInfoTime = availabilityInfoTime;
            this.AvailabilityInfoDetails = availabilityInfoDetails;
            this.AutomaticExpiration = automaticExpiration;
            // Null sequences become empty lists and others are copied with ToList, so later
            // changes to the caller's sequence do not reach the message.
            this.AvailabilityCapabilities = availabilityCapabilities?.ToList() ?? new List<string>();
            this.DefaultVoiceNumber = defaultVoiceNumber;
            this.AddedAvailabilityCapabilities = addedAvailabilityCapabilities?.ToList() ?? new List<string>();
            this.RemovedAvailabilityCapabilities = removedAvailabilityCapabilities?.ToList() ?? new List<string>();
            this.ExternalDeviceIdentifier = externalDeviceIdentifier;
            this.IsAutoLogout = isAutoLogout;
            this.PreviousDelegateId = previousDelegateId;

            this.JsonifyMe();
        }

        /// <summary>
        /// Multi-user form with no single user id and a null timestamp; each pair holds a user id
        /// and its byte array. No encoded payload is passed to the base.
        /// </summary>
        protected UserNotification(IEnumerable<KeyValuePair<int, byte[]>> updatedUsersInfo, string topic = null)
            : base(null, topic)
        {
            // A List argument is kept as the same instance, so the caller and the message share
            // it. Any other sequence is copied with ToList, which throws ArgumentNullException on
            // null.
            this.UpdatedUsersInfo = updatedUsersInfo as List<KeyValuePair<int, byte[]>> ?? updatedUsersInfo.ToList();

            this.JsonifyMe();
        }

        protected UserNotification(string topic, IEnumerable<DynamicMessagingGroupsChanged> dynamicMessagingGroupsChangedCollection)
            : base(null, topic)
        {
            // ToList copies the sequence and throws ArgumentNullException when it is null.
            this.DynamicMessagingGroupsChangedCollection = dynamicMessagingGroupsChangedCollection.ToList();

            this.JsonifyMe();
        }

        /// <summary>
        /// Prefers the JSON content. Only when that is null or empty does it strip
        /// SerializationIdentifier from Content and read an int, a byte array and an int, in that
        /// order.
        /// </summary>
        public static UserNotification Parse(NotificationData data)
        {
            if (!string.IsNullOrEmpty(data.JsonContent))
            {
                return UnJsonify<UserNotification>(data);
            }

            var parsedData = Parse<int, byte[], int>(TrimSerializationIdentifier(SerializationIdentifier, data.Content), nameof(UserNotification));

            var userId = parsedData.Item1;
            var timestamp = parsedData.Item2;
            // Reverses the -1 written for a missing organization, and turns any negative value
            // into null: (7, ts, -1) yields null and (7, ts, 3) yields 3. The rebuilt message has
            // a null topic and default values everywhere else.
            int? orgId = parsedData.Item3 < 0 ? (int?)null : parsedData.Item3;

            return new UserNotification(userId, timestamp, orgId);
        }

        /// <summary>
        /// UserId, OrganizationId and UusId can be set only from inside the class; the properties
        /// below them also have public setters.
        /// </summary>
        public int UserId { get; private set; }

        public int? OrganizationId { get; private set; }

        public int? UusId { get; private set; }

        public int? AvailabilityInfo { get; set; }

        public DateTimeOffset? AvailabilityInfoTime { get; set; }
        public AvailabilityInfoDetails AvailabilityInfoDetails { get; set; }

        /// <summary>
        /// Available as of Collaborate for Mobile Apps 2.5. Earlier versions will just ignore the value.
        /// </summary>
        public int? PreviousDelegateId { get; set; }

        public bool? AutomaticExpiration { get; set; }

        public string DefaultVoiceNumber { get; set; }

        /// <summary>
        /// Available from Collaborate for Mobile Apps 3.4. Earlier versions will just ignore the content.
        /// </summary>
        public IEnumerable<string> AvailabilityCapabilities { get; set; }

        /// <summary>
        /// Available from Collaborate for Mobile Apps 3.4. Earlier versions will just ignore the content.
        /// </summary>
        public IEnumerable<string> AddedAvailabilityCapabilities { get; set; }

        /// <summary>
        /// Available from Collaborate for Mobile Apps 3.4. Earlier versions will just ignore the content.
        /// </summary>
        public IEnumerable<string> RemovedAvailabilityCapabilities { get; set; }

        /// <summary>
        /// Available as of Collaborate for Mobile Apps 3.11. Earlier versions will just ignore the value.
        /// </summary>
        public string ExternalDeviceIdentifier { get; set; }

        /// <summary>
        /// Available as of Collaborate for Mobile Apps 3.11. Earlier versions will just ignore the value.
        /// </summary>
        public bool IsAutoLogout { get; set; }

        /// <summary>
        /// Assigned only by the claim-change constructor.
        /// </summary>
        public IEnumerable<KeyValuePair<int, byte[]>> UpdatedUsersInfo { get; set; }

        public IEnumerable<DynamicMessagingGroupsChanged> DynamicMessagingGroupsChangedCollection { get; set; }

        /// <summary>
        /// The string third argument binds to the JSON constructor, so UusId and the availability
        /// fields stay unset.
        /// </summary>
        public static UserNotification Added(int userId, byte[] timestamp)
        {
            return new UserNotification(userId, timestamp, AddedTopic);
        }

        public static UserNotification Updated(int userId, byte[] timestamp)
        {
            return new UserNotification(userId, timestamp, UpdatedTopic);
        }

        /// <summary>
        /// The named uusId exists only on the main constructor, which is why this one is reached.
        /// The timestamp is an empty array and the organization is encoded as -1.
        /// </summary>
        public static UserNotification Deleted(int userId, int uusId)
        {
            return new UserNotification(userId, new byte[] { }, topic: DeletedTopic, uusId: uusId);
        }

        /// <summary>
        /// The named orgId binds to the main constructor, so the organization id is both a property
        /// and part of the encoded payload. RemovedFromOrganization does the same, with its named
        /// arguments in a different order.
        /// </summary>
        public static UserNotification AddedToOrganization(int userId, byte[] timestamp, int orgId)
        {
            return new UserNotification(userId, timestamp, topic: AddedToOrganizationTopic, orgId: orgId);
        }

        public static UserNotification RemovedFromOrganization(int userId, byte[] timestamp, int orgId)
        {
            return new UserNotification(userId, timestamp, orgId: orgId, topic: RemovedFromOrganizationTopic);
        }

        /// <summary>
        /// Uses an empty timestamp. IsAutoLogout stays false and DefaultVoiceNumber stays null.
        /// Omitted capability sequences become empty lists, not null.
        /// </summary>
        public static UserNotification AvailabilityInfoUpdated(int userId, int availabilityInfo, DateTimeOffset availabilityInfoTime, AvailabilityInfoDetails availabilityInfoDetails = null, bool? automaticExpiration = null, IEnumerable<string> availabilityCapabilities = null, IEnumerable<string> addedAvailabilityCapabilities = null, IEnumerable<string> removedAvailabilityCapabilities = null, string externalDeviceIdentifier = null, int? previousDelegateId = null)
        {
            return new UserNotification(userId, new byte[] { }, topic: AvailabilityInfoUpdatedTopic, availabilityInfo: availabilityInfo, availabilityInfoTime: availabilityInfoTime, availabilityInfoDetails: availabilityInfoDetails, automaticExpiration: automaticExpiration, availabilityCapabilities: availabilityCapabilities, addedAvailabilityCapabilities: addedAvailabilityCapabilities, removedAvailabilityCapabilities: removedAvailabilityCapabilities, externalDeviceIdentifier: externalDeviceIdentifier, previousDelegateId: previousDelegateId);
        }

        public static UserNotification RTLSInfoUpdated(int userId, byte[] timestamp)
        {
            return new UserNotification(userId, timestamp, RTLSInfoUpdatedTopic);
        }

        /// <summary>
        /// This factory and UsersLostAllCollaborateClaims differ only in topic and share the
        /// multi-user constructor, including its list-sharing behaviour.
        /// </summary>
        public static UserNotification UsersGotCollaborateClaim(IEnumerable<KeyValuePair<int, byte[]>> updatedUsersInfo)
        {
            return new UserNotification(updatedUsersInfo, UsersGotCollaborateClaimTopic);
        }

        public static UserNotification UsersLostAllCollaborateClaims(IEnumerable<KeyValuePair<int, byte[]>> updatedUsersInfo)
        {
            return new UserNotification(updatedUsersInfo, UsersLostAllCollaborateClaimsTopic);
        }

        /// <summary>
        /// Carries only the user id and the number, with an empty timestamp and no organization
        /// (encoded as -1).
        /// </summary>
        public static UserNotification DefaultVoiceNumberUpdated(int userId, string defaultVoiceNumber)
        {
            return new UserNotification(userId, new byte[] { }, topic: DefaultVoiceNumberUpdatedTopic, defaultVoiceNumber: defaultVoiceNumber);
        }

        public static UserNotification DynamicMessagingGroupsChanged(IEnumerable<DynamicMessagingGroupsChanged> dynamicMessagingGroupsChangedCollection)
        {
            return new UserNotification(DynamicMessagingGroupsChangedTopic, dynamicMessagingGroupsChangedCollection);
        }

        /// <summary>
        /// CfMA logged on notification. Added in CfMA 3.11.
        /// </summary>
        /// <param name="userId">Id of user logging in</param>
        /// <param name="externalDeviceIdentifier">Mobile device identifier</param>
        public static UserNotification LoggedOnToCollaborateForMobileApps(int userId, string externalDeviceIdentifier)
        {
            return new UserNotification(userId, new byte[] { }, topic: LoggedOnToCollaborateForMobileAppsTopic, externalDeviceIdentifier: externalDeviceIdentifier);
        }

        /// <summary>
        /// CfMA logged out notification. Added in CfMA 3.11.
        /// </summary>
        /// <param name="userId">Id of user logging out</param>
        /// <param name="externalDeviceIdentifier">Mobile device identifier</param>
        /// <param name="isAutoLogout">An indicator if user has been automatically logged out by the UU server</param>
        public static UserNotification LoggedOutFromCollaborateForMobileApps(int userId, string externalDeviceIdentifier, bool isAutoLogout)
        {
            // isAutoLogout is passed through unchanged; LoggedOnToCollaborateForMobileApps leaves
            // it at false.
            return new UserNotification(userId, new byte[] { }, topic: LoggedOutFromCollaborateForMobileAppsTopic, externalDeviceIdentifier: externalDeviceIdentifier, isAutoLogout: isAutoLogout);
        }
    }

    /// <summary>
    /// Plain settable data with no constructor or checks, so any member may hold its default.
    /// </summary>
    public class AvailabilityInfoDetails
    {
        public int? ProfileId { get; set; }

        public DateTimeOffset ExpireTime { get; set; }

        public string ReasonText { get; set; }

        /// <summary>
        /// Resolves to the Delegate class declared below in this namespace rather than
        /// System.Delegate, because types in the enclosing namespace are found before those brought
        /// in by using directives.
        /// </summary>
        public Delegate Delegate { get; set; }

        public int AlertPriorityThreshold { get; set; }

        public bool AllowVoiceCall { get; set; }

        public bool AllowChat { get; set; }

        public int AllowChatEnum { get; set; }
    }

    public class Delegate
    {
        public int UserId { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }
    }

    /// <summary>
    /// One entry per user, holding the ids listed as added and removed. Both collections are stored
    /// as given.
    /// </summary>
    public class DynamicMessagingGroupsChanged
    {
        public int UserId { get; set; }

        public IEnumerable<int> AddedToDynamicMessagingGroups { get; set; }

        public IEnumerable<int> RemovedFromDynamicMessagingGroups { get; set; }
    }
}
