/*
 * Carries an update about the availability of a device address for a user and a call, with a
 * timestamp, an integer availability value and a queue name. The single factory, Updated, forwards
 * all its arguments to the public constructor together with UpdatedTopic.
 */
using System;
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class DeviceAvailabilityNotification : TimeStampEntityNotification
    {
        public const string UpdatedTopic = "DeviceAvailibilityUpdated FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044";

        /// <summary>
        /// The constructor is public and takes the topic as a required argument, so a caller can
        /// build a notification with any topic. Time is not assigned here and keeps the default
        /// DateTimeOffset until a caller sets it.
        /// </summary>
        [JsonConstructor]
        public DeviceAvailabilityNotification(int deviceAddressId, int userId, string callId, byte[] timeStamp, int availabilityInfo, string cSIQueueName, string topic)
         :base(timeStamp, topic)
        {
            this.DeviceAddressId = deviceAddressId;
            this.UserId = userId;
            this.CallId = callId;
            this.AvailabilityInfo = availabilityInfo;
            this.CSIQueueName = cSIQueueName;
        }

        public int UserId { get; private set; }

        public string CallId { get; private set; }

        public int DeviceAddressId { get; private set; }

        public string CSIQueueName { get; private set; }

        public int AvailabilityInfo { get; set; }

        public DateTimeOffset Time { get; set; }

        public static DeviceAvailabilityNotification Updated(int deviceAddressId, int userId, string callId, byte[] timeStamp, int availabilityInfo, string cSIQueueName)
        {
            return new DeviceAvailabilityNotification(deviceAddressId, userId, callId, timeStamp, availabilityInfo, cSIQueueName, UpdatedTopic);
        }
    }
}
