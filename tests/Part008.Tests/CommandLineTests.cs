/*
 * Checks BurnCommandLine.TryGetVariable, which splits a "NAME=value" installer argument into
 * variable and value.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client;
using Xunit;

namespace Part008.Tests
{
    public class CommandLineTests
    {
        [Theory]
        [InlineData("BURN_SERVER_HOST=unite.local", "BURN_SERVER_HOST", "unite.local")]
        [InlineData("BURN_EVENTCLIENT_DESCRIPTION=ward=3", "BURN_EVENTCLIENT_DESCRIPTION", "ward=3")]
        public void BurnArgumentGivesVariableAndValue(string argument, string variable, string value)
        {
            // The split is at the first "=", so "ward=3" stays whole as the value.
            Assert.True(BurnCommandLine.TryGetVariable(argument, out var name, out var text));
            Assert.Equal(variable, name);
            Assert.Equal(value, text);
        }

        /// <summary>
        /// An empty value, a lower-case name and an argument without "=" are all refused.
        /// </summary>
        [Theory]
        [InlineData("BURN_INSTALLLOCATION=")]
        [InlineData("burn_installlocation=C:\\x")]
        [InlineData("/quiet")]
        public void OtherArgumentsAreNoVariables(string argument)
        {
            Assert.False(BurnCommandLine.TryGetVariable(argument, out _, out _));
        }
    }
}
