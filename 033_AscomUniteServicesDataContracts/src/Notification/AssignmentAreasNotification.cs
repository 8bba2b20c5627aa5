using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Notification about several assignment areas at once, keyed by topic alone with no timestamp.
    /// It is currently built only for competence credential conflicts.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AssignmentAreasNotification : EntityNotificationBase
    {
        #region Constants
        public const string CompetenceCredentialsConflictTopic =   "CompetenceCredentialsConflict CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string UserEntityType =                       "User";
        public const string UserRoleEntityType =                   "UserRole";
        public const string CompetenceCredentialEntityType =       "CompetenceCredential";
        public const string ApplicationSettingEntityType =         "ApplicationSetting";

        /// <summary>
        /// The factory checks against this set. The array is a public mutable field, so any change
        /// to its contents also changes what the factory accepts.
        /// </summary>
        public static string[] ValidEntityTypes = {
             UserEntityType, UserRoleEntityType, CompetenceCredentialEntityType, ApplicationSettingEntityType
        };
        #endregion

        #region Constructors
        /// <summary>
        /// A null input collection becomes an empty array, so the three arrays are never null.
        /// changedEntityType may stay null.
        /// </summary>
        [JsonConstructor]
        protected AssignmentAreasNotification(string topic, IEnumerable<int> assignmentAreaIds, IEnumerable<int> organizationIds, 
            string changedEntityType = null, params string[] changedEntityIdentifiers)
            : base(topic)
        {
            // The ToArray copy means later changes to the caller's sequence do not reach the
            // notification.
            AssignmentAreaIds = (assignmentAreaIds != null ? assignmentAreaIds.ToArray() : null) ?? new int[0];
            OrganizationIds = (organizationIds != null ? organizationIds.ToArray() : null) ?? new int[0];
            ChangedEntityType = changedEntityType;
            ChangedEntityIdentifiers = (changedEntityIdentifiers != null ? changedEntityIdentifiers.ToArray() : null) ?? new string[0];
            JsonifyMe();
        }
        #endregion

        /// <summary>
        /// Primary keys of modified assignment area
        /// </summary>
        [JsonProperty]
        public int[] AssignmentAreaIds { get; private set; }

        /// <summary>
        /// Primary keys of modified assignment areas organizations
        /// </summary>
        [JsonProperty]
        public int[] OrganizationIds { get; private set; }

        /// <summary>
        /// Entity type that changed causing this competence credentials conflict
        /// </summary>
        [JsonProperty]
        public string ChangedEntityType { get; private set; }

        /// <summary>
        /// Identifiers that changed causing this competence credentials conflict
        /// </summary>
        [JsonProperty]
        public string[] ChangedEntityIdentifiers { get; private set; }

        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static new AssignmentAreasNotification Parse(NotificationData data)
        {
            return EntityNotificationBase.UnJsonify<AssignmentAreasNotification>(data);
        }

        /// <summary>
        /// Creates an AssignmentAreaNotification for the CompetenceCredentialsConflictTopic
        /// </summary>
        /// <param name="assignmentAreaIds">Primary keys of modified assignment areas</param>
        /// <param name="organizationIds">Primary keys of modified assignment areas organizations</param>
        /// <param name="changedEntityType">Entity type that changed causing this competence credentials conflict</param>
        /// <param name="changedEntityIdentifiers">Identifiers that changed causing this competence credentials conflict</param>
        /// <returns>AssignmentAreaNotification</returns>
        public static AssignmentAreasNotification CompetenceCredentialsConflict(IEnumerable<int> assignmentAreaIds, IEnumerable<int> organizationIds, 
            string changedEntityType, params string[] changedEntityIdentifiers)
        {
            // Rejects any type outside ValidEntityTypes before anything is built. Calls that go
            // straight to the constructor skip this check.
            if (!changedEntityType.In(ValidEntityTypes))
            {
                throw new System.ArgumentException("Programming error - unexpected value for changedEntityType: " + changedEntityType);
            }
            return new AssignmentAreasNotification(CompetenceCredentialsConflictTopic, assignmentAreaIds, organizationIds, changedEntityType: changedEntityType, changedEntityIdentifiers: changedEntityIdentifiers);
        }
    }
}
