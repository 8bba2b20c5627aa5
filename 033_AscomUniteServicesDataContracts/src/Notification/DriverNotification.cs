/*
 * Announces that one driver was updated. Updated builds the notification, the constructor stores
 * DriverId before calling JsonifyMe, and Parse rebuilds a notification from its NotificationData
 * through UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class DriverNotification : EntityNotificationBase
	{
		public const string UpdatedTopic = "DriverUpdated D201C1CA-DE21-4E09-9A6A-5BBBE3565F37";

		[JsonConstructor]
		protected DriverNotification(int driverId, string topic = default(string))
			: base(topic)
		{
			this.DriverId = driverId;
			this.JsonifyMe();
		}

		public int DriverId { get; private set; }

		public static DriverNotification Parse(NotificationData data)
		{
			return UnJsonify<DriverNotification>(data);
		}


		public static DriverNotification Updated(int driverId)
		{
			return new DriverNotification(driverId, UpdatedTopic);
		}

	}
}
