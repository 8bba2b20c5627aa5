/*
 * Extends the base event with dispatch action and state, assignment levels and escalation times,
 * and dismiss, acknowledge, silence, deactivate and clear-at-source flags with their times. It
 * also holds lists of assignments, history entries, images, upgrade events and related devices.
 * Base members serialize first, then the members declared here. Many features appear as a Support…
 * or …Supported flag next to a value or time, and the contract does not tie the two together. The
 * nested History type records one change per entry, uses short wire names and omits default
 * values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveEventExtendedDataContract : ActiveEventDataContract
    {
        /// <summary>
        /// NotSet is the last value (3), so a DispatchAction that is never assigned is UpdateEvent
        /// (0), not NotSet.
        /// </summary>
        public enum DispatchActions
        {
            UpdateEvent,
            ClearEvent,
            ContinueEvent,
            NotSet
        }
        /// <summary>
        /// Here NotSet is 0, unlike in DispatchActions. DispatchState is also nullable, so null,
        /// NotSet and a real state are three distinct cases on the wire.
        /// </summary>
        public enum DispatchStates
        {
            NotSet,
            WaitingForDispatch,
            DispatchedToIndividual,
            DispatchedToAutomaticRedirection,
            Dismissed
        }

        /// <summary>
        /// Values serialize by name, and their numbers follow declaration order, so Alert is 0 and
        /// SystemError is 9. Inserting a value in the middle shifts every later number for any code
        /// that casts or stores the int.
        /// </summary>
        public enum EventTypes
        {
            Alert,
            Reminder,
            Presence,
            Speech,
            Workflow,
            Unknown,
            Task,
            Capture,
            RoundingTask,
            SystemError
        }

        [DataMember] public string OrigSender { get; set; }

        [DataMember] public int SiteId { get; set; }

        [DataMember] public int CurrentAssignmentLevel { get; set; }

        [DataMember] public int ReminderLevel { get; set; }

        [DataMember] public bool SupportDismiss { get; set; }

        [DataMember] public bool AllowDismiss { get; set; }

        [DataMember] public bool IsDismissed { get; set; }

        [DataMember] public DateTime? DismissedTime { get; set; }

        [DataMember] public int DismissUser { get; set; }

        [DataMember] public DispatchActions DispatchAction { get; set; }

        [DataMember] public DispatchStates? DispatchState { get; set; }

        /// <summary>
        /// Assignments and DispatcherAssignments share the nested Assignment type and its short
        /// wire names.
        /// </summary>
        [DataMember] public IEnumerable<Assignment> Assignments { get; set; }

        [DataMember] public IEnumerable<Assignment> DispatcherAssignments { get; set; }

        [DataMember] public string LocationText { get; set; }

        [DataMember] public int UniteEventId { get; set; }

        [DataMember] public string EventText { get; set; }

        [DataMember] public Guid EventKindId { get; set; }

        [DataMember] public int USPId { get; set; }

        /// <summary>
        /// Unsigned, unlike the other id fields, so it cannot hold negative values and spans 0 to
        /// 4294967295.
        /// </summary>
        [DataMember] public uint UspSeqNo { get; set; }

        [DataMember] public bool StateDeactivatedSupported { get; set; }

        [DataMember] public DateTime? DeactivatedTime { get; set; }

        [DataMember] public bool StatusUserPresenceSupported { get; set; }

        [DataMember] public bool StatusUserAckSupported { get; set; }

        [DataMember] public DateTime? UserAckTime { get; set; }

        [DataMember] public int UserAckUserId { get; set; }

        [DataMember] public string UserAckUserText { get; set; }

        [DataMember] public bool StatusSilencedEquipmentSupported { get; set; }

        [DataMember] public DateTime? SilencedEquipmentTime { get; set; }

        [DataMember] public bool StatusUnhandledSupported { get; set; }

        [DataMember] public DateTime? UnhandledTime { get; set; }

        /// <summary>
        /// ICollection rather than IEnumerable, so entries can be added in place. Each History
        /// entry serializes only the members that differ from their defaults.
        /// </summary>
        [DataMember] public ICollection<History> EventHistory { get; set; }

        [DataMember] public IEnumerable<Image> Images { get; set; }

        [DataMember] public EventTypes EventType { get; set; }

        /// <summary>
        /// Three int timing values; the contract states no unit and computes none of them from
        /// another, so CalculatedRemainingEscalationTime is only what the builder of the object
        /// puts in.
        /// </summary>
        [DataMember] public int AssignmentLevelTimeout { get; set; }

        [DataMember] public int RemainingEscalationTime { get; set; }

        [DataMember] public int CalculatedRemainingEscalationTime { get; set; }

        [DataMember] public bool ShowEvenThoughCleared { get; set; }

        /// <summary>
        /// Has no [DataMember], so the data contract serializer skips it. The value lives only on
        /// the local object and is false after deserialization.
        /// </summary>
        public bool SpeechActiveAtLocation { get; set; }

        [DataMember] public string UniteLogId { get; set; }

        /// <summary>
        /// Non-nullable, unlike the other times here, so an unset value is DateTime.MinValue and is
        /// still written.
        /// </summary>
        [DataMember] public DateTime TimeOccured { get; set; }

        [DataMember] public int UserPresenceUserId { get; set; }

        [DataMember] public int UserPresenceLevel { get; set; }

        [DataMember] public bool SupportClearState { get; set; }

        /// <summary>
        /// Nullable, so an absent value is sent as nil, unlike the non-nullable SourceId.
        /// </summary>
        [DataMember] public Guid? OrigActionId { get; set; }

        [DataMember] public int OverdueTimeout { get; set; }

        [DataMember] public int UserRoleLevel { get; set; }

        /// <summary>
        /// Each upgrade entry carries only a text and a color from the shared Colors enum.
        /// </summary>
        [DataMember] public IEnumerable<SupportUpgradeEventDataContract> UpgradeEvents { get; set; }

        [DataMember] public Guid SourceId { get; set; }

        [DataMember] public string CapturedDeviceId { get; set; }

        [DataMember] public string CapturingDeviceId { get; set; }

        [DataMember] public IEnumerable<string> RelatedDevices { get; set; }

        [DataMember] public bool ShowCreateTaskOptions { get; set; }

        [DataMember] public bool AllowRedirection { get; set; }

        [DataMember] public bool IsClearedAtSource { get; set; }

        [DataMember] public bool SupportClearedAtSource { get; set; }

        [DataMember] public DateTime? ClearedAtSourceTime { get; set; }

        [DataMember] public bool SupportDelivered { get; set; }
        [DataMember] public bool IsDelivered { get; set; }
        /// <summary>
        /// IsVisibleInView is the only nullable bool among these five flags, so it can be left
        /// unknown while the others always read true or false.
        /// </summary>
        [DataMember] public bool? IsVisibleInView { get; set; }
        [DataMember] public bool SupportManualRedirection { get; set; }
        [DataMember] public bool IsEventRecordEvent { get; set; }

        /// <summary>
        /// History holds a nullable counterpart of this flag under the wire name ORT.
        /// </summary>
        [DataMember]
        public bool OperatorReminderTimedOut { get; set; }

        /// <summary>
        ///     Events Assignment
        /// </summary>
        public class Assignment
        {
            /// <summary>
            /// Only Id keeps its property name on the wire; the other members use the one- or
            /// two-letter names given in their attributes.
            /// </summary>
            [DataMember] public int Id { get; set; }

            [DataMember(Name = "T")] public byte[] Timestamp { get; set; }

            /// <summary>
            ///     Assignment Level
            /// </summary>
            [DataMember(Name = "L")]
            public int Level { get; set; }

            /// <summary>
            ///     User Id
            /// </summary>
            [DataMember(Name = "UI")]
            public int UserId { get; set; }

            /// <summary>
            ///     User Text
            /// </summary>
            [DataMember(Name = "UT")]
            public string UserText { get; set; }

            /// <summary>
            /// Changing a Name value here changes what is read and written, while renaming the
            /// property alone does not.
            /// </summary>
            [DataMember(Name = "IC")] public bool IsCatchNet { get; set; }
        }

        /// <summary>
        /// One recorded change to an event. Nearly every member has EmitDefaultValue = false, so
        /// nulls, zeros and false bools are left out of the output and come back as defaults when
        /// read. For example, an entry with only TimeOccured and Priority = High set writes TO, P,
        /// DA and DAS.
        /// </summary>
        public class History
        {
            [DataMember(Name = "TO", EmitDefaultValue = false)]
            public DateTime TimeOccured { get; set; }

            [DataMember(Name = "AT", EmitDefaultValue = false)]
            public string AlertText { get; set; }

            [DataMember(Name = "ATC", EmitDefaultValue = false)]
            public string AlertTextComment { get; set; }

            /// <summary>
            /// Nullable, so even Alarm (0) is written when set and only null is omitted; a plain
            /// enum here would drop Alarm entirely.
            /// </summary>
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public ActiveEventDataContract.Priorities? Priority { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public ActiveEventDataContract.Colors? Color { get; set; }

            [DataMember(Name = "CA", EmitDefaultValue = false)]
            public int? CurrentAssignmentLevel { get; set; }

            [DataMember(Name = "RL", EmitDefaultValue = false)]
            public int? ReminderLevel { get; set; }

            /// <summary>
            /// Plain bool with EmitDefaultValue = false, so false is never written and a reader
            /// cannot tell false from absent.
            /// </summary>
            [DataMember(Name = "UP", EmitDefaultValue = false)]
            public bool UserPresence { get; set; }

            [DataMember(Name = "UPL", EmitDefaultValue = false)]
            public int? UserPresenceLevel { get; set; }

            [DataMember(Name = "UPT", EmitDefaultValue = false)]
            public DateTime? UserPresenceTime { get; set; }

            /// <summary>
            /// DAS and DA are the only History members written even at their default values, so a
            /// null DispatcherAssignments goes out as nil and DA appears in every entry.
            /// </summary>
            [DataMember(Name = "DAS")]
            public ICollection<Assignment> DispatcherAssignments { get; set; }

            [DataMember(Name = "DA")]
            public DispatchActions DispatchAction { get; set; }

            [DataMember(Name = "ATI", EmitDefaultValue = false)]
            public DateTime? ActivatedTime { get; set; }

            [DataMember(Name = "DTI", EmitDefaultValue = false)]
            public DateTime? DeactivatedTime { get; set; }

            [DataMember(Name = "UAT", EmitDefaultValue = false)]
            public DateTime? UserAckTime { get; set; }

            [DataMember(Name = "UA", EmitDefaultValue = false)]
            public int? UserAckUserId { get; set; }

            [DataMember(Name = "UAUT", EmitDefaultValue = false)]
            public string UserAckUserText { get; set; }

            [DataMember(Name = "SE", EmitDefaultValue = false)]
            public DateTime? SilencedEquipmentTime { get; set; }

            /// <summary>
            /// UT here is a time, while in Assignment the same wire name holds the user text; this
            /// works because each type has its own set of names.
            /// </summary>
            [DataMember(Name = "UT", EmitDefaultValue = false)]
            public DateTime? UnhandledTime { get; set; }

            [DataMember(Name = "DBR", EmitDefaultValue = false)]
            public bool DeclinedByTheRecipients { get; set; }

            /// <summary>
            /// Nullable bool, so false is written and differs from null, which is omitted; the same
            /// holds for the other bool? members below.
            /// </summary>
            [DataMember(Name = "SP", EmitDefaultValue = false)]
            public bool? SpeechInProgress { get; set; }

            [DataMember(Name = "DT", EmitDefaultValue = false)]
            public DateTime? DismissedTime { get; set; }

            [DataMember(Name = "DU", EmitDefaultValue = false)]
            public int? DismissUser { get; set; }

            [DataMember(Name = "RU", EmitDefaultValue = false)]
            public int? RtlsUserId { get; set; }

            [DataMember(Name = "RUP", EmitDefaultValue = false)]
            public bool RtlsUserIsPresent { get; set; }

            [DataMember(Name = "OB", EmitDefaultValue = false)]
            public bool OccuredBeforeEventStarted { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public bool Recalled { get; set; }

            [DataMember(Name = "RO", EmitDefaultValue = false)]
            public bool RecalledByOperator { get; set; }

            [DataMember(Name = "TURL", EmitDefaultValue = false)]
            public int? TaskUserRoleLevel { get; set; }

            [DataMember(Name = "LTO", EmitDefaultValue = false)]
            public bool LevelTimedOut { get; set; }

            /// <summary>
            /// Omitted only when null; an empty collection is not a default value and is still
            /// written as an empty list.
            /// </summary>
            [DataMember(Name = "UU", EmitDefaultValue = false)]
            public ICollection<int> UnreachableUsers { get; set; }

            [DataMember(Name = "NOR", EmitDefaultValue = false)]
            public int? NumberOfRecipients { get; set; }

            [DataMember(Name = "DF", EmitDefaultValue = false)]
            public bool DeliveryFailed { get; set; }

            [DataMember(Name = "MRREQ", EmitDefaultValue = false)]
            public bool ManualRedirectionRequest { get; set; }

            [DataMember(Name = "MRRES", EmitDefaultValue = false)]
            public bool? ManualRedirectionResponse { get; set; }

            [DataMember(Name = "MR", EmitDefaultValue = false)]
            public bool? ManuallyRedirected { get; set; }

            [DataMember(Name = "ARR", EmitDefaultValue = false)]
            public bool? AcceptorReminderResponse { get; set; }

            [DataMember(Name = "ORT", EmitDefaultValue = false)]
            public bool? OperatorReminderTimedOut { get; set; }
        }

        /// <summary>
        /// Caption and URL pair for one image attached to an event, as listed in Images.
        /// </summary>
        public class Image
        {
            [DataMember]
            public string Caption { get; set; }

            [DataMember]
            public string Url { get; set; }
        }

        public class SupportUpgradeEventDataContract
        {
            [DataMember] public string EventString { get; set; }
            [DataMember] public Colors Color { get; set; }
        }
    }
}
