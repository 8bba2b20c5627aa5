/*
 * Signals that a swing operation, identified by a location id and an organization id, was added,
 * updated or deleted. The protected JsonConstructor stores both ids and calls JsonifyMe. The
 * factories supply the topic, and Parse rebuilds an instance through UnJsonify.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class SwingOperationNotification : EntityNotificationBase
	{
		public const string AddedTopic = "SwingOperationAdded BB2DBF8F-EB97-4A0D-B46C-F4C5D220B907";
		public const string UpdatedTopic = "SwingOperationUpdated 867F3C4A-F923-4943-ACA7-CED78AEF0353";
		public const string DeletedTopic = "SwingOperationDeleted C92613FF-9F7C-4A2C-8300-FD3D7DC61893";

		[JsonConstructor]
		protected SwingOperationNotification(int locationId, int organizationId, string topic = null)
			: base(topic)
		{
			LocationId = locationId;
			OrganizationId = organizationId;

			JsonifyMe();
		}

		public static SwingOperationNotification Parse(NotificationData data) => UnJsonify<SwingOperationNotification>(data);

		public int LocationId
		{
			get;
			private set;
		}

		public int OrganizationId
		{
			get;
			private set;
		}

		/// <summary>
		/// All three factories take the same pair of ids and differ only in topic. No timestamp is
		/// involved, so deletion needs no placeholder value.
		/// </summary>
		public static SwingOperationNotification Added(int locationId, int organizationId) => new SwingOperationNotification(locationId, organizationId, AddedTopic);
		public static SwingOperationNotification Updated(int locationId, int organizationId) => new SwingOperationNotification(locationId, organizationId, UpdatedTopic);
		public static SwingOperationNotification Deleted(int locationId, int organizationId) => new SwingOperationNotification(locationId, organizationId, DeletedTopic);
	}
}
