using System;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using PubSubHub;
using Xunit;

/// <summary>
/// After sign-in, LoginServerViewModel.StartPublishSubscribe makes this call on the shared pub/sub
/// client (004's facade over 027's SignalR client) before it composes the shell, logging what the
/// two callbacks report. The view model holds WPF types and cannot load under Mono.
/// </summary>
public class PublishSubscribeTests
{
    [Fact]
    public void RefusedHub_StartReturnsWithTheFailureReported_ClientJoinsOnceTheHubIsUp()
    {
        using (var tls = new LoopbackTls())
        {
            // Nothing listens on the server's port yet, so the hub refuses the connection.
            ClaimsIdentitySessionManager.ServerUrl = "127.0.0.1";
            ClaimsIdentitySessionManager.ServerPort = tls.Port.ToString();
            var facade = new PublishSubscribeFacadeWeb();
            try
            {
                var timedOut = new TaskCompletionSource<TaskCanceledException>();

                facade.StartSync(exception => timedOut.SetResult(exception), exception => { });

                Assert.True(timedOut.Task.IsCompleted);
                Assert.False(facade.IsStarted());
                using (new PubSubHubStandIn(tls.BaseAddress, TimeSpan.FromSeconds(1)))
                {
                    Assert.True(SpinWait.SpinUntil(facade.IsStarted, TimeSpan.FromSeconds(30)));
                    facade.Stop();
                }
            }
            finally
            {
                ClaimsIdentitySessionManager.ServerUrl = ClaimsIdentitySessionManager.ServerPort = null;
            }
        }
    }
}
