using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.ViewModels;
using Prism.Events;
using Prism.Regions;
using Xunit;

namespace Part010.Tests
{
    // The search, messaging-group search and file import view models derive from 012's SearchViewModel,
    // whose CollectionViewSource field keeps Mono from loading them at all. The navigation menu view model
    // loads: it starts user creation (add-user popup) and publishes the filters both searches run with.
    public class UserNavigationTests
    {
        private readonly EventAggregator events = new EventAggregator();
        private readonly UserNavigationViewModel navigation;

        public UserNavigationTests()
        {
            navigation = new UserNavigationViewModel(events, new RegionManager(), new LastSiteSelectedEvent(events));
            // The first navigation subscribes to the server and loads the filter lists through the facades:
            // marked done, so opening the new user only navigates.
            typeof(UserNavigationViewModel).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(navigation, true);
            events.GetEvent<SiteSelectedEvent>().Publish(new SiteModel { Id = 3, ServerEndpoint = new ServerEndpointModel() });
        }

        [Fact]
        public void CreatingAUserWithAnEmptyNameIsRefusedAndANamedOneIsOpened()
        {
            var opened = new List<UserModel>();
            events.GetEvent<UserSelectedEvent>().Subscribe(opened.Add);

            // UserModel's setters validate through TypeDescriptor, which reaches its BitmapImage property
            // (PresentationCore): the names are stored in its fields.
            SetName(navigation.Model, "Ann", "  ");
            Assert.False(navigation.AddUserCommand.CanExecute());
            navigation.AddUserCommand.Execute();
            Assert.Empty(opened);

            SetName(navigation.Model, "Ann", "Doe");
            Assert.True(navigation.AddUserCommand.CanExecute());
            navigation.AddUserCommand.Execute();
            Assert.Equal(("Ann", "Doe"), (opened.Single().FirstName, opened.Single().LastName));
            Assert.NotSame(opened.Single(), navigation.Model);
        }

        private static void SetName(UserModel user, string first, string last)
        {
            typeof(UserModel).GetField("firstName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(user, first);
            typeof(UserModel).GetField("lastName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(user, last);
        }

        [Fact]
        public void FiltersChosenInTheMenuReachTheUserAndGroupSearches()
        {
            var userFilters = new List<UserSearchFilterModel>();
            var groupFilters = new List<MessagingGroupSearchFilterModel>();
            events.GetEvent<SearchUserFilterEvent>().Subscribe(userFilters.Add);
            events.GetEvent<SearchMessageGroupFilterEvent>().Subscribe(groupFilters.Add);

            navigation.ModuleFilterIds.Add(7);
            navigation.SelectedSendKinds.Add(MessagingGroupSendKindModel.Multicast);

            Assert.Equal(new[] { 7 }, userFilters.Last().MemberOfModuleIds);
            Assert.Null(userFilters.Last().OrganizationIds);
            Assert.Equal(MessagingGroupSendKindModel.Multicast, groupFilters.Last().SendKinds.Single());
            navigation.SelectedSendKinds.Clear();
            Assert.Equal(navigation.SendKinds.Select(kind => kind.Model).ToList(), groupFilters.Last().SendKinds.ToList());
        }

        [Fact]
        public void FiltersChosenBeforeASiteIsSelectedReachTheSearches()
        {
            var early = new EventAggregator();
            var menu = new UserNavigationViewModel(early, new RegionManager(), new LastSiteSelectedEvent(early));
            var userFilters = new List<UserSearchFilterModel>();
            var groupFilters = new List<MessagingGroupSearchFilterModel>();
            early.GetEvent<SearchUserFilterEvent>().Subscribe(userFilters.Add);
            early.GetEvent<SearchMessageGroupFilterEvent>().Subscribe(groupFilters.Add);

            menu.ModuleFilterIds.Add(7);
            menu.SelectedSendKinds.Add(MessagingGroupSendKindModel.Multicast);

            Assert.Equal(new[] { 7 }, userFilters.Single().MemberOfModuleIds);
            Assert.Equal(MessagingGroupSendKindModel.Multicast, groupFilters.Single().SendKinds.Single());
        }
    }
}
