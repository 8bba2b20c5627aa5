using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ascom.Unite.UtilityLibrary;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Notification for a work shift, carried both as a legacy delimited Content string and as
    /// JSON. Each factory below picks one topic and fixes which optional fields are filled.
    /// </summary>
    public class WorkShiftNotification : TimeStampEntityNotification
    {
        #region Messaging messages and identifiers

        /// <summary>
        /// Topic strings are matched as whole values by subscribers, so editing any of them
        /// separates publishers from existing listeners.
        /// </summary>
        public const string ActivatedTopic = "WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5";

        public const string ActiveChangedTopic = "ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060";

        public const string ChangedTopic = "WorkShiftChanged 6C8E16F5-D84F-4FF6-8B7D-7F48068A1122";

        public const string AutoActivationFailedTopic = "AutoActivationFailed 66A189B6-9DFD-41F5-9864-B4BE8ACF7E22";

        /// <summary>
        /// This topic shares its suffix with AutoActivationFailedTopic, so only the leading word
        /// tells the two apart.
        /// </summary>
        public const string OverlapCleanupFailedTopic = "OverlapCleanupFailed 66A189B6-9DFD-41F5-9864-B4BE8ACF7E22";

        /// <summary>
        /// Prefixed to the legacy Content string and trimmed again in Parse. Changing it stops
        /// older payloads from being recognised.
        /// </summary>
        public const string SerializationIdentifier = "{A2DF65EA-30BF-4B1F-BD73-2EE164A9B262}";

        public const string WorkShiftEndTopic = "WorkShiftEnded 58768910-B245-4D93-AC32-6ADD9014345A";

        #endregion Messaging messages and identifiers

        /// <summary>
        /// The Service uses this property to indicate weather or not
        /// the locationrole status messaging topic shall be sent or not
        /// as part of the WorkShiftNotification. Clients may not rely on
        /// this information.
        /// </summary>
        public bool HasNonActivatedChanges { get; } = true;

        /// <summary>
        /// Only the first seven values go into the legacy Content encoding. Every other field
        /// exists only in the JSON form produced by JsonifyMe.
        /// </summary>
        [JsonConstructor]
        protected WorkShiftNotification(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId,
            IEnumerable<int> unavailableIntegrationIds = null,
            int? userId = null,
            string topic = null,
            IEnumerable<int> shiftActivationQueueIds = null,
            bool isActivatedInPartialMode = false,
            List<int> usersJustAddedToShift = null,
            List<int> usersJustRemovedFromShift = null,
            List<UserAndRoleIds> usersJustAssignedToRoles = null,
            List<UserAndRoleIds> usersJustUnassignedFromRoles = null,
            List<UserAssignTeamAndRoleIds> usersJustAssignedToTeamRole = null,
            List<UserAssignTeamAndRoleIds> usersJustUnassignedFromTeamRole = null,
            List<int> usersWithLocationChanges = null,
            bool hasNonActivatedChanges = false,
            bool noUnitRolesAffected = false,
            bool noLocationRolesAffected = false
        )
            : base(
                  timestamp,
                  topic,
                  AddSerializationIdentifier(
                      SerializationIdentifier,
                      Encode<int, byte[], string, int, int, IEnumerable<int>, IEnumerable<int>>(
                          workShiftId,
                          timestamp,
                          userAssignmentsVersion.ToString(),
                          assignmentAreaId,
                          organizationId,
                          unavailableIntegrationIds ?? new int[0],
                          shiftActivationQueueIds ?? new int[0]
                      )
                  )
              )
        {
            // The two integer id lists are copied into new lists and null becomes empty, so they
            // are never null. The change lists below are stored by reference and may stay null.
            WorkShiftId = workShiftId;
            UserAssignmentsVersion = userAssignmentsVersion;
            AssignmentAreaId = assignmentAreaId;
            OrganizationId = organizationId;
            UnavailableIntegrationIds = new List<int>(unavailableIntegrationIds ?? new int[0]);
            // Derived rather than passed in: any unavailable integration, for example ids {3},
            // marks the shift as partially activated.
            IsPartiallyActivated = UnavailableIntegrationIds.Count > 0;
            // A missing user becomes 0, which the factories other than Activated also pass
            // explicitly.
            UserId = userId ?? 0;
            ShiftActivationQueueIds = new List<int>(shiftActivationQueueIds ?? new int[0]);
            IsActivatedInPartialMode = isActivatedInPartialMode;
            HasNonActivatedChanges = hasNonActivatedChanges;
            NoUnitRolesAffected = noUnitRolesAffected;
            NoLocationRolesAffected = noLocationRolesAffected;
            UsersJustAddedToShift = usersJustAddedToShift;
            UsersJustRemovedFromShift = usersJustRemovedFromShift;
            UsersJustAssignedToRoles = usersJustAssignedToRoles;
            UsersJustUnassignedFromRoles = usersJustUnassignedFromRoles;
            UsersJustAssignedToTeamRole = usersJustAssignedToTeamRole;
            UsersJustUnassignedFromTeamRole = usersJustUnassignedFromTeamRole;
            UsersWithLocationChanges = usersWithLocationChanges;
            // Called last so the JSON snapshot sees every property assigned above.
            JsonifyMe();
        }

        /// <summary>
        /// Builds a notification from the given NotificationData
        /// </summary>
        public static WorkShiftNotification Parse(NotificationData data)
        {
            // JSON content is preferred because it carries all fields, including the change lists
            // and flags.
            if (!string.IsNullOrEmpty(data.JsonContent))
            {
                return UnJsonify<WorkShiftNotification>(data);
            }

            // Legacy path: the identifier is removed and the seven encoded terms are read in the
            // same order that Encode wrote them.
            var contentTermsWithoutId = TrimSerializationIdentifier(SerializationIdentifier, data.Content);
            var parsed = Parse<int, byte[], string, int, int, int[], int[]>(contentTermsWithoutId, nameof(WorkShiftNotification));
            // Only the seven encoded values survive this path. Topic, user, change lists and flags
            // take their defaults. Guid.Parse throws if the stored version text is malformed.
            return new WorkShiftNotification(parsed.Item1, parsed.Item2, Guid.Parse(parsed.Item3), parsed.Item4, parsed.Item5, parsed.Item6, shiftActivationQueueIds: parsed.Item7);
        }

        /// <summary>
        ///  Gets the Id of the WorkShift
        /// </summary>
        public int WorkShiftId { get; private set; }

        /// <summary>
        ///  Gets the version of the user assignments
        /// </summary>
        public Guid UserAssignmentsVersion { get; private set; }

        /// <summary>
        ///  Gets the id of the AssignmentArea
        /// </summary>
        public int AssignmentAreaId { get; private set; }

        /// <summary>
        ///  Gets the id of the organization which posted the message.
        /// </summary>
        public int OrganizationId { get; private set; }

        /// <summary>
        /// Gets wether the shift is activated partially
        /// </summary>
        public bool IsPartiallyActivated { get; }

        /// <summary>
        /// Gets the activation queue job ids associated with this shift whits might not have been processed yet.
        /// </summary>
        public List<int> ShiftActivationQueueIds { get; }

        /// <summary>
        ///  Ids of Interfaces which currently are unavailable.
        /// </summary>
        public List<int> UnavailableIntegrationIds { get; }

        /// <summary>
        ///  Id of the user who has saved or activated the shift
        /// </summary>
        public int UserId { get; }

        /// <summary>
        ///  Wether or not the shift was only partially activated
        /// </summary>
        public bool IsActivatedInPartialMode { get; }

        /// <summary>
        /// This flag tells if the shift has not unit role changes.
        /// </summary>
        public bool NoUnitRolesAffected { get; }

        /// <summary>
        /// This flag tells if the shift has not location role changes.
        /// </summary>
        public bool NoLocationRolesAffected { get; }

        /// <summary>
        /// List of user ids of users that have just been added to a shift. It doesn't contain the users of the shift previously
        /// </summary>
        public List<int> UsersJustAddedToShift { get; }

        /// <summary>
        /// List of user ids of users that have just been removed from a shift. It doesn't contain the users of the shift now
        /// </summary>
        public List<int> UsersJustRemovedFromShift { get; }

        /// <summary>
        /// List of UserAndRoleIds objects with user ids and roles ids of users that have just been assigned to roles of a shift.
        /// It doesn't contain the user-roles assignments that existed previously
        /// </summary>
        public List<UserAndRoleIds> UsersJustAssignedToRoles { get; }

        /// <summary>
        /// List of UserAndRoleIds objects with user ids and roles ids of users that have just been unassigned from roles of a shift.
        /// It doesn't contain the user-roles that remain for the shift
        /// </summary>
        public List<UserAndRoleIds> UsersJustUnassignedFromRoles { get; }

        /// <summary>
        /// List of UserAssignTeamAndRoleIds objects with user ids, assign teams roles ids when users have just been assigned into team roles of the shift.
        /// It doesn't contain the any user-role-team assignment existing previously
        /// </summary>
        public List<UserAssignTeamAndRoleIds> UsersJustAssignedToTeamRole { get; }

        /// <summary>
        /// List of UserAssignTeamAndRoleIds objects with user ids, assign teams roles ids when users have just been unassigned from team roles of the shift.
        /// It doesn't contain the any user-role-team assignment existing
        /// </summary>
        public List<UserAssignTeamAndRoleIds> UsersJustUnassignedFromTeamRole { get; }

        /// <summary>
        /// List of user ids with location changes. User received a grant or didn't but has chanced a role this user has within a shift
        /// </summary>
        public List<int> UsersWithLocationChanges { get; }

        /// <summary>
        /// The only factory that carries the acting user and the per-user change lists.
        /// HasNonActivatedChanges stays false here.
        /// </summary>
        public static WorkShiftNotification Activated(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId,
            IEnumerable<int> unavailableIntegrationIds,
            int? userId,
            IEnumerable<int> shiftActivationQueueIds,
            bool isActivatedInPartialMode = false,
            List<int> usersJustAddedToShift = null,
            List<int> usersJustRemovedFromShift = null,
            List<UserAndRoleIds> usersJustAssignedToRoles = null,
            List<UserAndRoleIds> usersJustUnassignedFromRoles = null,
            List<UserAssignTeamAndRoleIds> usersJustAssignedToTeamRole = null,
            List<UserAssignTeamAndRoleIds> usersJustUnassignedFromTeamRole = null,
            List<int> usersWithLocationChanges = null
        )
        {
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                unavailableIntegrationIds,
                userId,
                ActivatedTopic,
                shiftActivationQueueIds,
                isActivatedInPartialMode,
                usersJustAddedToShift,
                usersJustRemovedFromShift,
                usersJustAssignedToRoles,
                usersJustUnassignedFromRoles,
                usersJustAssignedToTeamRole,
                usersJustUnassignedFromTeamRole,
                usersWithLocationChanges
            );
        }

        /// <summary>
        /// Builds the notification that indicates that Active shift has been changed.
        /// </summary>
        /// <param name="workShiftId">Shift identifier</param>
        /// <param name="timestamp">Current timestamp of the shift</param>
        /// <param name="userAssignmentsVersion">Version of the Shift</param>
        /// <param name="assignmentAreaId">Assignment Area Identifier</param>
        /// <param name="organizationId">Organization Identifier</param>
        /// <param name="hasNonActivatedChanges">Indicates if this notification also carries messages for changes from single work shift assignments.</param>
        /// <param name="noUnitRolesAffected">Indicates if no unit roles are affected</param>
        /// <param name="noLocationRolesAffected">Indicates if no location roles are affected</param>
        public static WorkShiftNotification ActiveChanged(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId,
            bool hasNonActivatedChanges = true,
            bool noUnitRolesAffected = false,
            bool noLocationRolesAffected = false
        )
        {
            // HasNonActivatedChanges defaults to true here, unlike the constructor default of
            // false.
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                userId: 0,
                topic: ActiveChangedTopic,
                hasNonActivatedChanges: hasNonActivatedChanges,
                noUnitRolesAffected: noUnitRolesAffected,
                noLocationRolesAffected: noLocationRolesAffected
            );
        }

        /// <summary>
        /// Builds the notification that the shift has been changed.
        /// </summary>
        public static WorkShiftNotification Changed(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId,
            bool noUnitRolesAffected = false,
            bool noLocationRolesAffected = false)
        {
            // Always sets HasNonActivatedChanges to true; callers cannot turn it off.
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                userId: 0,
                topic: ChangedTopic,
                hasNonActivatedChanges: true,
                noUnitRolesAffected: noUnitRolesAffected,
                noLocationRolesAffected: noLocationRolesAffected
            );
        }

        public static WorkShiftNotification AutoActivationFailed(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId)
        {
            // Carries no user or change lists, only the shift identity, with
            // HasNonActivatedChanges set to true.
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                userId: 0,
                topic: AutoActivationFailedTopic,
                hasNonActivatedChanges: true
            );
        }

        public static WorkShiftNotification OverlapCleanupFailed(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId)
        {
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                userId: 0,
                topic: OverlapCleanupFailedTopic,
                hasNonActivatedChanges: true
            );
        }

        public static WorkShiftNotification EndShift(
            int workShiftId,
            byte[] timestamp,
            Guid userAssignmentsVersion,
            int assignmentAreaId,
            int organizationId)
        {
            // HasNonActivatedChanges is left at the constructor default of false for ended shifts.
            return new WorkShiftNotification(
                workShiftId,
                timestamp,
                userAssignmentsVersion,
                assignmentAreaId,
                organizationId,
                userId: 0,
                topic: WorkShiftEndTopic
            );
        }

        /// <summary>
        /// The ids are fixed at construction. AllowRoleChat is the only member that can be set
        /// afterwards.
        /// </summary>
        public class UserAndRoleIds
        {
            public UserAndRoleIds(int userId, int userRoleId, int assignmentRoleId)
            {
                UserId = userId;
                UserRoleId = userRoleId;
                AssignmentRoleId = assignmentRoleId;
            }

            public int UserId { get; }

            public int UserRoleId { get; }

            public int AssignmentRoleId { get; }

            public bool AllowRoleChat { get; set; }
        }

        /// <summary>
        /// Same shape as UserAndRoleIds plus the team id. Only AllowRoleChat is settable.
        /// </summary>
        public class UserAssignTeamAndRoleIds
        {
            public UserAssignTeamAndRoleIds(int userId, int assignTeamId, int userRoleId, int assignmentRoleId)
            {
                UserId = userId;
                AssignTeamId = assignTeamId;
                UserRoleId = userRoleId;
                AssignmentRoleId = assignmentRoleId;
            }

            public int UserId { get; }

            public int AssignTeamId { get; }

            public int UserRoleId { get; }

            public int AssignmentRoleId { get; }

            public bool AllowRoleChat { get; set; }
        }
    }
}
