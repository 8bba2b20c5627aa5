using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts.Notification;
using PubSubHub;
using Xunit;

/// <summary>
/// Two publish/subscribe facades (004 → 027's SignalR client) connected to the loopback hub stand-in as the
/// apps connect them: server address from the login session, hub under https://server/DuplexServices.
/// </summary>
public class PubSubClientSignalRTests : IDisposable
{
    private static readonly TimeSpan Patience = TimeSpan.FromSeconds(20);
    private readonly LoopbackTls tls = new LoopbackTls();
    private readonly PubSubHubStandIn hub;
    private readonly PublishSubscribeFacadeWeb subscriber;
    private readonly PublishSubscribeFacadeWeb publisher;
    private readonly BlockingCollection<NotificationData> received = new BlockingCollection<NotificationData>();

    public PubSubClientSignalRTests()
    {
        hub = new PubSubHubStandIn(tls.BaseAddress, TimeSpan.FromMilliseconds(500));
        ClaimsIdentitySessionManager.ServerUrl = "127.0.0.1";
        ClaimsIdentitySessionManager.ServerPort = tls.Port.ToString();
        subscriber = new PublishSubscribeFacadeWeb();
        publisher = new PublishSubscribeFacadeWeb();
        // One after the other: Mono settles its certificate store folders on a process's first handshake without
        // a lock, and two first handshakes at once can leave it looking for this user's trusted certificates
        // in the wrong folder, so that every later handshake fails.
        subscriber.Start().Wait();
        publisher.Start().Wait();
        Task.WaitAll(
            subscriber.Subscribe(LocationNotification.UpdatedTopic, received.Add, true),
            subscriber.Subscribe(LocationNotification.DeletedTopic, received.Add, true));
    }

    public void Dispose()
    {
        subscriber.Stop();
        publisher.Stop();
        hub.Dispose();
        tls.Dispose();
    }

    [Fact]
    public async Task SubscriberGetsEachNotificationOfItsTopics_NothingAfterUnsubscribing()
    {
        await publisher.Publish(LocationNotification.Added(5));
        await publisher.Publish(LocationNotification.Updated(7, new byte[] { 1 }));
        await publisher.Publish(LocationNotification.Deleted(8));

        // Sends and callbacks run on their own tasks, so the two may come in either order.
        var both = new[] { Next(), Next() }.OrderBy(data => data.Topic).ToArray();
        Assert.Equal(LocationNotification.DeletedTopic, both[0].Topic);
        Assert.Equal(8, LocationNotification.Parse(both[0]).LocationId);
        Assert.Equal(LocationNotification.UpdatedTopic, both[1].Topic);
        Assert.Equal(7, LocationNotification.Parse(both[1]).LocationId);

        subscriber.Unsubscribe(LocationNotification.UpdatedTopic);
        await publisher.Publish(LocationNotification.Updated(9, new byte[] { 2 }));
        await publisher.Publish(LocationNotification.Deleted(10));

        Assert.Equal(10, LocationNotification.Parse(Next()).LocationId);
        await Task.Delay(300);
        Assert.Empty(received);
    }

    [Fact]
    public async Task ConnectionDroppedByTheHub_ReconnectsAndNotificationsFlowAgain()
    {
        var unavailable = new TaskCompletionSource<Exception>();
        var recovered = new TaskCompletionSource<bool>();
        subscriber.ServiceUnavailableEvent += exception => unavailable.TrySetResult(exception);
        subscriber.ServiceRecoveredEvent += () => recovered.TrySetResult(true);

        hub.DropConnections();

        Assert.Same(unavailable.Task, await Task.WhenAny(unavailable.Task, Task.Delay(Patience)));
        Assert.Same(recovered.Task, await Task.WhenAny(recovered.Task, Task.Delay(Patience)));
        await publisher.Publish(LocationNotification.Deleted(11));
        Assert.Equal(11, LocationNotification.Parse(Next()).LocationId);
    }

    private NotificationData Next()
    {
        Assert.True(received.TryTake(out var data, Patience), "no notification arrived");
        return data;
    }
}
