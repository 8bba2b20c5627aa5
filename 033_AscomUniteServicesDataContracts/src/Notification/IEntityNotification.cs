namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Notification for entities.
    /// </summary>
    public interface IEntityNotification
    {
        /// <summary>
        /// Gets the topic (should be unique and indicate the wanted notifying service).
        /// </summary>
        string Topic
        {
            // Receivers pick the target service by this value, so it needs to be unique for each
            // notifying service.
            get;
        }

        /// <summary>
        /// Gets the explicit content. In case of language sensitive content this property should return the notification in the preferred language of the notifying service.
        /// </summary>
        string Content
        {
            get;
        }

        /// <summary>
        /// Gets or sets the originator (i.e the notifying module/service).
        /// </summary>
        string OriginatorId
        {
            get;
            // Settable so the sending module can stamp itself on the notification after it has
            // been created.
            set;
        }

        /// <summary>
        /// Gets the json content.
        /// </summary>
        string JsonContent
        {
            // Separate from Content, which may be language specific, so consumers get a form they
            // can parse.
            get;
        }
    }
}
