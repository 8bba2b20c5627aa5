namespace Ascom.Unite.Services
{
    using System;

    using Ascom.Unite.Services.DataContracts.Notification;

    /// <summary>
    /// Publish client
    /// </summary>
    public interface IPublishClient : IDisposable
    {
        /// <summary>
        /// Publishes the specified topic.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <param name="content">The content.</param>
        void Publish(string topic, string content);

        /// <summary>
        /// Publishes the specified topic.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <param name="jsonContent">Content of the json.</param>
        /// <param name="content">The content.</param>
        void Publish(string topic, string jsonContent, string content);

        /// <summary>
        /// Sends a notification.
        /// </summary>
        /// <param name="notification">The notification.</param>
        void Publish(IEntityNotification notification);
    }
}
