/*
 * Tests the data converters from storage entities to data contracts and back. Convert builds
 * contracts that include related entities such as children, organisations and group members, and
 * Populate copies a contract's fields onto an entity. Each test builds entities in memory,
 * converts them and checks the related data and the values copied back.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Xunit;

namespace Part035.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void LocationConvertsWithItsTreeAndPopulatesBack()
        {
            var site = new Site { Id = 3, Name = "Main" };
            var organization = new Organization { Id = 7, Name = "Ward A", Site = site };
            // Kind is stored as an int and is expected to come out as the LocationKindDataContract
            // value.
            var floor = new Location { Id = 1, Name = "Floor 1", Kind = (int)LocationKindDataContract.Floor, Site = site };
            var room = new Location
            {
                Id = 2, Name = "Room 12", ParentId = 1, Parent = floor, Comment = "east", ExternalIdentifier = "R12",
                ShortDescription = "12", Kind = (int)LocationKindDataContract.Room, PrimaryOrganization = 7, CurrentOrganization = 8,
                Timestamp = new byte[] { 1, 2 }, Site = site,
            };
            room.Organizations.Add(organization);
            floor.Children.Add(room);

            // Converting the floor converts its children too, so the room is reached through
            // contract.Children.
            var contract = floor.Convert();

            Assert.Equal("Main", contract.Site.Name);
            var child = Assert.Single(contract.Children);
            Assert.Equal(1, child.ParentId);
            Assert.Equal(LocationKindDataContract.Room, child.Kind);
            // ShortDescription is expected to appear as ShortName on the contract.
            Assert.Equal("12", child.ShortName);
            // The stored organisation ids 7 and 8 are expected to become organisation contracts
            // carrying those ids.
            Assert.Equal(7, child.PrimaryOrganization.Id);
            Assert.Equal(8, child.CurrentOrganization.Id);
            Assert.Equal("Ward A", Assert.Single(child.Organizations).Name);
            // The floor has no parent, so its contract shows ParentId 0.
            Assert.Equal(0, contract.ParentId);

            var back = new Location();
            // Populate is expected to copy the names and the two organisation ids back onto a
            // fresh entity.
            back.Populate(child);
            Assert.Equal(("Room 12", "east", "R12", "12", (int?)7, (int?)8),
                (back.Name, back.Comment, back.ExternalIdentifier, back.ShortDescription, back.PrimaryOrganization, back.CurrentOrganization));
        }

        [Fact]
        public void MessagingGroupCountsMembersAndPopulatesBack()
        {
            var member = new MessagingGroup { Id = 5, Name = "Night", CallId = "500" };
            var group = new MessagingGroup
            {
                Id = 4, Name = "Day", CallId = "400", Description = "day team", SettingGroupPriority = 2,
                PermitDiversion = true, SendKind = MessagingGroupSendKind.Sequential, MulticastMessagingGroupNumber = "9",
            };
            group.RelatedMessagingGroups.Add(new RelatedMessagingGroup { MessagingGroup = group, MessagingGroupMember = member });
            group.MessagingGroupUsers.Add(new MessagingGroupUser { MessagingGroup = group, User = new User { Id = 11, Username = "ann" } });

            var contract = group.Convert();

            Assert.Equal(MessagingGroupSendKindDataContract.Sequential, contract.SendKind);
            // For a Sequential group, the count is expected to add the one related group and the
            // one user, giving 2.
            Assert.Equal(2, contract.MemberCountInGroup);
            Assert.Equal("Night", Assert.Single(contract.MessagingGroupChildren).Name);
            Assert.Equal(11, Assert.Single(contract.Users).Id);

            group.SendKind = MessagingGroupSendKind.ParallelPaging;
            // A ParallelPaging group is expected to report -1 in place of a member count.
            Assert.Equal(-1, group.Convert().MemberCountInGroup);

            var back = new MessagingGroup();
            back.Populate(contract);
            Assert.Equal(("Day", "400", "day team", (int?)2, true, "9"),
                (back.Name, back.CallId, back.Description, back.SettingGroupPriority, back.PermitDiversion, back.MulticastMessagingGroupNumber));
        }

        [Fact]
        public void EventKeepsItsOwnIconRefThroughConvertAndPopulate()
        {
            var kindId = Guid.NewGuid();
            var iconRef = Guid.NewGuid();
            var stored = new Event { Id = 9, Name = "Call", Kind = new EventKind { Id = kindId, Name = "Nurse" }, IconRef = iconRef };

            var contract = stored.Convert();
            // GroupRef is expected to carry the event kind's id.
            Assert.Equal((kindId, iconRef), (contract.GroupRef, contract.IconRef));
            // The event-assignment conversion is expected to keep the same IconRef.
            Assert.Equal(iconRef, stored.ConvertEventWithEventAssignment().IconRef);

            // Populating from the event's own contract is expected to leave IconRef unchanged.
            stored.Populate(contract);
            Assert.Equal(iconRef, stored.IconRef);
        }

        [Fact]
        public void SmallUserCarriesTheIdsOfItsGroups()
        {
            var user = new User { Id = 11, Username = "ann" };
            // A Sequential group is expected in MessagingGroups and a Settings group in
            // SettingsGroups, with each list holding its one id.
            user.MessagingGroupUsers.Add(new MessagingGroupUser { Id = 100, User = user, MessagingGroup = new MessagingGroup { Id = 4, SendKind = MessagingGroupSendKind.Sequential } });
            user.MessagingGroupUsers.Add(new MessagingGroupUser { Id = 101, User = user, MessagingGroup = new MessagingGroup { Id = 5, SendKind = MessagingGroupSendKind.Settings } });

            var contract = user.ConvertSmall();

            Assert.Equal(4, Assert.Single(contract.MessagingGroups).Id);
            Assert.Equal(5, Assert.Single(contract.SettingsGroups).Id);
        }
    }
}
