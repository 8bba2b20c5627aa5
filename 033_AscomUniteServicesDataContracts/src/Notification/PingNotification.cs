using System;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Class for sending and receiving notification when a notification has been manualy requested/pinged.
    /// </summary>
    public class PingNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic notified to a ping request.
        /// </summary>
        public const string PingTopic = "Ping requested 7434E411-49D2-4DA6-8459-6C3A00FF689C";

        /// <summary>
        /// Marks the older non-JSON content format, which is written and trimmed by the same
        /// identifier.
        /// </summary>
        public const string SerializationIdentifier = "{3960645D-ADC2-4945-9462-F0F314A38A6A}";

        /// <summary>
        /// The topic defaults to null, and Parse below uses that default for old-style content.
        /// </summary>
        [JsonConstructor]
        protected PingNotification(Guid senderId, Guid messageId, string topic = null)
            : base(topic)
        {
            // Both ids are Guids, so a missing JSON value reads back as Guid.Empty and not as
            // null.
            SenderId = senderId;
            MessageId = messageId;
            JsonifyMe();
        }

        /// <summary>
        /// Creates the same content that the unit test had before migrating to
        /// JSON based content.
        /// This is used in the unit test for backwards compatibility.
        /// This method should be private but can't as it's used in the unit test.
        /// </summary>
        [Obsolete("This method is just meant to be used for testing backwards compatibility of the parser.")]
        public void CreateOldContentForUnitTestingBackwardsCompatibilityOfTheParser()
        {
            // Overwrites Content with the older encoded form; the JSON written in the constructor
            // is left as it is.
            Content = AddSerializationIdentifier(SerializationIdentifier, Encode(SenderId, MessageId));
        }

        /// <summary>
        /// Accepts JSON content or the older encoded content, so notifications from older senders
        /// can still be read.
        /// </summary>
        public static PingNotification Parse(NotificationData data)
        {
            // JSON content, when present, takes precedence; the old Content is looked at only when
            // JsonContent is null or empty.
            if (!string.IsNullOrEmpty(data.JsonContent))
            {
                // We have got json content, so we can just use the default parsing method for this object.
                return UnJsonify<PingNotification>(data);
            }

            // If we did not get json content, we expect to have old style content.
            var parsed = Parse<Guid, Guid>(TrimSerializationIdentifier(SerializationIdentifier, data.Content).Split(new[] { ';' })[0], "PingNotification");

            // The older format carries no topic, so notifications parsed from it have a null topic
            // instead of PingTopic.
            return new PingNotification(parsed.Item1, parsed.Item2);
        }

        /// <summary>
        /// Gets unique sender Id of ping.
        /// </summary>
        public Guid SenderId { get; private set; }

        /// <summary>
        /// Gets unique message Id of ping.
        /// </summary>
        public Guid MessageId { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from PingRequested event
        /// </summary>
        /// <param name="senderId">The sender identifier of the ping request</param>
        /// <param name="messageId">The message ping identifier.</param>
        /// <returns><seealso cref="PingNotification"/> notification instance.</returns>
        public static PingNotification Ping(Guid senderId, Guid messageId)
        {
            return new PingNotification(senderId, messageId, PingTopic);
        }
    }
}
