using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Notification for added or deleted beacons. Only the id and a timestamp are carried.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BeaconNotification : TimeStampEntityNotification
    {
        public const string AddedTopic =   "BeaconAdded 94CC6B01-0808-4DC9-A3DC-64066C55AE3B";
        public const string DeletedTopic = "BeaconDeleted 7D19CB3E-9453-4315-A51B-C01696698E65";

        /// <summary>
        /// BeaconId is Required.Always, so parsing fails when the id is missing.
        /// </summary>
        [JsonConstructor]
        protected BeaconNotification(int beaconId, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
            this.BeaconId = beaconId;
            JsonifyMe();
        }

        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>BeaconNotification</returns>
        public static new BeaconNotification Parse(NotificationData data)
        {
            return EntityNotificationBase.UnJsonify<BeaconNotification>(data);
        }

        /// <summary>
        /// The beaconID of the beacon for which the notification was made.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public int BeaconId { get; private set; }

        /// <summary>
        /// Creates a new notification that a new beacon has been added.
        /// </summary>
        /// <param name="beaconId">The ID of the beacon.</param>
        /// <param name="timestamp">What version of the beacon that shall be processed.</param>
        /// <returns></returns>
        public static BeaconNotification Added(int beaconId, byte[] timestamp)
        {
            return new BeaconNotification(beaconId, timestamp, BeaconNotification.AddedTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing beacon has been fully deleted.
        /// </summary>
        /// <param name="beaconId">The ID of the beacon.</param>
        /// <returns></returns>
        public static BeaconNotification Deleted(int beaconId)
        {
            // A deleted beacon has no version, so an empty timestamp is always sent.
            return new BeaconNotification(beaconId, new byte[0], BeaconNotification.DeletedTopic);
        }
    }
}
