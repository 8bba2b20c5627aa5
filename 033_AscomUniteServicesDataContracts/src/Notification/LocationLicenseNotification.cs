using System.Collections.Generic;
using System.Linq;

using Ascom.Unite.UtilityLibrary.Extensions;

using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Reports license allocation for one integration: total amount, allocated overall and
    /// allocated to that integration.
    /// </summary>
    public class LocationLicenseNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for Location license allocation notifications.
        /// </summary>
        /// <value>
        /// <b>EmtityLocationLicense</b> topic GUID: 44fc4286-ba64-43f2-81cd-b6ce3fa95662
        /// </value>
        public const string LocationLicenseAllocationUpdatedTopic = "LocationLicenseAllocationUpdated 44FC4286-BA64-43F2-81CD-B6CE3FA95662";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        [JsonConstructor]
        protected LocationLicenseNotification(int integrationId, string licenseType, int licensesAmount, int licensesAllocated,
            int currentIntegrationLicensesAllocated, IEnumerable<int> organizationIds = null, string topic = null)
            : base(topic)
        {
            IntegrationId = integrationId;
            LicenseType = licenseType;
            LicensesAmount = licensesAmount;
            LicensesAllocated = licensesAllocated;
            // Counts are stored as given, with no check that allocations stay within
            // LicensesAmount.
            CurrentIntegrationLicensesAllocated = currentIntegrationLicensesAllocated;
            // A null organization list is stored as an empty list.
            OrganizationIds = organizationIds.NullAsEmpty().ToList();
            // Last in the constructor so all the counts are in the JSON.
            JsonifyMe();
        }

        public static LocationLicenseNotification Parse(NotificationData data)
        {
            return UnJsonify<LocationLicenseNotification>(data);
        }

        /// <summary>
        /// Creates a notification which indicates an update of a Location entity.
        /// </summary>
        /// <param name="integrationdId">The integrationd id.</param>
        /// <param name="licenseType"> Type of the license.</param>
        /// <param name="licensesAmount">The licenses amount.</param>
        /// <param name="licensesAllocated">The licenses allocated.</param>
        /// <param name="currentIntegrationLicensesAllocated">The current integration licenses allocated.</param>
        /// <param name="organisations">The organisations.</param>
        /// <returns>The <see cref="LocationLicenseNotification"/> Allocation updated notification.</returns>
        public static LocationLicenseNotification UpdatedLicenseAllocation(int integrationdId, string licenseType, int licensesAmount,
            int licensesAllocated, int currentIntegrationLicensesAllocated, IEnumerable<int> organisations = null)
        {
            // Always uses the allocation topic; it is the only topic of this class.
            return new LocationLicenseNotification(integrationdId, licenseType, licensesAmount,
                licensesAllocated, currentIntegrationLicensesAllocated, organisations, LocationLicenseAllocationUpdatedTopic);
        }

        public int IntegrationId { get; private set; }

        public IEnumerable<int> OrganizationIds { get; private set; }

        public string LicenseType { get; private set; }

        public int LicensesAmount { get; private set; }

        public int LicensesAllocated { get; private set; }

        public int CurrentIntegrationLicensesAllocated { get; private set; }
    }
}
