/*
 * Builds and reads notifications about work shift assignments. All five factories go through one
 * constructor with optional named arguments, each filling a different subset. Single-assignment
 * messages carry an assignment id and a user id, bulk updates carry a list of assignment ids, and
 * team-role combination messages carry combination, team and role ids. Every message has a work
 * shift id and a Guid version. The constructor ends with JsonifyMe, and Parse reads messages back
 * through UnJsonify.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Newtonsoft.Json;

    public class WorkShiftAssignmentNotification : EntityNotificationBase
    {
        public const string AddedTopic = "WorkShiftAssignmentAdded A030EAC4-3620-4C8C-8B83-CC55DD7E4674";
        public const string UpdatedTopic = "WorkShiftAssignmentsUpdated 0D9756A5-5B94-4B44-B73F-563122B6C491";
        public const string DeletedTopic = "WorkShiftAssignmentDeleted 568C0778-0170-4F15-A211-FBE5FE945520";

        /// <summary>
        /// Each combination topic ends with the same identifier as the plain Added or Deleted
        /// topic, so only the leading name tells them apart.
        /// </summary>
        public const string AddedTeamRoleCombinationTopic = "WorkShiftAssignmentTeamRoleCombinationAdded A030EAC4-3620-4C8C-8B83-CC55DD7E4674";
        public const string DeletedTeamRoleCombinationTopic = "WorkShiftAssignmentTeamRoleCombinationDeleted 568C0778-0170-4F15-A211-FBE5FE945520";

        /// <summary>
        /// Json.NET calls this when deserializing and matches parameters to property names
        /// case-insensitively (workshiftId to WorkShiftId). When omitted, userAssignmentsVersion is
        /// Guid.Empty and isWorkShiftChanged is true.
        /// </summary>
        [JsonConstructor]
        protected WorkShiftAssignmentNotification(int workshiftId, int? workShiftAssignmentId = null, int? userId = null, IEnumerable<int> assignmentIds = null, string topic = null, Guid userAssignmentsVersion = default(Guid), int? teamRoleCombinationId = null, int? teamId = null, int? roleId = null, bool isWorkShiftChanged = true)
            : base(topic)
        {
            this.WorkShiftId = workshiftId;
            this.WorkShiftAssignmentId = workShiftAssignmentId;
            this.UserId = userId;
            this.UserAssignmentsVersion = userAssignmentsVersion;
            // The ids go through NullAsEmpty and then ToList, which always makes a new list, so
            // the caller's own instance is never stored.
            this.AssignmentIds = assignmentIds.NullAsEmpty().ToList();
            this.TeamRoleCombinationId = teamRoleCombinationId;
            this.TeamId = teamId;
            this.RoleId = roleId;
            // The property initializer runs before the constructor body, so this assignment always
            // decides the get-only value.
            this.IsWorkShiftChanged = isWorkShiftChanged;

            this.JsonifyMe();
        }

        public int WorkShiftId { get; private set; }

        public int? WorkShiftAssignmentId { get; private set; }

        /// <summary>
        /// UserId and AssignmentIds have public setters, while the other ids can be set only from
        /// inside the class.
        /// </summary>
        public int? UserId { get; set; }

        public IEnumerable<int> AssignmentIds { get; set; }

        public int? TeamRoleCombinationId { get; private set; }

        public int? TeamId { get; private set; }

        public int? RoleId { get; private set; }

        public Guid UserAssignmentsVersion { get; private set; }

        public bool IsWorkShiftChanged { get; } = true;

        public static WorkShiftAssignmentNotification Parse(NotificationData data)
        {
            return UnJsonify<WorkShiftAssignmentNotification>(data);
        }

        public static WorkShiftAssignmentNotification Added(int workshiftId, int workshiftAssignmentId, int userId, Guid userAssignmentsVersion, bool isWorkShiftChanged = true)
        {
            return new WorkShiftAssignmentNotification(workshiftId, workShiftAssignmentId: workshiftAssignmentId, userId: userId, topic: AddedTopic, userAssignmentsVersion: userAssignmentsVersion, isWorkShiftChanged: isWorkShiftChanged);
        }

        /// <summary>
        /// Bulk form: it sets no single assignment id or user id, only the list of assignment ids.
        /// </summary>
        public static WorkShiftAssignmentNotification Updated(int workshiftId, IEnumerable<int> workshiftAssignmentIds, Guid userAssignmentsVersion, bool isWorkShiftChanged = true)
        {
            return new WorkShiftAssignmentNotification(workshiftId, assignmentIds: workshiftAssignmentIds, topic: UpdatedTopic, userAssignmentsVersion: userAssignmentsVersion, isWorkShiftChanged: isWorkShiftChanged);
        }

        public static WorkShiftAssignmentNotification Deleted(int workshiftId, int workshiftAssignmentId, int userId, Guid userAssignmentsVersion, bool isWorkShiftChanged = true)
        {
            return new WorkShiftAssignmentNotification(workshiftId, workShiftAssignmentId: workshiftAssignmentId, userId: userId, topic: DeletedTopic, userAssignmentsVersion: userAssignmentsVersion, isWorkShiftChanged: isWorkShiftChanged);
        }

        /// <summary>
        /// isWorkShiftChanged is not passed, so these messages always carry true; roleId may be
        /// null.
        /// </summary>
        public static WorkShiftAssignmentNotification AddedTeamRoleCombination(int workshiftId, int workshiftAssignmentId, int teamRoleCombinationId, int teamId, int? roleId, Guid userAssignmentsVersion)
        {
            return new WorkShiftAssignmentNotification(workshiftId, workShiftAssignmentId: workshiftAssignmentId, teamRoleCombinationId: teamRoleCombinationId, topic: AddedTeamRoleCombinationTopic, userAssignmentsVersion: userAssignmentsVersion, teamId: teamId, roleId: roleId);
        }

        /// <summary>
        /// Leaves TeamId, RoleId and UserId null, and IsWorkShiftChanged takes its default of true.
        /// </summary>
        public static WorkShiftAssignmentNotification DeletedTeamRoleCombination(int workshiftId, int workshiftAssignmentId, int teamRoleCombinationId, Guid userAssignmentsVersion)
        {
            return new WorkShiftAssignmentNotification(workshiftId, workShiftAssignmentId: workshiftAssignmentId, teamRoleCombinationId: teamRoleCombinationId, topic: DeletedTeamRoleCombinationTopic, userAssignmentsVersion: userAssignmentsVersion);
        }
    }
}
