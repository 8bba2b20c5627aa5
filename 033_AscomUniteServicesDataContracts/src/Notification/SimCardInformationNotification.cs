/*
 * Announces that a SIM card information record with a given id was added, updated or deleted,
 * together with a timestamp byte array handed to TimeStampEntityNotification. The constructor is
 * protected, so code outside subclasses creates instances through the three factories, which
 * select the topic, and reads one back with Parse.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class SimCardInformationNotification : TimeStampEntityNotification
    {
		public const string AddedTopic = "SimCardInformationAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E";
		public const string UpdatedTopic = "SimCardInformationUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
		public const string DeletedTopic = "SimCardInformationDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

        [JsonConstructor]
        protected SimCardInformationNotification(int simCardInformationId, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
            SimCardInformationId = simCardInformationId;
			JsonifyMe();
		}

		public int SimCardInformationId
		{
			get;
			private set;
		}

		public static SimCardInformationNotification Parse(NotificationData data) => UnJsonify<SimCardInformationNotification>(data);

		public static SimCardInformationNotification Added(int simCardInformationId, byte[] timestamp) => new SimCardInformationNotification(simCardInformationId, timestamp, AddedTopic);
		public static SimCardInformationNotification Updated(int SimCardInformationId, byte[] timestamp) => new SimCardInformationNotification(SimCardInformationId, timestamp, UpdatedTopic);
		/// <summary>
		/// Deleted takes no timestamp and supplies an empty byte array in its place.
		/// </summary>
		public static SimCardInformationNotification Deleted(int SimCardInformationId) => new SimCardInformationNotification(SimCardInformationId, new byte[0], DeletedTopic);
    }
}
