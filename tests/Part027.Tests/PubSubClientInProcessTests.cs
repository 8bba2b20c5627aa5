/*
 * Checks the in-process publish/subscribe client. A message reaches the handler of its own topic
 * with its content and originator intact, and a topic gets nothing after it is unsubscribed.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.DuplexServices.Common;
using Ascom.Unite.DuplexServices.Facades;
using Ascom.Unite.Services.DataContracts.Notification;
using Xunit;

public class PubSubClientInProcessTests
{
    [Fact]
    public async Task Publish_ReachesSubscribersOfItsTopicOnly_UntilUnsubscribed()
    {
        var client = PubSubClientInProcess.Instance;
        var onTopic = new TaskCompletionSource<NotificationData>();
        var otherCalls = 0;
        client.Subscribe("topic-a", data => onTopic.TrySetResult(data), false);
        client.Subscribe("topic-b", data => otherCalls++, false);

        client.Publish(new PubSubMessage { Topic = "topic-a", Content = "hello", OriginatorId = "me" });

        // Delivery may happen on another thread, so the test waits up to five seconds for the
        // handler instead of reading the result at once.
        Assert.Same(onTopic.Task, await Task.WhenAny(onTopic.Task, Task.Delay(5000)));
        Assert.Equal("hello", onTopic.Task.Result.Content);
        Assert.Equal("me", onTopic.Task.Result.OriginatorId);

        client.Unsubscribe("topic-b");
        client.Publish(new PubSubMessage { Topic = "topic-b", Content = "late" });
        // The short pause gives a late delivery time to show up before otherCalls is checked.
        await Task.Delay(200);
        Assert.Equal(0, otherCalls);
    }
}
