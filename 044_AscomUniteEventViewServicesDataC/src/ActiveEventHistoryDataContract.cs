/*
 * Serializable history entry for an active event, using short wire names. Every member except DAS,
 * DA and SUPTXT sets EmitDefaultValue to false. A default value (null, false, 0,
 * DateTime.MinValue) is therefore left out of the output, and the reader restores that same
 * default. An entry with only TimeOccured and AlertText set thus emits TO, AT, DAS, DA and SUPTXT.
 * Nullable members use this to keep an unset value apart from a real false or 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ActiveEventHistoryDataContract
    {
        /// <summary>
        /// An unset DateTime.MinValue is dropped from the output and comes back as
        /// DateTime.MinValue, so the round trip leaves it unchanged.
        /// </summary>
        [DataMember(Name = "TO", EmitDefaultValue = false)]
        public DateTime TimeOccured { get; set; }

        [DataMember(Name = "AT", EmitDefaultValue = false)]
        public string AlertText { get; set; }

        [DataMember(Name = "ATC", EmitDefaultValue = false)]
        public string AlertTextComment { get; set; }

        /// <summary>
        /// Nullable, so an unset priority omits P, while a set priority is written even when it is
        /// the enum's zero member.
        /// </summary>
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public ActiveEventPriorityEnumDataContract? Priority { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public ActiveEventColorEnumDataContract? Color { get; set; }

        /// <summary>
        /// Likewise an int? set to 0 is written and only null is omitted; a plain int would drop a
        /// real level 0.
        /// </summary>
        [DataMember(Name = "CA", EmitDefaultValue = false)]
        public int? CurrentAssignmentLevel { get; set; }

        [DataMember(Name = "RL", EmitDefaultValue = false)]
        public int? ReminderLevel { get; set; }

        /// <summary>
        /// For a plain bool, omitting false loses nothing, since a missing UP reads back as false.
        /// </summary>
        [DataMember(Name = "UP", EmitDefaultValue = false)]
        // Who: level is used to identify if it's the original responding user or not, if '0' it's the original one
        public bool UserPresence { get; set; }

        [DataMember(Name = "UPL", EmitDefaultValue = false)]
        public int? UserPresenceLevel { get; set; }

        [DataMember(Name = "UPT", EmitDefaultValue = false)]
        public DateTime? UserPresenceTime { get; set; }

        /// <summary>
        /// Neither DAS nor DA sets EmitDefaultValue, so both are written on every entry: DAS as
        /// null when unset, and DA even at its zero member.
        /// </summary>
        [DataMember(Name = "DAS")]
        public ICollection<ActiveEventAssignmentDataContract> DispatcherAssignments { get; set; }

        [DataMember(Name = "DA")]
        public ActiveEventDispatchActionTypeEnumDataContract DispatchAction { get; set; }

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

        [DataMember(Name = "SECNC", EmitDefaultValue = false)]
        public bool SilencedEquipmentCancelled { get; set; }

        [DataMember(Name = "SETXT", EmitDefaultValue = false)]
        public string SilencedText { get; set; }

        [DataMember(Name = "UT", EmitDefaultValue = false)]
        public DateTime? UnhandledTime { get; set; }

        [DataMember(Name = "DBR", EmitDefaultValue = false)]
        public bool DeclinedByTheRecipients { get; set; }

        /// <summary>
        /// Nullable bools such as SP, MRRES, MR, ARR and ORT carry three states: null is omitted,
        /// while an explicit false is written and survives the round trip.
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
        /// An empty UnreachableUsers collection is not a default value, so it is still emitted;
        /// only null is dropped.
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

        [DataMember(Name = "CLRS", EmitDefaultValue = false)]
        public bool IsClearedAtSource { get; set; }

        [DataMember(Name = "CLR", EmitDefaultValue = false)]
        public bool IsCleared { get; set; }

        [DataMember(Name = "SUP", EmitDefaultValue = false)]
        public bool Suppressed { get; set; }

        [DataMember(Name = "SUPCNC", EmitDefaultValue = false)]
        public bool SuppressedCancelled { get; set; }

        /// <summary>
        /// Apart from DAS and DA, this is the only member with EmitDefaultValue true, which is the
        /// attribute's default, so a null SuppressedText is written out rather than omitted.
        /// </summary>
        [DataMember(Name = "SUPTXT", EmitDefaultValue = true)]
        public string SuppressedText { get; set; }
    }
}
