using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Task event built from a Task.Request; the identity and timing fields are fixed in the
    /// constructor, while the assignment, acknowledgement and deactivation fields stay writable as
    /// the task progresses.
    /// </summary>
    [DataContract]
    public class TaskDataContract : ICacheItem
    {
        /// <summary>
        /// All the values are assigned as given with no checks; collections keep the caller's
        /// reference and may be null.
        /// </summary>
        public TaskDataContract(int uspId, uint uspSeqNo, int integrationId, int locationId, DateTime? activatedTime, DateTime timeOccured, DateTime? deactivatedTime, string eventText, string eventTextComment, int userRoleLevel, bool supportClearState, Guid? origActionId, int overdueTimeout, int eventId, IEnumerable<ActiveEventAssignmentDataContract> assignments, IEnumerable<ActiveEventAssignmentDataContract> dispatcherAssignments, int currentAssignmentLevel, int userAckUserId, Guid sourceId, IEnumerable<string> relatedDevices, TaskTypeEnumDataContract type,
                            string origSender, string uniteLogId, bool isNurseCallAdapterEvent)
        {
            USPId = uspId;
            UspSeqNo = uspSeqNo;
            IntegrationId = integrationId;
            LocationId = locationId;
            ActivatedTime = activatedTime;
            TimeOccured = timeOccured;
            DeactivatedTime = deactivatedTime;
            EventText = eventText;
            EventTextComment = eventTextComment;
            UserRoleLevel = userRoleLevel;
            SupportClearState = supportClearState;
            OrigActionId = origActionId;
            OverdueTimeout = overdueTimeout;
            EventId = eventId;
            Assignments = assignments;
            DispatcherAssignments = dispatcherAssignments;
            CurrentAssignmentLevel = currentAssignmentLevel;
            UserAckUserId = userAckUserId;
            SourceId = sourceId;
            RelatedDevices = relatedDevices;
            TaskType = type;
            OrigSender = origSender;
            UniteLogId = uniteLogId;
            IsNurseCallAdapterEvent = isNurseCallAdapterEvent;
        }

        /// <summary> USP that uniquely identifies the event. </summary>
        [DataMember]
        public int USPId { get; private set; }

        /// <summary> Event Sequence number that uniquely identifies the event. </summary>
        [DataMember]
        public uint UspSeqNo { get; private set; }

        /// <summary> Identifier of Integration node  this event has been received from. </summary>
        [DataMember]
        public int IntegrationId { get; private set; }

        /// <summary> Event ID </summary>
        [DataMember]
        public int EventId { get; set; }

        /// <summary> Identifies the location where the event was assigned to. </summary>
        [DataMember]
        public int LocationId { get; private set; }

        /// <summary> Time when the task was activated. </summary>
        [DataMember]
        public DateTime? ActivatedTime { get; private set; }

        /// <summary> Time when the task occurred. </summary>
        [DataMember]
        public DateTime TimeOccured { get; private set; }

        /// <summary> Time when the task was deactivated. </summary>
        [DataMember]
        public DateTime? DeactivatedTime { get; set; }

        /// <summary> Nullable free text showing reason (i.e. MainSpeechReason parameter in Task.Request).  </summary>
        [DataMember]
        public string EventText { get; private set; }

        /// <summary> Nullable free text showing comment (i.e. CommentSpeechReason parameter in Task.Request). </summary>
        [DataMember]
        public string EventTextComment { get; private set; }

        /// <summary> Indicates lowest role that need to ack, the higher the role level the more important it is that it is acknowledged. </summary>
        [DataMember]
        public int UserRoleLevel { get; private set; }

        /// <summary> Mark the state as clearable after deactivate message. </summary>
        [DataMember]
        public bool SupportClearState { get; private set; }

        /// <summary>
        /// Null when the task has no originating action.
        /// </summary>
        [DataMember]
        public Guid? OrigActionId { get; set; }

        /// <summary> Identifies the original sender. </summary>
        [DataMember]
        public string OrigSender { get; set; }

        /// <summary> Indicates when event should be escalated if no acknowledgement has been made. </summary>
        [DataMember]
        public int OverdueTimeout { get; private set; }

        /// <summary> Assignments </summary>
        [DataMember]
        public IEnumerable<ActiveEventAssignmentDataContract> Assignments { get; set; }

        /// <summary> Dispatcher Assignments </summary>
        [DataMember]
        public IEnumerable<ActiveEventAssignmentDataContract> DispatcherAssignments { get; set; }

        /// <summary>
        /// Assignment level the task is at now; UserAckUserId refers to this level.
        /// </summary>
        [DataMember]
        public int CurrentAssignmentLevel { get; set; }

        /// <summary> UserId which acknowledged this assignment level </summary>
        [DataMember]
        public int UserAckUserId { get; set; }

        /// <summary> Unique id that identifies the source of the event notification. </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Ids of devices linked to this task; may be null.
        /// </summary>
        [DataMember]
        public IEnumerable<string> RelatedDevices { get; set; }

        /// <summary> Indicates the type of the task i.e. CallRequest, NurseCall, StaffCall, DutyCall, Test, NotSet. </summary>
        [DataMember]
        public TaskTypeEnumDataContract TaskType { get; private set; }

        /// <summary> GUID created by UniteLog i.e. {9ae590b7-3c14-428d-bfc8-7b9dd778a824}. </summary>
        [DataMember]
        public string UniteLogId { get; private set; }

        /// <summary> true if the event is generated by a Nurse Call adapter.</summary>
        [DataMember]
        public bool IsNurseCallAdapterEvent { get; private set; }
    }
}
