/*
 * Announces changes tied to a site id, with a timestamp byte array. The changes are the site being
 * added, updated or deleted, its organizations or locations being refreshed, or
 * location-to-organization links being updated. The protected constructor, which Newtonsoft.Json
 * can still use through JsonConstructor, sets SiteId and then calls JsonifyMe. The static
 * factories differ only in the topic they pass.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class SiteNotification : TimeStampEntityNotification
    {
		public const string AddedTopic = "SiteAdded B490DFA9-C3C0-4F54-B46E-B3A2C5006C9D";
		public const string UpdatedTopic = "SiteUpdated 06F8CB74-1C8A-4580-91BF-4441A1E25801";
	    public const string DeletedTopic = "SiteDeleted 9A5803E5-3F74-4B9A-B588-BF6C56EBBD4A";

		public const string OrganizationsRefreshedTopic = "OrganizationsRefreshed 97A44693-7F85-47EC-A5FD-8031427A4735";
		public const string LocationsRefreshedTopic = "LocationsRefreshed B829C435-30B1-41E8-BF99-01EFDF0FED80";

        public const string LocationToOrganizationUpdatedTopic = "LocationToOrganizationUpdated C698B5B5-592E-41CF-9BF3-5AD845A4EA26";

        [JsonConstructor]
        protected SiteNotification(int siteId, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
			SiteId = siteId;

			JsonifyMe();
		}

		public int SiteId
		{
			get;
			private set;
		}

		public static SiteNotification Parse(NotificationData data) => UnJsonify<SiteNotification>(data);

		public static SiteNotification Added(int siteId, byte[] timestamp) => new SiteNotification(siteId, timestamp, AddedTopic);
		public static SiteNotification Updated(int siteId, byte[] timestamp) => new SiteNotification(siteId, timestamp, UpdatedTopic);
	    /// <summary>
	    /// Deleted needs no timestamp and passes an empty byte array.
	    /// </summary>
	    public static SiteNotification Deleted(int siteId) => new SiteNotification(siteId, new byte[0], DeletedTopic);

		/// <summary>
		/// Refresh and link updates are keyed by the site id, not by an organization or location
		/// id, so the payload names only the site.
		/// </summary>
		public static SiteNotification OrganizationsRefreshed(int siteId, byte[] timestamp) => new SiteNotification(siteId, timestamp, OrganizationsRefreshedTopic);
		public static SiteNotification LocationsRefreshed(int siteId, byte[] timestamp) => new SiteNotification(siteId, timestamp, LocationsRefreshedTopic);

		public static SiteNotification LocationToOrganizationUpdated(int siteId, byte[] timestamp) => new SiteNotification(siteId, timestamp, LocationToOrganizationUpdatedTopic);
    }
}
