using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Patient Information changed data.
    /// </summary>
    public class PatientInformationNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic logged when patient information(s) have been added.
        /// </summary>
        public const string AddedTopic = "PatientInformationAdded 73DCE4BD-B49F-4A23-A0A9-9CBE4A0057CC";

        /// <summary>
        /// Topic logged when patient information(s) have been updated.
        /// </summary>
        public const string UpdatedTopic = "PatientInformationUpdated E5605391-6209-4B2E-922B-7D02DC3150DC";

        /// <summary>
        /// Topic logged when patient information(s) have been deleted.
        /// </summary>
        public const string DeletedTopic = "PatientInformationDeleted 45A9E461-D6D3-4D29-A913-FED0D03266B6";

        /// <summary>
        /// Topic logged when cache has been refreshed.
        /// </summary>
        public const string CacheRefreshedTopic = "CacheRefreshedTopic 45A9E461-D6D3-4D29-A913-FED0D03266B6";

        /// <summary>
        /// Newtonsoft.Json binds JSON properties to these parameters by name, ignoring case, so
        /// renaming a parameter stops the matching property from being read back.
        /// </summary>
        [JsonConstructor]
        protected PatientInformationNotification(
            IEnumerable<string> patientInformationIds, IEnumerable<int> admittedLocationIds, string topic = null)
            : base(topic)
        {
            // Null id lists become empty lists, so readers can enumerate the ids without a null
            // check, both after a factory call and after parsing.
            PatientInformationIds = patientInformationIds.NullAsEmpty().ToList();
            // ToList takes a snapshot, so later changes to the caller's sequence do not reach the
            // notification or its JSON.
            AdmittedLocationIds = admittedLocationIds.NullAsEmpty().ToList();
            // JSON is produced last, after every property is set; moving this call earlier would
            // serialize unset values.
            JsonifyMe();
        }

        /// <summary>
        /// Patient information ids to be notified.
        /// </summary>
        public IEnumerable<string> PatientInformationIds { get; private set; }

        /// <summary>
        /// Admitted locations ids related to patient information(s).
        /// </summary>
        public IEnumerable<int> AdmittedLocationIds { get; private set; }

        /// <summary>
        /// Returns a parsed notification data of type <seealso cref="PatientInformationNotification"/>.
        /// </summary>
        /// <param name="data"><seealso cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <seealso cref="PatientInformationNotification"/>.</returns>
        public static PatientInformationNotification Parse(NotificationData data)
        {
            // Parsing goes through the JsonConstructor above, so the null-to-empty rule also holds
            // for parsed instances.
            return UnJsonify<PatientInformationNotification>(data);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with PatientInformationChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="patientInformationIds">Patient information ids to be notified.</param>
        /// <param name="admittedLocationIds">Admitted locations ids to be notified.</param>
        /// <returns><seealso cref="PatientInformationNotification"/> notification instance</returns>
        public static PatientInformationNotification Added(IEnumerable<string> patientInformationIds, IEnumerable<int> admittedLocationIds)
        {
            return new PatientInformationNotification(patientInformationIds, admittedLocationIds, AddedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with PatientInformationChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="patientInformationIds">Patient information ids to be notified.</param>
        /// <param name="admittedLocationIds">Admitted locations ids to be notified.</param>
        /// <returns><seealso cref="PatientInformationNotification"/> notification instance</returns>
        public static PatientInformationNotification Updated(IEnumerable<string> patientInformationIds, IEnumerable<int> admittedLocationIds)
        {
            return new PatientInformationNotification(patientInformationIds, admittedLocationIds, UpdatedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with PatientInformationChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="patientInformationIds">Patient information ids to be notified.</param>
        /// <param name="admittedLocationIds">Admitted locations ids to be notified.</param>
        /// <returns><seealso cref="PatientInformationNotification"/> notification instance</returns>
        public static PatientInformationNotification Deleted(IEnumerable<string> patientInformationIds, IEnumerable<int> admittedLocationIds)
        {
            return new PatientInformationNotification(patientInformationIds, admittedLocationIds, DeletedTopic);
        }

        /// <summary>
        /// Creates notification for cache refreshed.
        /// </summary>
        /// <param name="patientInformationIds">Patient information ids to be notified.</param>
        /// <param name="admittedLocationIds">Admitted locations ids to be notified.</param>
        /// <returns><seealso cref="PatientInformationNotification"/> notification instance.</returns>
        public static PatientInformationNotification CacheRefreshed(
            IEnumerable<string> patientInformationIds, IEnumerable<int> admittedLocationIds)
        {
            // The cache-refresh topic ends in the same GUID as DeletedTopic, so only the text
            // before the space tells the two topics apart.
            return new PatientInformationNotification(patientInformationIds, admittedLocationIds, CacheRefreshedTopic);
        }
    }
}
