/*
 * Announces that a device address was connected, disconnected or updated for a user, carrying the
 * service, number address, queue name and external device identifiers. All three factories call
 * the public constructor with a fixed topic; only Connected can set
 * PreviousExternalDeviceIdentifier and only Disconnected can set IsAutoLogout, while the others
 * pass null and false. Because the constructor is public and takes a required topic, callers can
 * also build one directly with any topic.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class UserDeviceConnectionNotification : EntityNotificationBase
    {
        public const string ConnectedTopic = "UserDeviceConnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044";
        public const string DisconnectedTopic = "UserDeviceDisconnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044";
        public const string UpdatedTopic = "UserDeviceUpdated 98F9A011-33BC-4A10-9DF1-D8986851BD8D";

        /// <summary>
        /// Newtonsoft.Json uses this constructor for deserialization; parameter names such as
        /// cSIQueueName are matched to JSON property names, so renaming one drops that value, and
        /// trailing parameters take their defaults when missing.
        /// </summary>
        [JsonConstructor]
        public UserDeviceConnectionNotification(
            int deviceAddressId,
            int userId,
            string service,
            string numberAddress,
            string cSIQueueName,
            string topic,
            string externalDeviceIdentifier = null,
            string previousExternalDeviceIdentifier = null,
            bool isAutoLogout = false)
            : base(topic)
        {
            this.DeviceAddressId = deviceAddressId;
            this.UserId = userId;
            this.Service = service;
            this.NumberAddress = numberAddress;
            this.CSIQueueName = cSIQueueName;
            this.ExternalDeviceIdentifier = externalDeviceIdentifier;
            this.PreviousExternalDeviceIdentifier = previousExternalDeviceIdentifier;
            this.IsAutoLogout = isAutoLogout;

            this.JsonifyMe();
        }

        public int UserId { get; private set; }

        /// <summary>
        /// Service, ExternalDeviceIdentifier, PreviousExternalDeviceIdentifier and IsAutoLogout
        /// have public setters, so they can change after the constructor has already called
        /// JsonifyMe.
        /// </summary>
        public string Service { get; set; }

        public string NumberAddress { get; private set; }

        public int DeviceAddressId { get; private set; }

        public string CSIQueueName { get; private set; }

        public string ExternalDeviceIdentifier { get; set; }

        public string PreviousExternalDeviceIdentifier { get; set; }

        public bool IsAutoLogout { get; set; }

        public static UserDeviceConnectionNotification Connected(int deviceAddressId, int userId, string service, string numberAddress, string cSIQueueName, string externalDeviceIdentifier = null, string previousExternalDeviceIdentifier = null)
        {
            // IsAutoLogout is always false for a connection.
            return new UserDeviceConnectionNotification(deviceAddressId, userId, service, numberAddress, cSIQueueName, ConnectedTopic, externalDeviceIdentifier, previousExternalDeviceIdentifier, false);
        }

        public static UserDeviceConnectionNotification Disconnected(int deviceAddressId, int userId, string service, string numberAddress, string cSIQueueName, string externalDeviceIdentifier = null, bool isAutoLogout = false)
        {
            // No previous identifier is taken here, so PreviousExternalDeviceIdentifier is always
            // null.
            return new UserDeviceConnectionNotification(deviceAddressId, userId, service, numberAddress, cSIQueueName, DisconnectedTopic, externalDeviceIdentifier, null, isAutoLogout);
        }

        public static UserDeviceConnectionNotification Updated(int deviceAddressId, int userId, string service, string numberAddress, string csiQueueName, string externalDeviceIdentifier = null)
        {
            // Neither the previous identifier nor auto-logout applies, so they are null and false.
            return new UserDeviceConnectionNotification(deviceAddressId, userId, service, numberAddress, csiQueueName, UpdatedTopic, externalDeviceIdentifier, null, false);
        }

        public static UserDeviceConnectionNotification Parse(NotificationData data) => UnJsonify<UserDeviceConnectionNotification>(data);
    }
}
