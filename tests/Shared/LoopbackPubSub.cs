// Test helper: a publish/subscribe facade that hands each published notification straight to the subscriber of its topic, as from another client.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts.Notification;

internal sealed class LoopbackPubSub : IPublishSubscribeFacade
{
    private readonly Dictionary<string, Action<NotificationData>> handlers = new Dictionary<string, Action<NotificationData>>();

    public Task Subscribe(string topic, Action<NotificationData> received, bool keepCurrentThreadContext = false)
    {
        // Each topic keeps one handler, so a later Subscribe to the same topic replaces the
        // earlier one.
        handlers[topic] = received;
        return Task.CompletedTask;
    }

    public Task Publish(IEntityNotification not)
    {
        // The handler runs synchronously, before Publish returns. A topic with no subscriber makes
        // the dictionary indexer throw KeyNotFoundException.
        handlers[not.Topic](new NotificationData { Content = not.Content, JsonContent = not.JsonContent, OriginatorId = "other", Topic = not.Topic });
        return Task.CompletedTask;
    }

    /// <summary>
    /// The error callback is never invoked.
    /// </summary>
    public Task Publish(IEntityNotification not, Func<Exception, bool> error) => Publish(not);

    public bool IsStarted() => true;

    public void Start(Action<AggregateException> error) { }

    public Task Start() => Task.CompletedTask;

    public void StartSync(Action<TaskCanceledException> error, Action<Exception> pubsubError) { }

    public Task Subscribe(string topic) => Task.CompletedTask;

    public void Unsubscribe(string topic) { }

    public void Stop() { }

    /// <summary>
    /// Both event accessors discard handlers, so neither event is ever raised.
    /// </summary>
    public event Action<Exception> ServiceUnavailableEvent { add { } remove { } }

    public event Action ServiceRecoveredEvent { add { } remove { } }
}
