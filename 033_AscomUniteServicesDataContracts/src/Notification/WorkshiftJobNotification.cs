/*
 * Carries an assignment area id and a list of job ids under an added or a deleted topic. The
 * factories pick the topic, the constructor copies the ids and calls JsonifyMe, and Parse restores
 * the message from JSON.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public class WorkshiftJobNotification : EntityNotificationBase
    {
        public const string AddedTopic = "WorkshiftJobNotificationAdded 12705DA8-21D8-4C13-A0B8-3EDB8DC36FB2";
        public const string DeletedTopic = "WorkshiftJobNotificationDeleted B289F2E7-193F-420E-A2F3-AFB314B85C21";

        /// <summary>
        /// Json.NET calls this when deserializing and matches assignmentAreaId and jobIds to the
        /// properties of the same names.
        /// </summary>
        [JsonConstructor]
        protected WorkshiftJobNotification(int assignmentAreaId, IEnumerable<int> jobIds, string topic = null)
            : base(topic)
        {
            this.AssignmentAreaId = assignmentAreaId;
            // ToList copies the ids. A null jobIds throws ArgumentNullException, and an empty
            // sequence gives an empty list.
            this.JobIds = jobIds.ToList();

            this.JsonifyMe();
        }

        public IEnumerable<int> JobIds { get; private set; }

        public int AssignmentAreaId { get; private set; }

        public static WorkshiftJobNotification Parse(NotificationData data)
        {
            return UnJsonify<WorkshiftJobNotification>(data);
        }

        public static WorkshiftJobNotification Added(int assignmentAreaId, IEnumerable<int> jobIds)
        {
            return new WorkshiftJobNotification(assignmentAreaId, jobIds, AddedTopic);
        }

        public static WorkshiftJobNotification Deleted(int assignmentAreaId, IEnumerable<int> jobIds)
        {
            return new WorkshiftJobNotification(assignmentAreaId, jobIds, DeletedTopic);
        }
    }
}
