using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Message that an image presentation server instance changed; it carries only the id.
    /// </summary>
    public class ImagePresentationServerNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for image presentation server instance update notifications.
        /// </summary>
        /// <value>
        /// <b>ImagePresentationServer</b> topic GUID: 5649250d-075b-4e42-8130-20f3bb006eb5
        /// </value>
        public const string UpdatedTopic = "ImagePresentationServerUpdated 5649250D-075B-4E42-8130-20F3BB006EB5";

        #endregion Topic specific infos

        /// <summary>
        /// Parameter names must match the property names for JSON deserialization.
        /// </summary>
        [JsonConstructor]
        protected ImagePresentationServerNotification(int imagePresentationServerId, string topic = null)
            : base(topic)
        {
            ImagePresentationServerId = imagePresentationServerId;
            // JsonContent is produced only when a topic is given.
            JsonifyMe();
        }

        public int ImagePresentationServerId { get; private set; }

        public static ImagePresentationServerNotification Parse(NotificationData data)
        {
            return UnJsonify<ImagePresentationServerNotification>(data);
        }

        /// <summary>
        /// Creates a notification which indicates an update of an image presentation server entity.
        /// </summary>
        /// <param name="imagePresentationServerId">The image presentation server identifier.</param>
        /// <returns>The <see cref="ImagePresentationServerNotification"/> with the above mentioned information.</returns>
        public static ImagePresentationServerNotification Updated(int imagePresentationServerId)
        {
            return new ImagePresentationServerNotification(imagePresentationServerId, UpdatedTopic);
        }
    }
}
