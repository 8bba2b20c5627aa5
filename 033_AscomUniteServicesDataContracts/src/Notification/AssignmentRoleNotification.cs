using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Carries a batch of role ids for one assignment area, with no timestamp.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AssignmentRoleNotification : EntityNotificationBase
    {
        public const string AssignmentRoleAddedTopic = "AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E";
        public const string AssignmentRoleUpdatedTopic = "AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9";
        public const string AssignmentRoleDeletedTopic = "AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F";

        /// <summary>
        /// assignmentRoleIds must not be null, because ToList throws on null. The two optional
        /// lists stay null when not given rather than becoming empty.
        /// </summary>
        [JsonConstructor]
        public AssignmentRoleNotification(int assignmentAreaId, IEnumerable<int> assignmentRoleIds, 
            string topic = null, IEnumerable<int> assignmentRoleTypes = null, IEnumerable<int> userIdsAffectedByNameOrVoiceNumberChange = null)
            : base(topic)
        {
            AssignmentAreaId  = assignmentAreaId;
            AssignmentRoleIds = assignmentRoleIds.ToList();
            AssignmentRoleTypes = assignmentRoleTypes != null ? assignmentRoleTypes.ToList() : null;
            UserIdsAffectedByNameOrVoiceNumberChange = userIdsAffectedByNameOrVoiceNumberChange != null ? userIdsAffectedByNameOrVoiceNumberChange.ToList() : null;
            JsonifyMe();
        }

        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>AssignmentRoleNotification</returns>
        public static new AssignmentRoleNotification Parse(NotificationData data)
        {
            return EntityNotificationBase.UnJsonify<AssignmentRoleNotification>(data);
        }
      
        /// <summary>
        /// The ids of the assignment role.
        /// </summary>
        [JsonProperty]
        public List<int> AssignmentRoleIds { get; private set; }

        /// <summary>
        /// The role type of the assignment role.
        /// </summary>
        [JsonProperty]
        public List<int> AssignmentRoleTypes { get; private set; }

        /// <summary>
        /// Filled only by Updated. It holds the users whose assigned name or voice number changed,
        /// and is null otherwise.
        /// </summary>
        [JsonProperty]
        public List<int> UserIdsAffectedByNameOrVoiceNumberChange { get; private set; }

        /// <summary>
        /// The id of the assignment area that the role is restricted to.
        /// </summary>
        [JsonProperty]
        public int AssignmentAreaId { get; private set; }

        #region Factory methods

        /// <summary>
        /// Creates an AssignmentRoleNotification for the assignment role added topic
        /// </summary>
        /// <param name="assignmentAreaId">The id of the assignment area that the role is restricted to.</param>
        /// <param name="assignmentRoleIds">The assignment role ids for which the notification was made.</param>
        /// <param name="assignmentRoleTypes">AssignmentRoles affected role k.</param>
        /// <returns></returns>
        public static AssignmentRoleNotification Added(int assignmentAreaId, IEnumerable<int> assignmentRoleTypes = null, params int[] assignmentRoleIds)
        {
            // assignmentRoleTypes comes before the params array of ids, so a caller who wants to
            // pass ids but no types must pass null or a named argument first.
            return new AssignmentRoleNotification(assignmentAreaId, assignmentRoleIds, AssignmentRoleNotification.AssignmentRoleAddedTopic, assignmentRoleTypes);
        }

        /// <summary>
        /// Creates an AssignmentRoleNotification for the assignment role updated topic
        /// </summary>
        /// <param name="assignmentAreaId">The id of the assignment area that the role is restricted to.</param>
        /// <param name="assignmentRoleIds">The assignment role ids for which the notification was made.</param>
        /// <param name="assignmentRoleTypes">AssignmentRoles affected role k.</param>
        /// <param name="userIdsAffectedByNameOrVoiceNumberChange">Which USERS of AssignmentRole group are affected by the change. Used when updating assigned name cache in Dispatch.WebApi.Unite.DataAccess.VerifiedResponsibility </param>
        /// <returns></returns>
        public static AssignmentRoleNotification Updated(int assignmentAreaId, IEnumerable<int> assignmentRoleTypes = null,
            IEnumerable<int> userIdsAffectedByNameOrVoiceNumberChange = null, params int[] assignmentRoleIds)
        {
           // Passing no ids gives an empty list, not null, because params always supplies an
           // array.
           return new AssignmentRoleNotification(assignmentAreaId, assignmentRoleIds, AssignmentRoleNotification.AssignmentRoleUpdatedTopic, assignmentRoleTypes, userIdsAffectedByNameOrVoiceNumberChange);
        }

        /// <summary>
        /// Creates an AssignmentRoleNotification for the assignment role deleted topic
        /// </summary>
        /// <param name="assignmentAreaId">The id of the assignment area that the role is restricted to.</param>
        /// <param name="assignmentRoleIds">The assignment role ids for which the notification was made.</param>
        /// <param name="assignmentRoleTypes">AssignmentRoles affected role k.</param>
        /// <returns></returns>
        public static AssignmentRoleNotification Deleted(int assignmentAreaId, IEnumerable<int> assignmentRoleTypes = null, params int[] assignmentRoleIds)
        {
            return new AssignmentRoleNotification(assignmentAreaId, assignmentRoleIds, AssignmentRoleNotification.AssignmentRoleDeletedTopic, assignmentRoleTypes);
        }        

        #endregion
    }
}
