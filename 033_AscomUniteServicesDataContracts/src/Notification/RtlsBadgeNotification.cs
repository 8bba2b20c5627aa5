using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Rtls Badge changed data.
    /// </summary>
    public class RtlsBadgeNotification : TimeStampEntityNotification
    {
        /// <summary>
        /// Topic notified when an RTLS badge have been added.
        /// </summary>
        public const string AddedTopic = "RtlsBadgeAdded 2AE2B009-9340-4609-B4A7-3157191F151B";

        /// <summary>
        /// Topic notified when an RTLS badge have been deleted.
        /// </summary>
        public const string DeletedTopic = "RtlsBadgeDeleted 5F7B6879-FF8E-4C51-B22E-723A4FEE7758";

        /// <summary>
        /// Topic notified when an RTLS badge have been updated.
        /// </summary>
        public const string UpdatedTopic = "RtlsBadgeUpdated 6866EFB1-F9A3-4679-AEF1-1124BB122DC7";

        /// <summary>
        /// Topic notified when an RTLS badge have been assigned to user.
        /// </summary>
        public const string AddedToUserTopic = "RtlsBadgeAddedToUser 95390DA9-F2EA-4479-90F6-2F35E1B801C5";

        /// <summary>
        /// Topic notified when an RTLS badge have been unassigned and removed from user.
        /// </summary>
        public const string RemovedFromUserTopic = "RtlsBadgeRemovedFromUser EA937806-1FD7-4AB4-8545-6284BA2A3BA2";

        /// <summary>
        /// Topic notified when an RTLS badge have been added to organization.
        /// </summary>
        public const string AddedToOrganizationTopic = "RtlsBadgeAddedToOrganization 1A3C216C-5099-4B33-BA22-B5882F69C1A5";

        /// <summary>
        /// Topic notified when an RTLS badge have been removed from an organization.
        /// </summary>
        public const string RemovedFromOrganizationTopic = "RtlsBadgeRemovedFromOrganization D6FF1465-D773-4BED-A0FD-0EBD79F85E3D";

        /// <summary>
        /// The timestamp goes to the TimeStampEntityNotification base together with the topic.
        /// </summary>
        [JsonConstructor]
        protected RtlsBadgeNotification(int badgeId, byte[] timestamp, int? userId = null, int? organizationId = null, string topic = null)
        : base(timestamp, topic)
        {
            // UserId and OrganizationId are optional; the user and organization factories fill
            // only the one their topic concerns.
            BadgeId = badgeId;
            UserId = userId;
            OrganizationId = organizationId;
            JsonifyMe();
        }

        /// <summary>
        /// Returns a parsed notification data of type <seealso cref="RtlsBadgeNotification"/>.
        /// </summary>
        /// <param name="data"><seealso cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <seealso cref="RtlsBadgeNotification"/>.</returns>
        public static RtlsBadgeNotification Parse(NotificationData data)
        {
            return UnJsonify<RtlsBadgeNotification>(data);
        }

        /// <summary>
        /// Rtls Badge Id.
        /// </summary>
        public int BadgeId { get; private set; }

        /// <summary>
        /// User Id.
        /// </summary>
        public int? UserId { get; private set; }

        /// <summary>
        /// Organization Id.
        /// </summary>
        public int? OrganizationId { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="userId">User Id.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification Added(int badgeId, byte[] timestamp, int? userId, int? orgId)
        {
            return new RtlsBadgeNotification(badgeId, timestamp, userId, orgId, AddedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="userId">User Id.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification Updated(int badgeId, byte[] timestamp, int? userId, int? orgId)
        {
            return new RtlsBadgeNotification(badgeId, timestamp, userId, orgId, UpdatedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification Deleted(int badgeId, int? orgId)
        {
            // Deletion carries no timestamp or user; an empty byte array is passed as the
            // timestamp instead of null.
            return new RtlsBadgeNotification(badgeId, new byte[] { }, null, orgId, DeletedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being AddedToUser.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="userId">User Id.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification AddedToUser(int badgeId, byte[] timestamp, int userId, int? orgId)
        {
            // userId is a plain int here, so the user-assignment topics always carry a user.
            return new RtlsBadgeNotification(badgeId, timestamp, userId, orgId, AddedToUserTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being RemovedFromUser.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="userId">User Id.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification RemovedFromUser(int badgeId, byte[] timestamp, int userId, int? orgId)
        {
            return new RtlsBadgeNotification(badgeId, timestamp, userId, orgId, RemovedFromUserTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being AddedToOrganization.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="organizationId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification AddedToOrganization(int badgeId, byte[] timestamp, int organizationId)
        {
            // Organization-membership topics never carry a user, so UserId is always null for
            // them.
            return new RtlsBadgeNotification(badgeId, timestamp, null, organizationId, AddedToOrganizationTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RtlsBadgeChangedEventData.ChangeType being RemovedFromOrganization.
        /// </summary>
        /// <param name="badgeId">Rtls Badge Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <param name="organizationId">Organization Id.</param>
        /// <returns><seealso cref="RtlsBadgeNotification"/> notification instance.</returns>
        public static RtlsBadgeNotification RemovedFromOrganization(int badgeId, byte[] timestamp, int organizationId)
        {
            return new RtlsBadgeNotification(badgeId, timestamp, null, organizationId, RemovedFromOrganizationTopic);
        }
    }
}
