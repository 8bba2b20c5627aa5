namespace Ascom.Unite.Services
{
    using System;

    using Ascom.Unite.Services.DataContracts.Notification;

    /// <summary>
    /// Notification message queue client
    /// </summary>
    public interface IPublishMessageQueueClient : IDisposable
    {
        /// <summary>
        /// Sends a notification.
        /// </summary>
        /// <param name="notification">The notification.</param>
        void Publish(IEntityNotification notification);
    }
}
