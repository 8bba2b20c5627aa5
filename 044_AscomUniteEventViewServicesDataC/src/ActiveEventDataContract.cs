/*
 * Serializable snapshot of one active event. It holds where and when the event occurred, its text,
 * priority and colour, and its assignment and escalation state. It also holds which status
 * features it supports, with their timestamps, and nested history, images, sound URIs and upgrade
 * events. Every property except SpeechActiveAtLocation and the two ICacheItem members is a data
 * member, so those three never leave the process that fills them. The nested EventTypes enum
 * classifies the event and is serialized with it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Implementing ICacheItem lets the same object sit in a cache, where the two non-serialized
    /// members at the end hold state that never goes over the wire.
    /// </summary>
    [DataContract]
    public class ActiveEventDataContract : ICacheItem
    {
        //Common event data

        [DataMember]
        public string OrigSender { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public string AlertText { get; set; }

        [DataMember]
        public string AlertTextComment { get; set; }

        [DataMember]
        public ActiveEventPriorityEnumDataContract Priority { get; set; }

        [DataMember]
        public ActiveEventColorEnumDataContract Color { get; set; }

        [DataMember]
        public int CurrentAssignmentLevel { get; set; }

        [DataMember]
        public int ReminderLevel { get; set; }

        [DataMember]
        public bool SupportDismiss { get; set; }

        [DataMember]
        public bool AllowDismiss { get; set; }

        [DataMember]
        public bool IsDismissed { get; set; }

        /// <summary>
        /// The nullable timestamps (dismissed, activated, deactivated, acknowledged, silenced,
        /// unhandled, cleared at source) stay null until set, so "not yet" differs from a real
        /// time; the non-nullable TimeOccured reads as DateTime.MinValue when never set.
        /// </summary>
        [DataMember]
        public DateTime? DismissedTime { get; set; }

        /// <summary>
        /// Plain int user ids such as DismissUser and UserAckUserId read as 0 when no user has been
        /// set.
        /// </summary>
        [DataMember]
        public int DismissUser { get; set; }

        [DataMember]
        public ActiveEventDispatchActionTypeEnumDataContract DispatchAction { get; set; }

        /// <summary>
        /// Nullable, unlike DispatchAction, so an event without a dispatch state sends null rather
        /// than the enum's zero member.
        /// </summary>
        [DataMember]
        public ActiveEventDispatchStateEnumDataContract? DispatchState { get; set; }

        [DataMember]
        public IEnumerable<ActiveEventAssignmentDataContract> Assignments { get; set; }

        [DataMember]
        public IEnumerable<ActiveEventAssignmentDataContract> DispatcherAssignments { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public string LocationText { get; set; }

        [DataMember]
        public int EventId { get; set; }

        [DataMember]
        public int UniteEventId { get; set; }

        [DataMember]
        public string EventText { get; set; }

        [DataMember]
        public Guid EventKindId { get; set; }

        /// <summary>
        /// The explicit Name equals the property name and pins the wire name, so renaming the
        /// property later leaves the wire unchanged.
        /// </summary>
        [DataMember(Name = "USPId")]
        public int USPId { get; set; }

        [DataMember]
        public uint UspSeqNo { get; set; }

        [DataMember]
        public DateTime? ActivatedTime { get; set; }

        [DataMember]
        public bool StateDeactivatedSupported { get; set; }

        [DataMember]
        public DateTime? DeactivatedTime { get; set; }

        [DataMember]
        public bool StatusUserPresenceSupported { get; set; }

        [DataMember]
        public bool StatusUserAckSupported { get; set; }

        [DataMember]
        public DateTime? UserAckTime { get; set; }

        [DataMember]
        public int UserAckUserId { get; set; }

        [DataMember]
        public string UserAckUserText { get; set; }

        [DataMember]
        public bool StatusSilencedEquipmentSupported { get; set; }

        [DataMember]
        public DateTime? SilencedEquipmentTime { get; set; }

        [DataMember]
        public bool StatusUnhandledSupported { get; set; }

        [DataMember]
        public DateTime? UnhandledTime { get; set; }

        /// <summary>
        /// Declared as ICollection rather than IEnumerable, so holders can append history entries
        /// in place.
        /// </summary>
        [DataMember]
        public ICollection<ActiveEventHistoryDataContract> EventHistory { get; set; }

        [DataMember]
        public IEnumerable<ImageDataContract> Images { get; set; }

        [DataMember]
        public EventTypes EventType { get; set; }

        [DataMember]
        public int AssignmentLevelTimeout { get; set; }

        [DataMember]
        public int RemainingEscalationTime { get; set; }

        [DataMember]
        public int CalculatedRemainingEscalationTime { get; set; }

        [DataMember]
        public bool ShowEvenThoughCleared { get; set; }

        /// <summary>
        /// This flag has no DataMember and is not serialized, so a deserialized copy reads false
        /// until the receiving side sets it.
        /// </summary>
        public bool SpeechActiveAtLocation { get; set; }

        [DataMember]
        public string UniteLogId { get; set; }

        [DataMember]
        public DateTime TimeOccured { get; set; }

        [DataMember]
        public int UserPresenceUserId { get; set; }

        [DataMember]
        public int UserPresenceLevel { get; set; }

        [DataMember]
        public bool SupportClearState { get; set; }

        [DataMember]
        public Guid? OrigActionId { get; set; }

        [DataMember]
        public int OverdueTimeout { get; set; }

        [DataMember]
        public int UserRoleLevel { get; set; }

        [DataMember]
        public IEnumerable<SupportUpgradeEventDataContract> UpgradeEvents { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public string CapturedDeviceId { get; set; }

        [DataMember]
        public string CapturingDeviceId { get; set; }

        [DataMember]
        public IEnumerable<string> RelatedDevices { get; set; }

        [DataMember]
        public bool ShowCreateTaskOptions { get; set; }

        [DataMember]
        public bool AllowRedirection { get; set; }

        [DataMember]
        public bool IsClearedAtSource { get; set; }

        [DataMember]
        public bool SupportClearedAtSource { get; set; }

        [DataMember]
        public DateTime? ClearedAtSourceTime { get; set; }

        [DataMember]
        public bool SupportDelivered { get; set; }

        [DataMember]
        public bool IsDelivered { get; set; }

        /// <summary>
        /// Nullable bool gives three states: true, false, or null when left unset.
        /// </summary>
        [DataMember]
        public bool? IsVisibleInView { get; set; }

        [DataMember]
        public bool SupportManualRedirection { get; set; }

        [DataMember]
        public bool IsEventRecordEvent { get; set; }

        [DataMember]
        public int? SoundCode { get; set; }

        [DataMember]
        public IEnumerable<ActiveEventSoundUriDataContract> SoundUris { get; set; }

        [DataMember]
        public bool OperatorReminderTimedOut { get; set; }

        [DataMember]
        public bool IsNurseCallAdapterEvent { get; set; }

        [DataMember]
        public bool Suppressed { get; set; }

        [DataMember]
        public bool ReminderSupported { get; set; }

        #region ICacheItem members

        /// <summary>
        /// This and DeliveryStatus are not data members, so after deserialization they hold 0 and
        /// null; code reading DeliveryStatus on a received object must handle null.
        /// </summary>
        public uint SentDeliveryConfirmationUspSeqNo { get; set; }

        /// <summary>
        /// Each tuple pairs a user id with an int status; the collection type does not stop several
        /// entries for the same user.
        /// </summary>
        public ICollection<(int UserId, int Status)> DeliveryStatus { get; set; }

        #endregion ICacheItem members

        #region EventTypes

        /// <summary>
        /// Explicit values keep stored or exchanged numbers meaningful if members are reordered;
        /// Unknown sits at 5 between Workflow and Task, and the highest value in use is 9.
        /// </summary>
        public enum EventTypes
        {
            Alert = 0,
            Reminder = 1,
            Presence = 2,
            Speech = 3,
            Workflow = 4,
            Unknown = 5,
            Task = 6,
            Capture = 7,
            RoundingTask = 8,
            SystemError = 9
        }

        #endregion EventTypes
    }
}
