/*
 * Announces that the categories of one site were refreshed. Refreshed builds the notification with
 * RefreshedTopic and the site id, the constructor sets SiteId before calling JsonifyMe, and Parse
 * reads one back through UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class CategoryNotification : EntityNotificationBase
	{
		public const string RefreshedTopic = "Cateogories updated 34AFE3E8-2230-4C48-B1E1-C6EC8813C58B";

		[JsonConstructor]
		protected CategoryNotification(int siteId, string topic = default(string))
			: base(topic)
		{
			this.SiteId = siteId;
			this.JsonifyMe();
		}

		public static CategoryNotification Parse(NotificationData data)
		{
			return UnJsonify<CategoryNotification>(data);
		}
		public int SiteId { get; private set; }

		public static CategoryNotification Refreshed(int siteId)
		{
			return new CategoryNotification(siteId, RefreshedTopic);
		}
	}
}
