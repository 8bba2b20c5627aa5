using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// License messages: a plain update with no data, or a utilization change with its counts.
    /// </summary>
    public class LicenseNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for license update notifications.
        /// </summary>
        /// <value>
        /// <b>License</b> topic GUID: c2655706-972c-4495-85c9-97ffc124f6e0
        /// </value>
        public const string UpdatedTopic = "LicenseUpdated c2655706-972c-4495-85c9-97ffc124f6e0";

        /// <summary>
        /// Specifies the topic used for license utilization changed notifications.
        /// </summary>
        /// <value>
        /// <b>LicenseUtilization</b> topic GUID: c2655706-972c-4495-85c9-97ffc124f6e0
        /// </value>
        public const string UtilizationChangedTopic = "LicenseUtilizationChanged c2655706-972c-4495-85c9-97ffc124f6e0";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        protected LicenseNotification(int licenseId, string topic = null)
            : base(topic, content: AddSerializationIdentifier("{e64519af-6566-4f42-bd51-8dc4929145fa}", Encode(licenseId)))
        {
            // This constructor also fills Content in the older "identifier:value" format, unlike
            // the utilization constructor.
            LicenseId = licenseId;
            JsonifyMe();
        }

        /// <summary>
        /// The longer constructor is the one used for JSON, so the JSON must hold all five values.
        /// </summary>
        [JsonConstructor]
        protected LicenseNotification(int licenseId, string softwareType, string licenseKey, int consumedCount, int siteId, string topic = null)
            : base(topic)
        {
            LicenseId = licenseId;
            SoftwareType = softwareType;
            LicenseKey = licenseKey;
            ConsumedCount = consumedCount;
            SiteId = siteId;
            JsonifyMe();
        }

        public int LicenseId { get; private set; }

        public string SoftwareType { get; private set; }

        public string LicenseKey { get; private set; }

        public int ConsumedCount { get; private set; }

        public int SiteId { get; private set; }

        public static LicenseNotification Parse(NotificationData data)
        {
            return UnJsonify<LicenseNotification>(data);
        }

        /// <summary>
        /// Creates a notification which indicates an update of a license entity.
        /// </summary>
        /// <returns>The <see cref="LicenseNotification"/> with the above mentioned information.</returns>
        public static LicenseNotification Updated()
        {
            // The license id is always 0 here; the topic alone says licenses changed.
            return new LicenseNotification(0, UpdatedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates an update of a license utilization entity.
        /// </summary>
        /// <param name="softwareType">The software type.</param>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="consumedCount">The consumed count.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <returns>The <see cref="LicenseNotification"/> with the above mentioned information.</returns>
        public static LicenseNotification UtilizationChanged(string softwareType, string licenseKey, int consumedCount, int siteId)
        {
            // License id is 0 here too; the utilization data is in the other fields.
            return new LicenseNotification(0, softwareType, licenseKey, consumedCount, siteId, UtilizationChangedTopic);
        }
    }
}
