/*
 * Checks that switching a user's details to all rights, while the user's rights are still loading,
 * sends exactly one command and that the command deletes that user's module authorizations. The
 * view model is created without running its constructor, and reflection sets only the private
 * fields the setter reads. Commands reach a recording facade, installed as CommandFacade.Instance,
 * which keeps them instead of sending them, so the assertion can read what the setter sent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Xunit;
using Kind = Ascom.Unite.Presentation.Users.ViewModels.UserDetailsViewModel.UserModuleAuthorizationKindEnum;

namespace Part010.Tests
{
    // The access-rights dialog's Save reloads the user's rights before it chooses all modules.
    public class ModuleAuthorizationTests
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            // Registers empty types under these PresentationFramework names so that
            // UserDetailsViewModel's assembly loads under Mono.
            WpfStandIns.Answer("PresentationFramework", new[] { "System.Windows.Controls.TabControl", "System.Windows.Data.CollectionViewSource", "System.Windows.Markup.IStyleConnector", "System.Windows.Controls.UserControl" });
        }

        [Fact]
        public void ChoosingAllModulesWhileTheRightsReloadRemovesTheUsersModules()
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // GetUninitializedObject skips the constructor, so only the three fields set next hold
            // values and every other field is null or default.
            var details = (UserDetailsViewModel)FormatterServices.GetUninitializedObject(typeof(UserDetailsViewModel));
            typeof(UserDetailsViewModel).GetField("userModel", flags).SetValue(details, new UserModel { Id = 8 });
            typeof(UserDetailsViewModel).GetField("userModuleAuthorizationKind", flags).SetValue(details, Kind.MultipleModules);
            // With isLoadingRights true, the setter below takes the path it follows while the
            // rights reload.
            typeof(UserDetailsViewModel).GetField("isLoadingRights", flags).SetValue(details, true);
            var commands = new RecordingCommands();
            CommandFacade.Instance = commands;

            details.UserModuleAuthorizationKind = Kind.AllRights;

            // Single fails if the setter sent no command or more than one; the expected 8 is the
            // Id of the UserModel set above.
            Assert.Equal(8, Assert.IsType<DeleteUserModuleAuthorizationsByUserIdCommand>(Assert.Single(commands.Sent)).UserId);
        }

        private sealed class RecordingCommands : CommandFacadeWeb, ICommandFacade
        {
            public RecordingCommands() : base("localhost", 0)
            {
            }

            public List<Command> Sent { get; } = new List<Command>();

            /// <summary>
            /// The class lists ICommandFacade again, so interface calls map to this public method
            /// that hides the base one rather than to the base SendCommand.
            /// </summary>
            public new Task<CommandResult> SendCommand(Command command, Func<Exception, bool> error = null, string operationName = null, TimeSpan? sendTimeout = null)
            {
                Sent.Add(command);
                // The returned task never completes, so code awaiting the send does not run its
                // continuation during the test.
                return new TaskCompletionSource<CommandResult>().Task;
            }
        }
    }
}
