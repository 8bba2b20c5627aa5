/*
 * Base for notifications that carry a byte-array timestamp next to the topic and content handed to
 * EntityNotificationBase; subclasses supply Timestamp through this constructor.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class TimeStampEntityNotification : EntityNotificationBase
    {
        public TimeStampEntityNotification(byte[] timestamp, string topic = null, string content = null)
            : base(topic, content)
        {
            this.Timestamp = timestamp;
        }

        public byte[] Timestamp { get; protected set; }
    }
}
