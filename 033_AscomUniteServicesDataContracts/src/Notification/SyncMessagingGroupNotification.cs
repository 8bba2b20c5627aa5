/*
 * Builds notifications announcing that a multicast, sequential or broadcast messaging group, or a
 * member of a multicast or sequential group, was deleted in a given module. Each static factory
 * picks one topic constant and fills only the id slots that fit it, leaving the rest null, so a
 * reader must check the topic to know which ids hold values. The protected constructor is the
 * single path used by the factories and by JSON rebuilding through Parse.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class SyncMessagingGroupNotification : EntityNotificationBase
    {
        /// <summary>
        /// Each topic pairs a readable name with a fixed identifier; changing either part changes
        /// the topic value the notification is created with.
        /// </summary>
        public const string MulticastDeletedTopic = "SyncMulticastMessagingGroupDeleted 22AB978A-97B9-499B-9F64-716183AC5AAE";
        public const string MulticastMemberDeletedTopic = "SyncMulticastMessagingGroupMemberDeleted 91493503-5CA3-48BB-BD7D-0EF660637327";
        public const string SequentialDeletedTopic = "SyncSequentialMessagingGroupDeleted 14481F16-15AB-44EE-9488-02BFEA7367E8";
        public const string SequentialMemberDeletedTopic = "SyncSequentialMessagingGroupMemberDeleted B7AC8F6F-F117-455D-A889-766555AD0150";
        public const string BroadcastDeletedTopic = "SyncBroadcastMessagingGroupDeleted 752E357F-F621-44A6-BE3A-2FD45355ADE3";

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing and matches its parameter
        /// names to JSON property names, so renaming a parameter stops that value from being
        /// restored. Nullable ids let one shape carry every deletion kind.
        /// </summary>
        [JsonConstructor]
        protected SyncMessagingGroupNotification(int moduleId, int? multicastMessagingGroupMemberId, int? multicastMessagingGroupId, int? sequentialMessagingGroupMemberId, int? sequentialMessagingGroupId, string topic = null)
            : base(topic)
        {
            this.MulticastMessagingGroupId = multicastMessagingGroupId;
            this.MulticastMessagingGroupMemberId = multicastMessagingGroupMemberId;
            this.SequentialMessagingGroupId = sequentialMessagingGroupId;
            this.SequentialMessagingGroupMemberId = sequentialMessagingGroupMemberId;
            this.ModuleId = moduleId;

            // Called last so it runs only after every property above has been set.
            this.JsonifyMe();
        }

        public static SyncMessagingGroupNotification Parse(NotificationData data) => UnJsonify<SyncMessagingGroupNotification>(data);

        public int? MulticastMessagingGroupMemberId { get; private set; }

        public int? MulticastMessagingGroupId { get; private set; }

        public int? SequentialMessagingGroupMemberId { get; private set; }

        public int? SequentialMessagingGroupId { get; private set; }

        public int ModuleId { get; private set; }

        public static SyncMessagingGroupNotification BroadcastDeleted(int broadcastMessagingGroupId, int moduleId)
        {
            // There is no broadcast slot: the broadcast group id goes into
            // MulticastMessagingGroupId, so BroadcastDeleted(7, 3) and MulticastDeleted(7, 3)
            // differ only in topic.
            return new SyncMessagingGroupNotification(moduleId, null, broadcastMessagingGroupId, null, null, BroadcastDeletedTopic);
        }

        public static SyncMessagingGroupNotification MulticastDeleted(int multicastMessagingGroupId, int moduleId)
        {
            return new SyncMessagingGroupNotification(moduleId, null, multicastMessagingGroupId, null, null, MulticastDeletedTopic);
        }

        public static SyncMessagingGroupNotification MulticastMemberDeleted(int multicastMessagingGroupMemberId, int multicastMessagingGroupId, int moduleId)
        {
            // Fills both the member id and its parent multicast group id; the sequential slots
            // stay null.
            return new SyncMessagingGroupNotification(moduleId, multicastMessagingGroupMemberId, multicastMessagingGroupId, null, null, MulticastMemberDeletedTopic);
        }

        public static SyncMessagingGroupNotification SequentialDeleted(int sequentialMessagingGroupId, int moduleId)
        {
            return new SyncMessagingGroupNotification(moduleId, null, null, null, sequentialMessagingGroupId, SequentialDeletedTopic);
        }

        public static SyncMessagingGroupNotification SequentialMemberDeleted(int sequentialMessagingGroupMemberId, int sequentialMessagingGroupId, int moduleId)
        {
            // Mirror of MulticastMemberDeleted for sequential groups, with the multicast slots
            // null; for example SequentialMemberDeleted(12, 4, 2) gives member id 12, group id 4
            // and ModuleId 2.
            return new SyncMessagingGroupNotification(moduleId, null, null, sequentialMessagingGroupMemberId, sequentialMessagingGroupId, SequentialMemberDeletedTopic);
        }
    }
}
