/*
 * Drives the rounding timer dialog and the predefined message shell view models without a server.
 * The constructor installs a synchronization context, a loopback publish–subscribe facade and a
 * command facade that answers the role query, so the view models find working facades. Because the
 * facades are static, each test's constructor sets them again before it runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.RoundingTimer;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.QueryResults;
using AutoMapper;
using Prism.Events;
using Prism.Regions;
using Xunit;

namespace Part031.Tests
{
    // The rules behind the rounding timer and predefined message screens, through the view models their
    // views bind. The other screens' view models hold CollectionViewSource or build CommonDialogHelpers,
    // whose resources need PresentationFramework, which Mono lacks.
    public class ScreenRulesTests
    {
        /// <summary>
        /// Holds the roles the dialog's query is answered with; each test sets the list before
        /// building the dialog.
        /// </summary>
        private readonly RoleAnsweringCommands commands = new RoleAnsweringCommands();

        public ScreenRulesTests()
        {
            // A plain SynchronizationContext runs posted work on the thread pool, so view models
            // that capture the current context find one.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            PublishSubscribeFacade.Instance = new LoopbackPubSub();
            CommandFacade.Instance = commands;
        }

        [Fact]
        public void A_rounding_timer_is_accepted_only_complete_and_ok_puts_the_edits_on_the_saved_model()
        {
            new RoundingTimerNewModel().CreateMappings(Mapper.Configuration);
            Mapper.CreateMap<SourceRoleContract, SourceRoleNewModel>();
            // The dialog's SourceRoles is filled from this answer, which is why Single finds the
            // nurse role.
            commands.Roles = new[] { new SourceRoleContract { Id = 4, Description = "Nurse" } };
            bool? closed = null;
            // The callback records the dialog's result, which the test expects to be true after
            // Ok.
            var dialog = new RoundingTimerViewModel("Ward", null, new PatientInformationPrecautionTypeEnumModel[0], ok => closed = ok, 7);

            var edit = dialog.EditedModel;
            edit.Reason = "Check";
            edit.Interval = "15";
            edit.Role = dialog.SourceRoles.Single();
            // Until a precaution is chosen the timer is incomplete, so Ok stays disabled.
            Assert.False(dialog.OkCommand.CanExecute());
            edit.Precaution = PatientInformationPrecautionTypeEnumModel.FallRisk;
            Assert.True(dialog.OkCommand.CanExecute());
            // An interval that is not a number disables Ok again.
            edit.Interval = "a quarter";
            Assert.False(dialog.OkCommand.CanExecute());
            edit.Interval = "15";

            dialog.OkCommand.Execute();

            Assert.True(closed);
            // Edits are made on EditedModel, but Ok is expected to copy them onto Model, which is
            // what gets mapped and saved.
            var saved = Mapper.Map<AddRoundingTimerCommand>(dialog.Model);
            // An interval of "15" is expected to become Minutes 15 on the add command.
            Assert.Equal((4, 15, "Check"), (saved.RoleId, saved.Minutes, dialog.Model.Reason));
            Assert.Equal(PatientInformationPrecautionTypeEnumModel.FallRisk, dialog.Model.Precaution);
        }

        [Fact]
        public void One_predefined_message_is_edited_at_a_time_and_its_add_command_carries_what_was_typed()
        {
            new UniteMessagePredefinedNewModel().CreateMappings(Mapper.Configuration);
            var events = new EventAggregator();
            var messages = new UniteMessagingSettingsShellViewModel(events, new RegionManager(), new LastSiteSelectedEvent(events));

            messages.AddCommand.Execute(null);
            // While one message is being edited, Add is disabled.
            Assert.False(messages.AddCommand.CanExecute(null));
            var message = messages.CurrentEditMessage;
            message.Label = "Lunch";
            message.Title = "Break";
            message.Message = "Back in 30";

            // Save (which Mono cannot compile: it holds a MessageBox) sends this mapping of the row.
            var added = Mapper.Map<AddUniteMessagePredefinedCommand>(message);
            Assert.Equal(("Lunch", "Break", "Back in 30"), (added.Label, added.Title, added.Message));
        }

        // The organisations come from the cache, whose answer Mono's missing dispatcher drops.
        [Fact]
        public void Ticks_on_a_cancelled_new_message_do_not_reach_the_next_new_message()
        {
            var events = new EventAggregator();
            var messages = new UniteMessagingSettingsShellViewModel(events, new RegionManager(), new LastSiteSelectedEvent(events));
            // The private organizations collection is filled through reflection, standing in for
            // the cache answer that never arrives.
            var organizations = (ObservableCollection<OrganizationUiModel>)typeof(UniteMessagingSettingsShellViewModel)
                .GetField("organizations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messages);
            organizations.Add(new OrganizationUiModel { Id = 2, Name = "Ward 2" });

            messages.AddCommand.Execute(null);
            messages.CurrentEditMessage.Organizations.Single().IsSelected = true;
            // Cancelling drops the edited message along with its tick.
            messages.CancelEditCommand.Execute(messages.CurrentEditMessage);
            messages.AddCommand.Execute(null);

            // The next new message starts with every organisation unticked.
            Assert.False(messages.CurrentEditMessage.Organizations.Single().IsSelected);
        }

        // The server's answer to the dialog's role query; everything else is the real facade.
        private sealed class RoleAnsweringCommands : CommandFacadeWeb, ICommandFacade
        {
            /// <summary>
            /// Only SendQuery is overridden; everything else runs against the base facade for
            /// localhost, port 0.
            /// </summary>
            public RoleAnsweringCommands() : base("localhost", 0)
            {
            }

            public IEnumerable<SourceRoleContract> Roles { get; set; } = new SourceRoleContract[0];

            /// <summary>
            /// The new method hides the base one, and listing ICommandFacade again maps the
            /// interface's SendQuery to it. Calls made through the interface therefore get the role
            /// answer, whatever query is sent.
            /// </summary>
            public new Task<QueryResult> SendQuery(Query query, Func<Exception, bool> error = null, string operationName = null)
                => Task.FromResult<QueryResult>(new SourceRoleQueryResult { SourceRoles = Roles });
        }
    }
}
