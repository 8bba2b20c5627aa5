/*
 * Announces an update to the data mapping of one integration, identified by IntegrationId. Updated
 * builds the notification with UpdatedTopic, the constructor sets the id before calling JsonifyMe,
 * and Parse restores a notification through UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class EhrDataMappingNotification : EntityNotificationBase
	{
		public const string UpdatedTopic = "EhrDataMappingUpdated 265673ba-47b9-4c65-862d-d7881b663fc6";
		[JsonConstructor]
		protected EhrDataMappingNotification(int integrationId, string topic = default(string))
			: base(topic)
		{
			this.IntegrationId = integrationId;
			this.JsonifyMe();
		}
		public int IntegrationId { get; private set; }

		public static EhrDataMappingNotification Parse(NotificationData data)
		{
			return UnJsonify<EhrDataMappingNotification>(data);
		}

		public static EhrDataMappingNotification Updated(int integrationId)
		{
			return new EhrDataMappingNotification(integrationId, UpdatedTopic);
		}
	}
}
