using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.EventAggregator.UtilityLibrary;
using Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics;
using Ascom.Unite.EventAggregator.UtilityLibrary.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using TokenService;
using Xunit;

public class AuthenticationHelperTests : IDisposable
{
    private readonly LoopbackTls tls = new LoopbackTls();
    private readonly TokenServiceStandIn tokenService;
    private readonly AuthenticationHelper helper;

    public AuthenticationHelperTests()
    {
        tokenService = new TokenServiceStandIn(tls.BaseAddress);
        tokenService.Users["operator"] = "secret";
        helper = new AuthenticationHelper(new SiteSettings { ServerUrl = "127.0.0.1", ServerPort = tls.Port });
    }

    public void Dispose()
    {
        // The service is disposed first, so it stops before LoopbackTls removes its certificate
        // and key files.
        tokenService.Dispose();
        tls.Dispose();
    }

    [Fact]
    public async Task LoginGetsATokenThatIsRefreshedBeforeItExpires()
    {
        // A two-second token makes the helper refresh almost at once; the lifetime is raised right
        // after login, so the refreshed token lasts an hour and the wait below ends only after a
        // refresh.
        tokenService.TokenLifetime = TimeSpan.FromSeconds(2);
        await helper.Login(new AuthenticationHelper.LoginCredentials { UserName = "operator", Password = "secret" }, CancellationToken.None);
        var first = helper.CurrentUser.Jwt;
        tokenService.TokenLifetime = TimeSpan.FromHours(1);

        Assert.Equal("operator", helper.CurrentUser.Username);
        await WaitFor(() => helper.CurrentUser.Expires > DateTime.UtcNow.AddMinutes(50));
        // Exactly one refresh, sent with the first token.
        Assert.Equal(new[] { first }, tokenService.Refreshed);
        Assert.NotEqual(first, helper.CurrentUser.Jwt);
    }

    [Fact]
    public async Task WrongPasswordIsRefused()
    {
        // ThrowsAsync requires exactly Exception, not a subtype; the failed login also leaves no
        // token.
        await Assert.ThrowsAsync<Exception>(() => helper.Login(new AuthenticationHelper.LoginCredentials { UserName = "operator", Password = "wrong" }, CancellationToken.None));
        Assert.Null(helper.CurrentUser.Jwt);
    }

    [Fact]
    public async Task RefusedRefreshIsReportedOnce()
    {
        var failures = new List<string>();
        helper.RefreshTokenFailed += (sender, reason) => failures.Add(reason);
        tokenService.TokenLifetime = TimeSpan.FromSeconds(2);
        await helper.Login(new AuthenticationHelper.LoginCredentials { UserName = "operator", Password = "secret" }, CancellationToken.None);
        // With the user gone, the service refuses the coming refresh.
        tokenService.Users.Remove("operator");

        await WaitFor(() => failures.Count > 0);
        // The pause gives a repeated report time to arrive, so the single entry shows the failure
        // was not reported again within that time.
        await Task.Delay(300);
        Assert.Equal(new[] { "Unauthorized Unauthorized" }, failures);
    }

    [Fact]
    public async Task UnreachableRefreshIsReported()
    {
        // Binding port 0 and stopping again yields a port with no listener, so the refresh's
        // connection is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        var unreachable = new AuthenticationHelper(new SiteSettings { ServerUrl = "127.0.0.1", ServerPort = ((IPEndPoint)closed.LocalEndpoint).Port });
        closed.Stop();
        var failures = new List<string>();
        unreachable.RefreshTokenFailed += (sender, reason) => failures.Add(reason);

        // Setting a user that expires in a minute, without logging in, is enough for the helper to
        // attempt a refresh, which then fails to connect.
        unreachable.CurrentUser.Set("jwt", "operator", "user:operator", DateTime.UtcNow.AddMinutes(1));

        await WaitFor(() => failures.Count > 0);
    }

    private static async Task WaitFor(Func<bool> condition)
    {
        // Up to 100 checks 100 ms apart, about ten seconds, then one final check so a condition
        // still false fails the test.
        for (int i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(condition());
    }
}

public class BusLoggerTests
{
    [Fact]
    public void LogLineGoesAsSyslogOverUdpToTheAddressInTheRegistry()
    {
        // Mono keeps the machine registry in files; point it at a fresh folder holding the logger's key.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        // The address is written before the factory is created; the first line the logger sends
        // reports this value.
        using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Ascom Sweden\UAF"))
        {
            key.SetValue("BusLoggerIp", "127.0.0.1");
        }

        // Listens on the loopback port the logger is expected to send to; binding fails if the
        // port is taken.
        using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 514)))
        using (var factory = LoggerFactory.Create(builder => builder.AddBusLogger(options =>
        {
            options.ApplicationIdentifier = Guid.Empty.ToString();
            options.Sender = "EventView";
            options.LogLevel = "Information";
        })))
        {
            // Each Receive gives up after five seconds instead of hanging when nothing arrives.
            receiver.Client.ReceiveTimeout = 5000;
            factory.CreateLogger("test").LogEx(LogLevel.Warning, "Startup", "ready");

            var from = new IPEndPoint(IPAddress.Any, 0);
            Assert.Matches(@"^<46>EventView \(ThreadId: \d+\)\t Buslogger registry key changed to: 127\.0\.0\.1$", Encoding.UTF8.GetString(receiver.Receive(ref from)));
            // The logged warning follows, its title, category and message on separate lines, with
            // the text after a further line break.
            Assert.Matches(@"^<44>EventView \(ThreadId: \d+\)\t Title: Startup\nCategory: Service information\nMessage: \nready$", Encoding.UTF8.GetString(receiver.Receive(ref from)));
        }
    }
}
