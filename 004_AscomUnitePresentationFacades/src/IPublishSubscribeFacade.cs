/*
 * Declares a publish/subscribe contract: start the connection, subscribe to topics with an
 * optional NotificationData callback, publish IEntityNotification objects, unsubscribe and stop,
 * with events raised on service loss and recovery.
 */
using Ascom.Unite.Services.DataContracts.Notification;
using System;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    public interface IPublishSubscribeFacade
    {
        bool IsStarted();

        void Start(Action<AggregateException> error);

        Task Start();

        /// <summary>
        /// Reports failures through two callbacks, keeping task cancellation apart from other
        /// pubsub errors.
        /// </summary>
        void StartSync(Action<TaskCanceledException> error, Action<Exception> pubsubError);

        Task Subscribe(string topic);

        Task Subscribe(string topic, Action<NotificationData> received, bool keepCurrentThreadContext = false);

        Task Publish(IEntityNotification not, Func<Exception, bool> error);

        Task Publish(IEntityNotification not);

        void Unsubscribe(string topic);

        void Stop();

        event Action<Exception> ServiceUnavailableEvent;

        event Action ServiceRecoveredEvent;

    }
}
