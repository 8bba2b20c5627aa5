using System;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Exceptions;
using CommandAnonymousService;
using Xunit;

namespace Part024.Tests
{
    /// <summary>
    /// Sign-in: UniteFacade.LoginAsync gets its token through ClaimsIdentitySessionManager.GetToken2, which
    /// runs the credentials pre-check first. GetToken2 also reads System.Windows.Application, which Mono
    /// lacks, so the pre-check runs here on its own against the anonymous-service stand-in and its
    /// exception is handed to the result as LoginAsync's catch does.
    /// </summary>
    public class LoginTests : IDisposable
    {
        private readonly LoopbackTls tls = new LoopbackTls();
        private readonly CommandAnonymousServiceStandIn server;

        public LoginTests()
        {
            server = new CommandAnonymousServiceStandIn(tls.BaseAddress);
            server.Users["nurse"] = "secret";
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
        public void AWrongPasswordGivesAFailedResultThatReadsAsBadCredentials()
        {
            ClaimsIdentitySessionManager.UseLoginName(true, true, "nurse", "wrong");
            var refused = Assert.Throws<CheckCredentialsException>(() => ClaimsIdentitySessionManager.PreCheck("wrong"));

            var result = new LoginResult(false, false, false, false, refused, null);

            Assert.False(result);
            Assert.True(result.ValidationFailed);
            Assert.Equal("Login_BadUserNameOrPassword", result.Information);
        }
    }
}
