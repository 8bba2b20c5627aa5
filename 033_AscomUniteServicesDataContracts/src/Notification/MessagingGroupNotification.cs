/*
 * Describes changes to a messaging group and to its members as timestamped notifications. One wide
 * protected constructor holds every field any event needs. Each static factory fixes a topic and
 * fills only the fields that event uses, leaving the rest null, and sends an empty timestamp where
 * it takes none. The constructor copies UserIds into a list and calls JsonifyMe last; Parse
 * rebuilds an instance with UnJsonify only. Which nullable fields carry data depends on the topic.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Functional = Ascom.Unite.UtilityLibrary.Functional;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class MessagingGroupNotification : TimeStampEntityNotification
  {
    public const string AddedTopic = "MessagingGroupAdded 1314A3C5-A04B-4D62-8DB2-9EF7FD9EF2E3";
    public const string UpdatedTopic = "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string DeletedTopic = "MessagingGroupDeleted 64984892-7505-424A-AE18-E8D3DC00FBBB";
    public const string MovedToUpsTopic = "MessagingGroupMovedToUps 64984892-7505-424A-AE18-E8D3DC00FBBB";
    /// <summary>
    /// Several topics end with the same suffix, so the full string, not the suffix, tells two
    /// events apart.
    /// </summary>
    public const string MessagingGroupAddedTopic = "MessagingGroupAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string MessagingGroupRemovedTopic = "MessagingGroupRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string AssignmentRoleAddedTopic = "AssignmentRoleAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string AssignmentRoleRemovedTopic = "AssignmentRoleRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string UserAddedTopic = "UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string UserRemovedTopic = "UserRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
    public const string UserRemovedPendingTopic = "UserRemovedFromMessagingGroupPending D609646D-0A93-4F71-8E06-A4F14A99208A";

    /// <summary>
    /// Every parameter after timestamp is optional, so factories mostly pass arguments by name.
    /// Updated passes its first five positionally, and Added its first four, so reordering those
    /// parameters would shift their values.
    /// </summary>
    [JsonConstructor]
    protected MessagingGroupNotification(
      int messagingGroupId, 
      byte[] timestamp, 
      string? callId = null, 
      string? name = null, 
      bool? needToCheckStatus = null, 
      int? memberId = null, 
      string? memberName = null, 
      IEnumerable<int>? userIds = null, 
      string? topic = null, 
      int? teamId = null, 
      bool? enableInternalTeamChat = null, 
      bool? enableExternalTeamChat = null, 
      int? organizationId = null,
      IEnumerable<int>? disciplineAssignmentRoleIdsAffected = null,
      int? numberOfDisciplines = null)
      : base(timestamp, topic)
    {
      MessagingGroupId = messagingGroupId;
      CallId = callId;
      Name = name;
      NeedToCheckStatus = needToCheckStatus;
      MemberId = memberId;
      MemberName = memberName;
      // ToList builds a new list, so later changes to the caller's sequence do not show in
      // UserIds. DisciplineAssignmentRoleIdsAffected, by contrast, is stored as given.
      UserIds = userIds.NullAsEmpty().ToList();
      TeamId = teamId;
      EnableInternalTeamChat = enableInternalTeamChat;
      EnableExternalTeamChat = enableExternalTeamChat;
      OrganizationId = organizationId;
      DisciplineAssignmentRoleIdsAffected = disciplineAssignmentRoleIdsAffected;
      NumberOfDisciplines = numberOfDisciplines;
      // JsonifyMe comes after every assignment; keep new properties above it.
      JsonifyMe();
    }

    public static MessagingGroupNotification Parse(NotificationData data)
    {
      return UnJsonify<MessagingGroupNotification>(data);
    }

    /// <summary>
    /// MessagingGroupId is the only field every factory sets from a required argument; most others
    /// stay null unless the chosen topic needs them.
    /// </summary>
    public int MessagingGroupId { get; private set; }
    public string? CallId { get; private set; }
    public string? Name { get; private set; }
    public bool? NeedToCheckStatus { get; private set; }
    public int? MemberId { get; private set; }
    public string? MemberName { get; private set; }
    public IEnumerable<int>? UserIds { get; private set; }
    public int? TeamId { get; private set; }
    public bool? EnableInternalTeamChat { get; private set; }
    public bool? EnableExternalTeamChat { get; private set; }
    public int? OrganizationId { get; private set; }
    public IEnumerable<int>? DisciplineAssignmentRoleIdsAffected { get; private set; }
    public int? NumberOfDisciplines { get; private set; }

    /// <summary>
    /// Sets only callId and name beyond the id and timestamp; NeedToCheckStatus and the member
    /// fields stay null.
    /// </summary>
    public static MessagingGroupNotification Added(int messagingGroupId, byte[] timestamp, string? callId = null, string? name = null)
    {
      return new MessagingGroupNotification(messagingGroupId, timestamp, callId, name, topic: AddedTopic);
    }

    /// <summary>
    /// The only factory that can set TeamId, the two chat flags, OrganizationId,
    /// DisciplineAssignmentRoleIdsAffected and NumberOfDisciplines. It also sets NeedToCheckStatus
    /// from a non-nullable bool.
    /// </summary>
    public static MessagingGroupNotification Updated(
      int messagingGroupId, 
      byte[] timestamp, 
      string? callId, 
      string? name, 
      bool needToCheckStatus, 
      int? teamId = null, 
      bool? enableInternalTeamChat = null, 
      bool? enableExternalTeamChat = null, 
      IEnumerable<int>? userIds = null, 
      int? organizationId = null,
      IEnumerable<int>? disciplineAssignmentRoleIdsAffected = null,
      int? numberOfDisciplines = null
      )
    {
      return new MessagingGroupNotification(
        messagingGroupId, 
        timestamp, 
        callId, 
        name, 
        needToCheckStatus, 
        topic: UpdatedTopic, 
        teamId: teamId, 
        enableInternalTeamChat: enableInternalTeamChat,
        enableExternalTeamChat: enableExternalTeamChat, 
        userIds: userIds, 
        organizationId: organizationId,
        disciplineAssignmentRoleIdsAffected: disciplineAssignmentRoleIdsAffected,
        numberOfDisciplines: numberOfDisciplines);
    }

    /// <summary>
    /// Takes no timestamp and sends an empty array; userIds may be left out.
    /// </summary>
    public static MessagingGroupNotification Deleted(int messagingGroupId, IEnumerable<int>? userIds = null)
    {
      return new MessagingGroupNotification(messagingGroupId, new byte[] { }, topic: DeletedTopic, userIds: userIds);
    }

    public static MessagingGroupNotification MovedToUps(int messagingGroupId)
    {
      return new MessagingGroupNotification(messagingGroupId, new byte[] { }, topic: MovedToUpsTopic);
    }

    /// <summary>
    /// MessagingGroupAdded and MessagingGroupRemoved put the nested group's id in MemberId.
    /// </summary>
    public static MessagingGroupNotification MessagingGroupAdded(int messagingGroupId, byte[] timestamp, string? name, int messagingGroupMemberId, string memberName, IEnumerable<int>? userIds = null)
    {
      return new MessagingGroupNotification(messagingGroupId, timestamp, name: name, memberId: messagingGroupMemberId, memberName: memberName, userIds: userIds, topic: MessagingGroupAddedTopic);
    }

    public static MessagingGroupNotification MessagingGroupRemoved(int messagingGroupId, byte[] timestamp, int messagingGroupMemberId, IEnumerable<int>? userIds = null)
    {
      return new MessagingGroupNotification(messagingGroupId, timestamp, memberId: messagingGroupMemberId, userIds: userIds, topic: MessagingGroupRemovedTopic);
    }

    /// <summary>
    /// AssignmentRoleAdded and AssignmentRoleRemoved put the role id in MemberId, so the topic
    /// decides what MemberId means.
    /// </summary>
    public static MessagingGroupNotification AssignmentRoleAdded(int messagingGroupId, byte[] timestamp, string? name, int assignmentRoleId, string memberName)
    {
      return new MessagingGroupNotification(messagingGroupId, timestamp, name: name, memberId: assignmentRoleId, memberName: memberName, topic: AssignmentRoleAddedTopic);
    }

    public static MessagingGroupNotification AssignmentRoleRemoved(int messagingGroupId, byte[] timestamp, int assignmentRoleId)
    {
      return new MessagingGroupNotification(messagingGroupId, timestamp, memberId: assignmentRoleId, topic: AssignmentRoleRemovedTopic);
    }

    /// <summary>
    /// Wraps the single userId with Functional.Seq.One and sends an empty timestamp. For example,
    /// UserAdded(7, "Ward", 42) carries MessagingGroupId 7, Name "Ward" and UserIds built from 42.
    /// </summary>
    public static MessagingGroupNotification UserAdded(int messagingGroupId, string? name, int userId)
    {
      return new MessagingGroupNotification(messagingGroupId, new byte[] { }, name: name, userIds: Functional.Seq.One(userId), topic: UserAddedTopic);
    }

    /// <summary>
    /// UserRemoved and UserRemovedPending build the same payload and differ only in topic.
    /// </summary>
    public static MessagingGroupNotification UserRemoved(int messagingGroupId, bool needToCheckStatus, IEnumerable<int> userIds)
    {
      return new MessagingGroupNotification(messagingGroupId, new byte[] { }, needToCheckStatus: needToCheckStatus,
        userIds: userIds, topic: UserRemovedTopic);
    }

    public static MessagingGroupNotification UserRemovedPending(int messagingGroupId, bool needToCheckStatus, IEnumerable<int> userIds)
    {
      return new MessagingGroupNotification(messagingGroupId, new byte[] { }, needToCheckStatus: needToCheckStatus,
        userIds: userIds, topic: UserRemovedPendingTopic);
    }
  }
}
