/*
 * Wraps a source need id in a notification whose topic marks the need as added, updated or
 * deleted. The factories pick the topic, and Parse restores an instance through UnJsonify.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class SourceNeedNotification : EntityNotificationBase
    {
		public const string SourceNeedAddedTopic = "SourceNeedAdded A94B35FC-7447-46E0-BC3C-A1FA3942CA9B";
		public const string SourceNeedUpdatedTopic = "SourceNeedUpdated 7DAC8DCA-AD0F-44C8-BE38-0CC153FC3D77";
		public const string SourceNeedDeletedTopic = "SourceNeedDeleted 410B6403-C254-4363-8228-0D020D03E75E";

		/// <summary>
		/// Both parameters are required here, with no null default for topic. JSON property names
		/// must match sourceNeedId and topic for deserialization to bind them.
		/// </summary>
		[JsonConstructor]
		public SourceNeedNotification(int sourceNeedId, string topic)
			: base(topic)
		{
			SourceNeedId = sourceNeedId;
			JsonifyMe();
		}

		public int SourceNeedId
		{
			get;
			private set;
		}

		public static SourceNeedNotification Parse(NotificationData data) => UnJsonify<SourceNeedNotification>(data);

		public static SourceNeedNotification Added(int needId) => new SourceNeedNotification(needId, SourceNeedAddedTopic);
		public static SourceNeedNotification Updated(int needId) => new SourceNeedNotification(needId, SourceNeedUpdatedTopic);
		public static SourceNeedNotification Deleted(int needId) => new SourceNeedNotification(needId, SourceNeedDeletedTopic);
	}
}
