using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// TimeStampEntityNotification for the entity AssignmentArea.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AssignmentAreaNotification : TimeStampEntityNotification
    {
        #region Constants
        /// <summary>
        /// Most area topics share one GUID suffix and differ only by their prefix. Team and
        /// assigned-user topics reuse suffixes across added, updated and deleted, so match on the
        /// whole string.
        /// </summary>
        public const string AddedTopic =                                "AssignmentAreaAdded CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string ChangedTopic =                              "AssignmentAreaChanged CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string IsResetTopic =                              "AssignmentAreaReset CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string DeletedTopic =                              "AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string CatchNetChangesAppliedTopic =               "CatchNetChangesApplied CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string WorkShiftTemplateItemsAddedTopic =          "WorkShiftTemplateItemsAdded A030EAC4-3620-4C8C-8B83-CC55DD7E4674";
        public const string WorkShiftTemplateItemsUpdatedTopic =        "WorkShiftTemplateItemsUpdated 0D9756A5-5B94-4B44-B73F-563122B6C491";
        public const string WorkShiftTemplateItemsDeletedTopic =        "WorkShiftTemplateItemsDeleted 568C0778-0170-4F15-A211-FBE5FE945520";

        public const string TeamAddedTopic =                            "TeamAdded 37153824-7529-4A82-B369-04D3475A1C34";
        public const string TeamUpdatedTopic =                          "TeamUpdated 37153824-7529-4A82-B369-04D3475A1C34";
        public const string TeamDeletedTopic =                          "TeamDeleted E0E74848-89A3-474B-8503-82E5D9A2FD8B";
        public const string AssignmentsDeletedTopic =                   "AssignmentsDeleted 7B591CA4-450C-4BA1-850F-AC835F27135E";
        public const string HiddenLocationsUpdatedTopic =               "HiddenLocationsUpdated 3B21B858-10FD-476D-AA4E-8762A4F06B15";

        public const string AssignedUserWithRoleAddedTopic =            "AssignedUserWithRoleAdded 37153824-7529-4A82-B369-04D3475A1C34";
        public const string AssignedUserWithRoleUpdatedTopic =          "AssignedUserWithRoleUpdated 37153824-7529-4A82-B369-04D3475A1C34";
        public const string AssignedUserWithRoleDeletedTopic =          "AssignedUserWithRoleDeleted E0E74848-89A3-474B-8503-82E5D9A2FD8B";
        #endregion

        #region Constructors
        /// <summary>
        /// Used both by the factories and by Newtonsoft.Json on parse. Every parameter is optional,
        /// so a factory sets only the fields that apply to its topic and the rest stay null.
        /// </summary>
        [JsonConstructor]
        protected AssignmentAreaNotification(int assignmentAreaId, byte[] timestamp, 
            int? teamId = null, IEnumerable<int> unavailableIntegrationIds = null, string topic = null, string teamName = null,
            int? messagingGroupId = null, string callId = null, bool? enableInternalTeamChat = null, bool? enableExternalTeamChat = null, 
            int? userId = null, int? assignmentRoleId = null, int? fromUserId = null, int? toUserId = null, bool? allowRoleChat = null)
            : base(timestamp, topic)
        {
            this.AssignmentAreaId = assignmentAreaId;
            this.TeamId = teamId;
            // A null list becomes an empty list, so UnavailableIntegrationIds is never null after
            // construction.
            this.UnavailableIntegrationIds = new List<int>(unavailableIntegrationIds ?? Enumerable.Empty<int>());
            // Derived from the list rather than passed in. For example, ids [3, 7] give true and
            // an empty or null list gives false. A parsed payload recomputes it from its own list.
            this.IsPartiallyActivated = this.UnavailableIntegrationIds.Count > 0;
            this.TeamName = teamName;
            this.MessagingGroupId = messagingGroupId;
            this.CallId = callId;
            this.EnableInternalTeamChat = enableInternalTeamChat;
            this.EnableExternalTeamChat = enableExternalTeamChat;
            this.UserId = userId;
            this.AssignmentRoleId = assignmentRoleId;
            this.FromUserId = fromUserId;
            this.ToUserId = toUserId;
            this.AllowRoleChat = allowRoleChat;
            JsonifyMe();
        }
        #endregion

        /// <summary>
        /// Primary key of modified assignment area
        /// </summary>
        [JsonProperty]
        public int AssignmentAreaId { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Identifies team.
        /// </summary>
        [JsonProperty]
        public int? TeamId { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Provides new name of team.
        /// </summary>
        [JsonProperty]
        public string TeamName { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Provides new messaging group of team.
        /// </summary>
        [JsonProperty]
        public int? MessagingGroupId { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Provides new call id of team.
        /// </summary>
        [JsonProperty]
        public string CallId { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Provides new enable internal team chat of team.
        /// </summary>
        [JsonProperty]
        public bool? EnableInternalTeamChat { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns work shift template items on team level. Provides new enable external team chat of team.
        /// </summary>
        [JsonProperty]
        public bool? EnableExternalTeamChat { get; private set; }

        /// <summary>
        /// Was this notification a result of a partial activation
        /// </summary>
        [JsonProperty]
        public bool IsPartiallyActivated { get; private set; }

        /// <summary>
        /// List of unavailable integrations
        /// </summary>       
        [JsonProperty]
        public List<int> UnavailableIntegrationIds { get; private set; }

        /// <summary>
        /// True if zones changed and indexing should take place
        /// </summary>
        [JsonProperty]
        public bool ZonesChanged { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns an assigned user with role. Identifies the user.
        /// </summary>
        [JsonProperty]
        public int? UserId { get; private set; }

        /// <summary>
        /// Supplied only when operation concerns an assigned user with role. Identifies the assignment role.
        /// </summary>
        [JsonProperty]
        public int? AssignmentRoleId { get; private set; }
        
        /// <summary>
        /// Set only by UpdatedAssignedUserWithRole. It is the user the role moves from, and
        /// ToUserId is the user it moves to.
        /// </summary>
        [JsonProperty]
        public int? FromUserId { get; private set; }
        
        [JsonProperty]
        public int? ToUserId { get; private set; }
        
        /// <summary>
        /// Unlike the other properties this has a public setter, so a holder can change it after
        /// construction. The serialized form is not refreshed when that happens.
        /// </summary>
        [JsonProperty]
        public bool? AllowRoleChat { get; set; }
     


        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static new AssignmentAreaNotification Parse(NotificationData data)
        {
            return EntityNotificationBase.UnJsonify<AssignmentAreaNotification>(data);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the AddedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification Added(int assignmentAreaId, byte[] timestamp)
        {
            // Plain area topics carry only the id and timestamp. Team and user fields stay null
            // and UnavailableIntegrationIds is empty.
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, topic: AddedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the ChangedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <param name="zonesChanged">True if zone setup changed, otherwise false</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification Changed(int assignmentAreaId, byte[] timestamp, bool zonesChanged = false)
        {
            // ZonesChanged is not a constructor parameter, so it is set after construction. The
            // notification must then be serialized again, or the payload would still hold false.
            var notification = new AssignmentAreaNotification(assignmentAreaId, timestamp, topic: ChangedTopic) { ZonesChanged = zonesChanged };
            notification.JsonifyMe();
            return notification;
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the IsResetTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification IsReset(int assignmentAreaId, byte[] timestamp)
        {
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, topic: IsResetTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the DeletedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification Deleted(int assignmentAreaId, byte[] timestamp)
        {
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, topic: DeletedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the CatchNetChangesAppliedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <param name="unavailableIntegrationIds">List of unavailable instances of integration that caused event to fail</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification CatchNetChangesApplied(int assignmentAreaId, byte[] timestamp, IEnumerable<int> unavailableIntegrationIds)
        {
            // A non-empty list makes IsPartiallyActivated true on this notification.
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, unavailableIntegrationIds: unavailableIntegrationIds, topic: CatchNetChangesAppliedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the WorkShiftTemplateItemsAddedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification WorkShiftTemplateItemsAdded(int assignmentAreaId, byte[] timestamp)
        {
            return new AssignmentAreaNotification(assignmentAreaId, timestamp,  topic: WorkShiftTemplateItemsAddedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the WorkShiftTemplateItemsUpdatedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification WorkShiftTemplateItemsUpdated(int assignmentAreaId, byte[] timestamp)
        {
            return new AssignmentAreaNotification(assignmentAreaId, timestamp,  topic: WorkShiftTemplateItemsUpdatedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the WorkShiftTemplateItemsDeletedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification WorkShiftTemplateItemsDeleted(int assignmentAreaId)
        {
            // Deleted items have no version to report, so an empty timestamp is sent. The other
            // parameterless-timestamp factories below do the same.
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], topic: WorkShiftTemplateItemsDeletedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the TeamAddedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <param name="teamId">Primary key of modified team within assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification TeamAdded(int assignmentAreaId, byte[] timestamp, int teamId)
        {
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, teamId: teamId, topic: TeamAddedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the TeamUpdatedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="timestamp">Timestamp of modified assignment area</param>
        /// <param name="teamId">Primary key of modified team within assignment area</param>
        /// <param name="teamName">New name of team</param>
        /// <param name="messagingGroupId">New messaging group of team</param>
        /// <param name="callId">New call id of team</param>
        /// <param name="enableInternalTeamChat">New enabling of teams internal chat</param>
        /// <param name="enableExternalTeamChat">New enabling of teams external chat</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification TeamUpdated(int assignmentAreaId, byte[] timestamp, int teamId, 
          string teamName = null, int? messagingGroupId = null, string callId = null, bool? enableInternalTeamChat = null, bool? enableExternalTeamChat = null)
        {
            // Only the team fields the caller passes are non-null. Receivers should treat null as
            // not changed rather than as cleared.
            return new AssignmentAreaNotification(assignmentAreaId, timestamp, teamId: teamId, topic: TeamUpdatedTopic, teamName: teamName, messagingGroupId: messagingGroupId, callId: callId, 
                enableInternalTeamChat: enableInternalTeamChat, enableExternalTeamChat: enableExternalTeamChat);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the TeamDeletedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <param name="teamId">Primary key of modified team within assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification TeamDeleted(int assignmentAreaId, int teamId)
        {
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], teamId: teamId, topic: TeamDeletedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the AssignmentsDeletedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification AssignmentsDeleted(int assignmentAreaId)
        {
            // Non existing team ...
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], teamId: -1, topic: AssignmentsDeletedTopic);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the HiddenLocationsUpdatedTopic
        /// </summary>
        /// <param name="assignmentAreaId">Primary key of modified assignment area</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreaNotification HiddenLocationsUpdated(int assignmentAreaId)
        {
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], topic: HiddenLocationsUpdatedTopic);
        }

        /// <summary>
        /// Assigned-user topics never carry a timestamp and send an empty array instead.
        /// </summary>
        public static AssignmentAreaNotification AddedAssignedUserWithRole(int assignmentAreaId, int userId, int assignmentRoleId, bool allowRoleChat)
        {
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], userId: userId, assignmentRoleId: assignmentRoleId, allowRoleChat: allowRoleChat, topic: AssignedUserWithRoleAddedTopic);
        }

        /// <summary>
        /// The update carries FromUserId and ToUserId instead of UserId, so UserId stays null on
        /// this topic.
        /// </summary>
        public static AssignmentAreaNotification UpdatedAssignedUserWithRole(int assignmentAreaId, int assignmentRoleId, int fromUserId, int toUserId, bool allowRoleChat)
        {
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], assignmentRoleId: assignmentRoleId, fromUserId: fromUserId, toUserId: toUserId, allowRoleChat: allowRoleChat, topic: AssignedUserWithRoleUpdatedTopic);
        }

        public static AssignmentAreaNotification DeletedAssignedUserWithRole(int assignmentAreaId, int userId, int assignmentRoleId, bool allowRoleChat)
        {
            return new AssignmentAreaNotification(assignmentAreaId, new byte[0], userId: userId, assignmentRoleId: assignmentRoleId, allowRoleChat: allowRoleChat, topic: AssignedUserWithRoleDeletedTopic);
        }
    }
}
