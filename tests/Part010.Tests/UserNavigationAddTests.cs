/*
 * Each test builds a fresh navigation view model on its own event aggregator and publishes a site
 * selection. It points the static UserFacade.Instance at a RealProxy that records what each facade
 * method receives and answers with a task that never completes. The assertions therefore read the
 * sent models, not results, and no code after an awaited facade call runs.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.ViewModels;
using Prism.Events;
using Prism.Regions;
using Xunit;

namespace Part010.Tests
{
    // The add-group and add-title popups of the navigation menu: when Add is enabled, and what the
    // user facade is sent.
    public class UserNavigationAddTests
    {
        private readonly EventAggregator events = new EventAggregator();
        private readonly UserNavigationViewModel navigation;
        private readonly SiteModel site = new SiteModel { Id = 3, ServerEndpoint = new ServerEndpointModel() };
        /// <summary>
        /// UserFacade.Instance is static, so each constructor replaces it with this instance's
        /// proxy.
        /// </summary>
        private readonly RecordingFacade facade = new RecordingFacade();

        public UserNavigationAddTests()
        {
            navigation = new UserNavigationViewModel(events, new RegionManager(), new LastSiteSelectedEvent(events));
            // The sent models are later checked to carry this same site instance.
            events.GetEvent<SiteSelectedEvent>().Publish(site);
            UserFacade.Instance = (IUserFacade)facade.GetTransparentProxy();
            // The commands continue on the caller's synchronization context.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        }

        [Fact]
        public void AddingAGroupNeedsTheFieldsItsSendKindAsksFor()
        {
            var group = navigation.MessagingGroupModel;
            group.Name = "Ward 3";
            // Sequential needs a call id besides the name.
            navigation.SendKind = MessagingGroupSendKindModel.Sequential;
            Assert.False(navigation.EnableDisableAdd());
            group.CallId = "42";
            Assert.True(navigation.EnableDisableAdd());

            // Multicast needs the multicast number; the call id set above does not suffice.
            navigation.SendKind = MessagingGroupSendKindModel.Multicast;
            Assert.False(navigation.EnableDisableAdd());
            group.MulticastMessagingGroupNumber = "42";
            Assert.True(navigation.EnableDisableAdd());

            // A response team needs no call id but an organization.
            group.CallId = "";
            // The name and multicast number are still set from the steps above.
            navigation.SendKind = MessagingGroupSendKindModel.ResponseTeam;
            Assert.False(navigation.EnableDisableAdd());
            navigation.SelectedOrganization = new OrganizationModel { Id = 5 };
            Assert.True(navigation.EnableDisableAdd());
        }

        [Fact]
        public void AddingAGroupSendsItTrimmedOnTheSelectedSiteWithoutAnOrganizationUnlessATeam()
        {
            var group = navigation.MessagingGroupModel;
            // Padded values show that the command trims name, call id and description.
            group.Name = " Ward 3 ";
            group.CallId = " 42 ";
            group.Description = " east ";
            navigation.SendKind = MessagingGroupSendKindModel.Broadcast;
            // An organization set for a Broadcast group must be dropped from the sent model.
            navigation.SelectedOrganization = new OrganizationModel { Id = 5 };

            // The proxy records the argument inside the call itself, so it can be read as soon as
            // Execute returns.
            navigation.AddMessagingGroupCommand.Execute();

            var sent = (MessagingGroupModel)facade.Sent("AddMessagingGroup");
            Assert.Equal(("Ward 3", "42", "east"), (sent.Name, sent.CallId, sent.Description));
            Assert.Null(sent.Organization);
            Assert.Same(site, sent.Site);
        }

        [Fact]
        public void AddingATitleNeedsANameAndAnAbbreviationAndSendsItOnTheSelectedSite()
        {
            // Opening the popup gives it a new title.
            navigation.ResetTitleModel();
            var title = navigation.CompetenceTitleModel;
            title.Name = "Nurse";
            Assert.False(navigation.AddTitleCommand.CanExecute());
            // Enter runs the command even while Add is disabled: nothing is sent.
            navigation.AddTitleCommand.Execute();
            // Sent gives null for a method the proxy never saw.
            Assert.Null(facade.Sent("AddCompetenceTitle"));

            title.Abbreviation = "RN";
            Assert.True(navigation.AddTitleCommand.CanExecute());
            navigation.AddTitleCommand.Execute();
            var sent = (CompetenceTitleModel)facade.Sent("AddCompetenceTitle");
            Assert.Equal(("Nurse", "RN"), (sent.Name, sent.Abbreviation));
            Assert.Same(site, sent.Site);
        }

        /// <summary>Keeps the first argument of each call and answers with a task that never ends.</summary>
        private class RecordingFacade : RealProxy
        {
            /// <summary>
            /// Keyed by method name, so a second call of the same method overwrites the first
            /// argument.
            /// </summary>
            private readonly System.Collections.Generic.Dictionary<string, object> sent = new System.Collections.Generic.Dictionary<string, object>();

            /// <summary>
            /// Passing IUserFacade makes the transparent proxy castable to that interface.
            /// </summary>
            public RecordingFacade() : base(typeof(IUserFacade)) { }

            public object Sent(string method) => sent.TryGetValue(method, out var model) ? model : null;

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Each facade method called must take at least one argument, or Args[0] throws.
                sent[call.MethodName] = call.Args[0];
                // The return type must be generic like Task<T>, and its first type argument builds
                // a TaskCompletionSource of that T.
                var result = ((MethodInfo)call.MethodBase).ReturnType.GetGenericArguments()[0];
                var pending = Activator.CreateInstance(typeof(TaskCompletionSource<>).MakeGenericType(result));
                // The source is never completed, so the returned task stays pending; the message
                // carries no out arguments.
                return new ReturnMessage(pending.GetType().GetProperty("Task").GetValue(pending), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
