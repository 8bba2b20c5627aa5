using System.Collections.Generic;

using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Notification which indicates to log out all devices associated with the specified user id.
    /// </summary>
    public class ForceLogoutNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for force logout requested notifications.
        /// </summary>
        /// <value>
        /// <b>ForceLogout</b> topic GUID: 7b7c03ac-32a7-47d5-a6eb-9c883cbbc9cf
        /// </value>
        public const string RequestedTopic = "ForceLogoutRequested 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF";

        /// <summary>
        /// Specifies the topic used for force logout acknowledged notifications.
        /// </summary>
        /// <value>
        /// <b>ForceLogout</b> topic GUID: 7b7c03ac-32a7-47d5-a6eb-9c883cbbc9cf
        /// </value>
        public const string AcknowledgedTopic = "ForceLogoutAcknowledged 3B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        public enum AcknowledgeStatusEnum
        {
            /// <summary>
            /// Numeric values follow HTTP-like codes; NotSet is used by Requested, before any
            /// answer exists.
            /// </summary>
            NotSet = 0,
            Accepted = 200,
            Rejected = 400
        }

        public enum DeviceLogoutStatus
        {
            Unknown = 0,
            LoggedOut = 1,
            NotReachable = 2,
        }

        /// <summary>
        /// Per-device outcome reported back in an acknowledgement.
        /// </summary>
        public class DeviceResult
        {
            public string SessionId { get; set; }
            public DeviceLogoutStatus DeviceStatus { get; set; }
            public string DeviceIdentifier { get; set; }
            public string Platform { get; set; }
            public string Model { get; set; }
            public string NumberAddress { get; set; }
            public string Service { get; set; }
        }

        /// <summary>
        /// Public, unlike the other notifications, so this type can also be built directly and not
        /// only through Requested or Acknowledged.
        /// </summary>
        [JsonConstructor]
        public ForceLogoutNotification(int userId, AcknowledgeStatusEnum acknowledgeStatus, IEnumerable<DeviceResult> deviceResults = null, string topic = null)
            : base(topic)
        {
            UserId = userId;
            AcknowledgeStatus = acknowledgeStatus;
            // Not normalized; DeviceResults is null for Requested.
            DeviceResults = deviceResults;
            JsonifyMe();
        }

        public int UserId { get; private set; }

        public AcknowledgeStatusEnum AcknowledgeStatus { get; private set; }

        public IEnumerable<DeviceResult> DeviceResults { get; private set; }

        public static ForceLogoutNotification Parse(NotificationData data)
        {
            return UnJsonify<ForceLogoutNotification>(data);
        }

        /// <summary>
        /// Creates a notification which indicates to log out all devices associated with the specified user id.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <returns>The <see cref="ForceLogoutNotification"/> with the above mentioned information.</returns>
        public static ForceLogoutNotification Requested(int userId)
        {
            // A request carries no device results and status NotSet; those arrive only with the
            // acknowledgement.
            return new ForceLogoutNotification(userId, AcknowledgeStatusEnum.NotSet, null, RequestedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates that the previous “force logout” request is processed.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="acknowledgeStatus">Acknowledge status.</param>
        /// <param name="deviceResults">Info about each device and the logout status.</param>
        /// <returns>The <see cref="ForceLogoutNotification"/> with the above mentioned information.</returns>
        public static ForceLogoutNotification Acknowledged(int userId, AcknowledgeStatusEnum acknowledgeStatus, IEnumerable<DeviceResult> deviceResults)
        {
            // Sent back with the outcome of an earlier request for the same user id.
            return new ForceLogoutNotification(userId, acknowledgeStatus, deviceResults, AcknowledgedTopic);
        }
    }
}
