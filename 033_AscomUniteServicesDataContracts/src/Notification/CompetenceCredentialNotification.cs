/*
 * Carries changes to competence credentials in two shapes. Added, Updated and Deleted report
 * credential ids together with the user roles and assignment areas they affect. AddedUser and
 * DeletedUser report credential ids for one user, plus a dynamic flag. All five factories feed the
 * one constructor, which is also the JSON constructor, so built and deserialized notifications get
 * the same null handling.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class CompetenceCredentialNotification : EntityNotificationBase
    {
        public const string AddedTopic = "CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                            UpdatedTopic = "CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                            DeletedTopic = "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                            AddedUserTopic = "CompetenceCredentialUserAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                            DeletedUserTopic = "CompetenceCredentialUserDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

        /// <summary>
        /// Each null collection argument becomes an empty array, so the three array properties are
        /// never null once this constructor returns; JsonifyMe runs only after all five properties
        /// are set.
        /// </summary>
        [JsonConstructor]
        protected CompetenceCredentialNotification(
            IEnumerable<int> competenceCredentialIds,
            string topic = default(string),
            int? userId = default(int?),
            bool isDynamic = default(bool),
            IEnumerable<int> affectedUserRoleIds = default(IEnumerable<int>),
            IEnumerable<int> affectedAssignmentAreaIds = default(IEnumerable<int>))
            : base(topic)
        {
            this.CompetenceCredentialIds = competenceCredentialIds?.ToArray() ?? new int[] { };
            this.UserId = userId;
            this.IsDynamic = isDynamic;
            this.AffectedUserRoleIds = affectedUserRoleIds?.ToArray() ?? new int[] { };
            this.AffectedAssignmentAreaIds = affectedAssignmentAreaIds?.ToArray() ?? new int[] { };
            this.JsonifyMe();
        }

        public int[] CompetenceCredentialIds { get; private set; }

        public int[] AffectedUserRoleIds { get; private set; }

        public int[] AffectedAssignmentAreaIds { get; private set; }

        public int? UserId { get; private set; }

        public bool IsDynamic { get; set; }

        public static CompetenceCredentialNotification Parse(NotificationData data)
        {
            return UnJsonify<CompetenceCredentialNotification>(data);
        }


        /// <summary>
        /// The named arguments skip userId and isDynamic, which leaves UserId null and IsDynamic
        /// false. Calling Added(roles, areas) with no ids gives an empty CompetenceCredentialIds
        /// array.
        /// </summary>
        public static CompetenceCredentialNotification Added(
            IEnumerable<int> affectedUserRoleIds,
            IEnumerable<int> affectedAssignmentAreaIds,
            params int[] competenceCredentialIds)
        {
            return new CompetenceCredentialNotification(
                competenceCredentialIds,
                AddedTopic,
                affectedUserRoleIds: affectedUserRoleIds,
                affectedAssignmentAreaIds: affectedAssignmentAreaIds);
        }

        /// <summary>
        /// Maps its arguments the same way as Added; only the topic differs.
        /// </summary>
        public static CompetenceCredentialNotification Updated(
            IEnumerable<int> affectedUserRoleIds,
            IEnumerable<int> affectedAssignmentAreaIds,
            params int[] competenceCredentialIds)
        {
            return new CompetenceCredentialNotification(
                competenceCredentialIds,
                UpdatedTopic,
                affectedUserRoleIds: affectedUserRoleIds,
                affectedAssignmentAreaIds: affectedAssignmentAreaIds);
        }

        /// <summary>
        /// Maps its arguments the same way as Added, under DeletedTopic.
        /// </summary>
        public static CompetenceCredentialNotification Deleted(
            IEnumerable<int> affectedUserRoleIds,
            IEnumerable<int> affectedAssignmentAreaIds,
            params int[] competenceCredentialIds)
        {
            return new CompetenceCredentialNotification(
                competenceCredentialIds,
                DeletedTopic,
                affectedUserRoleIds: affectedUserRoleIds,
                affectedAssignmentAreaIds: affectedAssignmentAreaIds);
        }

        /// <summary>
        /// Example: AddedUser(7, true, 3, 4) gives CompetenceCredentialIds [3, 4], UserId 7 and
        /// IsDynamic true. AffectedUserRoleIds and AffectedAssignmentAreaIds are empty because no
        /// role or area sequences are passed.
        /// </summary>
        public static CompetenceCredentialNotification AddedUser(
            int userId,
            bool isDynamic,
            params int[] competenceCredentialIds)
        {
            return new CompetenceCredentialNotification(
                competenceCredentialIds,
                AddedUserTopic,
                userId,
                isDynamic);
        }

        /// <summary>
        /// Mirrors AddedUser under DeletedUserTopic; the affected role and area arrays stay empty
        /// here too.
        /// </summary>
        public static CompetenceCredentialNotification DeletedUser(
            int userId,
            bool isDynamic,
            params int[] competenceCredentialIds)
        {
            return new CompetenceCredentialNotification(
                competenceCredentialIds,
                DeletedUserTopic,
                userId,
                isDynamic);
        }
    }
}
