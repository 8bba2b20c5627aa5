using System;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Exceptions;
using Ascom.Unite.Services.Commands.AnonymousQueries;
using Ascom.Unite.Services.Commands.QueryResults;
using CommandAnonymousService;
using Xunit;

public class AnonymousCommandTests : IDisposable
{
    private readonly LoopbackTls tls = new LoopbackTls();
    private readonly CommandAnonymousServiceStandIn server;

    public AnonymousCommandTests()
    {
        server = new CommandAnonymousServiceStandIn(tls.BaseAddress);
        server.Users["nurse"] = "secret";
        // ServerUrl, ServerPort and InstanceAnonymous are static, so the constructor sets them
        // again for every test.
        ClaimsIdentitySessionManager.ServerUrl = "127.0.0.1";
        ClaimsIdentitySessionManager.ServerPort = tls.Port.ToString();
        CommandFacade.InstanceAnonymous = new CommandAnonymousFacadeWeb();
    }

    public void Dispose()
    {
        server.Dispose();
        tls.Dispose();
    }

    [Fact]
    public void PreCheck_AcceptsKnownUser_RejectsWrongPassword()
    {
        ClaimsIdentitySessionManager.UseLoginName(true, false, "nurse", "secret");
        // Accepted credentials return normally; only rejected ones throw.
        ClaimsIdentitySessionManager.PreCheck("secret");

        var rejected = Assert.Throws<CheckCredentialsException>(() => ClaimsIdentitySessionManager.PreCheck("wrong"));
        Assert.True(rejected.ValidationFailed);
        Assert.Equal("Login_BadUserNameOrPassword", rejected.Message);
    }

    [Fact]
    public void ServerEnvironmentQuery_ReturnsServerClock()
    {
        var result = CommandFacade.SendAnonymousQuery<ServerEnvironmentQueryResult>(new ServerGetEnvironmentAnonymousQuery()).Result;

        Assert.InRange(result.UtcDateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
    }

    [Fact]
    public void AnswerOfAnotherType_FaultsTheQuery()
    {
        // The environment query is sent while a credentials result is requested; the type mismatch
        // faults the task, and Wait wraps the InvalidCastException in an AggregateException.
        var task = CommandFacade.SendAnonymousQuery<ServerCheckCredentialsQueryResult>(new ServerGetEnvironmentAnonymousQuery());

        var failure = Assert.Throws<AggregateException>(() => task.Wait(TimeSpan.FromSeconds(30)));
        Assert.IsType<InvalidCastException>(failure.InnerException);
    }
}
