/*
 * Exercises the module-side services with in-memory fakes. Two communicator fakes stand in for a
 * module, so the user and messaging-group helpers can be called without a network. A recording
 * service is hosted over WCF to see which location operation a call reaches. The remaining tests
 * drive the category converters and Populate, the location Compare check, the virtual-module
 * helper that reads a module's kind and address from its host name, and the mapping of multicast
 * member status codes. The fakes throw NotSupportedException from each member no test uses, so an
 * unexpected call fails the test.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Ascom.Unite.Modules.Services;
using Ascom.Unite.Modules.Services.Converters;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Modules.Services.ModuleCommunicatorHelpers;
using Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Xunit;
using ModuleUser = Ascom.Unite.Modules.Services.DataContracts.UserDataContract;
using ModuleCategory = Ascom.Unite.Modules.Services.DataContracts.CategoryDataContract;
using ModuleLocation = Ascom.Unite.Modules.Services.DataContracts.LocationDataContract;
using ServiceUser = Ascom.Unite.Services.DataContracts.UserDataContract;
using ServiceCategory = Ascom.Unite.Services.DataContracts.CategoryDataContract;
using Commands = Ascom.Unite.Services.Commands.DataContracts;

namespace Part036.Tests
{
    public class ModulesServicesTests
    {
        // Records what the helper sends to the module and answers with a copy holding one device.
        private class FakeUserCommunicator : IUserModuleCommunicator
        {
            /// <summary>
            /// Holds the last user passed to AddUser; each call overwrites it, so a test reads it
            /// right after the call it checks.
            /// </summary>
            public ModuleUser Sent;
            public ModuleUser AddUser(ModuleUser user, ModuleDataContract module)
            {
                Sent = user;
                // The reply keeps the sent Pin and Password and adds one device with call id 100.
                // This lets a test see what the helper does with the module's answer: with API
                // version 3 the 100 comes back as MainDeviceCallId.
                return new ModuleUser { UniteCmUser = new UniteCmUserDataContract { Pin = user.UniteCmUser.Pin, Password = user.UniteCmUser.Password, Devices = new[] { new DeviceDataContract { CallId = "100" } } } };
            }
            public ModuleUser GetUser(ModuleUser user, ModuleDataContract module) => throw new NotSupportedException();
            public string[] GetUserIdList(ModuleDataContract module) => throw new NotSupportedException();
            public ModuleUser UpdateUser(ModuleUser user, ModuleDataContract module) => throw new NotSupportedException();
            public void DeleteUser(ModuleUser user, ModuleDataContract module) => throw new NotSupportedException();
            public void DeleteAllUsers(ModuleDataContract module) => throw new NotSupportedException();
        }

        private class FakeMulticastCommunicator : IMulticastMessagingGroupModuleCommunicator
        {
            /// <summary>
            /// Returned unchanged whatever the group and member list, so each test fixes the status
            /// codes the helper must map.
            /// </summary>
            public MulticastMessagingGroupMemberDataContract[] Statuses;
            public MulticastMessagingGroupMemberDataContract[] GetMulticastMessagingGroupStatus(string messagingGroupId, string[] memberIdList, int statusTypeMode, ModuleDataContract module) => Statuses;
            /// <summary>
            /// Answers with an id built from the member's call id (call id 200 gives m-200), so a
            /// test can see that the member reached the module.
            /// </summary>
            public MulticastMessagingGroupMemberDataContract AddMulticastMessagingGroupMember(string messagingGroupId, MulticastMessagingGroupMemberDataContract newMember, ModuleDataContract module) => new MulticastMessagingGroupMemberDataContract { Id = "m-" + newMember.CallId };
            public MulticastMessagingGroupHeadDataContract AddMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract messagingGroup, ModuleDataContract module) => throw new NotSupportedException();
            public void UpdateMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract updatedMessagingGroup, ModuleDataContract module) => throw new NotSupportedException();
            public MulticastMessagingGroupCompleteDataContract GetMulticastMessagingGroupComplete(string messagingGroupId, ModuleDataContract module) => throw new NotSupportedException();
            public void DeleteMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract messagingGroupToBeDeleted, ModuleDataContract module) => throw new NotSupportedException();
            public string[] GetMulticastMessagingGroupIdList(ModuleDataContract module) => throw new NotSupportedException();
            public void DeleteMulticastMessagingGroupMember(string messagingGroupId, MulticastMessagingGroupMemberDataContract memberToBeDeleted, ModuleDataContract module) => throw new NotSupportedException();
            public void DeleteAllMulticastMessagingGroups(ModuleDataContract module) => throw new NotSupportedException();
        }

        // Records which location operation the module host dispatched a call to.
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class RecordingLocationService : ILocationService
        {
            /// <summary>
            /// Set only by the two organization operations. The service runs as a single instance,
            /// so the test reads the same object the host dispatched to.
            /// </summary>
            public string Called;
            public ResponseDataContract SetLocationTreeV1(string serverId, LocationDataContractV1[] locations) => throw new NotSupportedException();
            public ResponseDataContract SetLocationTree(string serverId, LocationDataContractV3And4[] locations, HostDataContract[] hosts) => throw new NotSupportedException();
            public ResponseDataContract SetLocationTreeForOrganization(string serverId, LocationDataContractV5[] locations, HostDataContract[] hosts, int organizationId) { Called = "organization"; return new ResponseDataContract(); }
            public ResponseDataContract SetLocationTreeWithSwingInfoForOrganization(string serverId, ModuleLocation[] locations, HostDataContract[] hosts, int organizationId) { Called = "swing"; return new ResponseDataContract(); }
            public ResponseDataContract UpdateLocations(string serverId, ModuleLocation[] locations) => throw new NotSupportedException();
            public ResponseDataContract SetSwingLocations(string serverId, SwingLocationDataContract[] swingLocations) => throw new NotSupportedException();
        }

        [Fact]
        public void Module_host_serves_the_organization_and_the_swing_location_trees_apart()
        {
            // Binding a listener to port 0 lets the OS pick a free port. The listener is stopped
            // before the host opens so that the WCF host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/LocationService");
            listener.Stop();
            var service = new RecordingLocationService();
            // A ServiceHost built from an instance needs the InstanceContextMode.Single behavior
            // declared on the class.
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(ILocationService), new BasicHttpBinding(), address);
            host.Open();
            try
            {
                var channel = new ChannelFactory<ILocationService>(new BasicHttpBinding(), new EndpointAddress(address)).CreateChannel();
                // The swing call comes first and the plain call second, so each assertion checks
                // that Called changed to the operation just invoked.
                channel.SetLocationTreeWithSwingInfoForOrganization("server", new ModuleLocation[0], new HostDataContract[0], 1);
                Assert.Equal("swing", service.Called);
                channel.SetLocationTreeForOrganization("server", new LocationDataContractV5[0], new HostDataContract[0], 1);
                Assert.Equal("organization", service.Called);
            }
            finally
            {
                // Closed in finally so the endpoint is released even when an assertion fails.
                host.Close();
            }
        }

        [Fact]
        public void Category_converts_to_the_server_form_and_back_keeping_the_module_id()
        {
            var module = new ModuleCategory { Id = 12, Name = "Dect", Ip = "127.0.0.1", Service = "DECT", ServiceExtension = "x", Broadcast = true, Multicast = true };

            // Converting to the server form moves the module's Id into ModuleCategoryId and leaves
            // the server Id at 0.
            ServiceCategory server = module.Convert();
            Assert.Equal(12, server.ModuleCategoryId);
            Assert.Equal(0, server.Id);

            // Converting back reads ModuleCategoryId into the module Id, so the round trip returns
            // 12 together with every other field.
            ModuleCategory back = server.Convert();
            Assert.Equal(new object[] { 12, "Dect", "127.0.0.1", "DECT", "x", true, true },
                new object[] { back.Id, back.Name, back.Ip, back.Service, back.ServiceExtension, back.Broadcast, back.Multicast });
        }

        [Fact]
        public void Server_records_take_every_change_a_module_reports()
        {
            // A category whose name, ip and flags changed on the module is updated in full.
            var stored = new ServiceCategory { Id = 3, ModuleCategoryId = 12, Name = "Old" };
            // Populate overwrites each field the module reports but keeps the server's own Id 3.
            stored.Populate(new ModuleCategory { Id = 12, Name = "Dect", Ip = "127.0.0.1", Service = "DECT", ServiceExtension = "x", Broadcast = true, Multicast = true });
            Assert.Equal(new object[] { 3, 12, "Dect", "127.0.0.1", "DECT", "x", true, true },
                new object[] { stored.Id, stored.ModuleCategoryId, stored.Name, stored.Ip, stored.Service, stored.ServiceExtension, stored.Broadcast, stored.Multicast });

            // A location to which the module added an event counts as changed.
            var serviceLocation = new SourceLocationDataContract { SourceId = 5, Host = new SourceHostDataContract { Id = 4 }, Events = new[] { new SourceEventDataContract { SourceId = 1 } } };
            // Compare returns true when the module's id, host id and event ids agree with the
            // service location, here 5, 4 and event 1. Adding event 2 on the next line makes it
            // return false.
            Assert.True(new SourceLocationModuleDataContract { Id = 5, HostId = 4, EventId = new[] { 1 } }.Compare(serviceLocation));
            Assert.False(new SourceLocationModuleDataContract { Id = 5, HostId = 4, EventId = new[] { 1, 2 } }.Compare(serviceLocation));
        }

        [Fact]
        public void User_helper_sends_the_device_addresses_to_old_modules()
        {
            // The user has no device addresses of its own, so the address list passed to AddUser
            // is what must reach the module.
            var user = new Commands.UserContract { CallId = "42", DeviceAddresses = new Commands.UserContract.DeviceAddressSmall[0] };
            var address = new Commands.DeviceAddressContract
            {
                CallId = "2001",
                DeviceTypeWithCategory = new Commands.DeviceTypeWithCategoryContract
                {
                    DeviceType = new Commands.DeviceTypeContract { DeviceCallIdFormat = "{0}" },
                    Category = new Commands.CategoryContract { ModuleCategoryId = 5, Name = "Dect" }
                }
            };
            var communicator = new FakeUserCommunicator();

            // API version 3 takes the old-module path. The sent user must carry one device built
            // from the address, using the call id 2001 and the category's ModuleCategoryId 5 as
            // its id.
            new UserApiModuleCommunicatorHelper(communicator).AddUser(user, new ModuleDataContract(), 3, new[] { address });

            var device = Assert.Single(communicator.Sent.UniteCmUser.Devices);
            Assert.Equal(new object[] { "2001", 5, "Dect" }, new object[] { device.CallId, device.Category.Id, device.Category.Name });
        }

        [Fact]
        public void User_helper_sends_the_pin_as_password_to_old_modules_and_hashes_to_new_ones()
        {
            var user = new ServiceUser { CallId = "42", Pin = "1234", PinHash = "pin-hash", PasswordHash2 = "pw-hash", NumericalUserId = "7", DeviceAddresses = new DeviceAddressDataContract[0] };
            var communicator = new FakeUserCommunicator();
            var helper = new UserApiModuleCommunicatorHelper(communicator);

            // With version 3 the plain pin goes out as Password, while Pin and NumericalUserId
            // stay null. The returned user has both credentials cleared, the fake's device call id
            // 100 as MainDeviceCallId and ApiVersion 3.
            var oldResult = helper.AddUser(user, new ModuleDataContract(), 3).UniteCmUser;
            Assert.Equal(new[] { "1234", null, null }, new[] { communicator.Sent.UniteCmUser.Password, communicator.Sent.UniteCmUser.Pin, communicator.Sent.UniteCmUser.NumericalUserId });
            Assert.Equal(new object[] { null, null, "100", 3 }, new object[] { oldResult.Password, oldResult.Pin, oldResult.MainDeviceCallId, oldResult.ApiVersion });

            // With version 8 the hashes go out as Password and Pin along with NumericalUserId 7.
            // The result keeps the hashes and has no main device call id.
            var newResult = helper.AddUser(user, new ModuleDataContract(), 8).UniteCmUser;
            Assert.Equal(new[] { "pw-hash", "pin-hash", "7" }, new[] { communicator.Sent.UniteCmUser.Password, communicator.Sent.UniteCmUser.Pin, communicator.Sent.UniteCmUser.NumericalUserId });
            Assert.Equal(new object[] { "pw-hash", "pin-hash", null, 8 }, new object[] { newResult.Password, newResult.Pin, newResult.MainDeviceCallId, newResult.ApiVersion });
        }

        [Fact]
        public void Virtual_module_is_told_from_its_host_name_and_a_real_module_is_not()
        {
            // Kind is NotSet, so the type has to come from the host name virtual-IPDect-3. IPDect
            // gives the module type, and the type's number with the trailing 3 form the ip
            // 1.0.<type>.3.
            var virtualModule = new ModuleDataContract { Kind = ModuleTypeDataContract.NotSet, Uri = new Uri("https://virtual-IPDect-3/Service") };
            Assert.True(VirtualModuleHelper.IsModuleVirtual(virtualModule));
            Assert.Equal(ModuleTypeDataContract.IPDect, VirtualModuleHelper.GetVirtualModuleType(virtualModule));
            Assert.True(VirtualModuleHelper.TryGetVirtualUriIp(virtualModule.Uri, out var ip));
            Assert.Equal($"1.0.{(int)ModuleTypeDataContract.IPDect}.3", ip);

            // A host name without the virtual form yields false and a null ip.
            var realModule = new ModuleDataContract { Uri = new Uri("https://localhost:8443/Service") };
            Assert.False(VirtualModuleHelper.IsModuleVirtual(realModule));
            Assert.False(VirtualModuleHelper.TryGetVirtualUriIp(realModule.Uri, out ip));
            Assert.Null(ip);
        }

        [Fact]
        public void Messaging_group_helper_refuses_members_the_group_kind_cannot_hold()
        {
            // Only the multicast communicator is supplied and the other two are null, so only the
            // multicast path can reach a module here.
            var helper = new MessagingGroupModuleCommunicatorHelper(null, new FakeMulticastCommunicator(), null);
            var dectUser = new ServiceUser { CallId = "200", DeviceAddresses = new[] { new DeviceAddressDataContract() }, MainDeviceAddress = new DeviceAddressDataContract { DeviceTypeWithCategory = new DeviceTypeWithCategoryDataContract { Category = new ServiceCategory { Service = "dect" } } } };
            // Shares the dect user's device list but has an SMS main device.
            var smsUser = new ServiceUser { DeviceAddresses = dectUser.DeviceAddresses, MainDeviceAddress = new DeviceAddressDataContract { DeviceTypeWithCategory = new DeviceTypeWithCategoryDataContract { Category = new ServiceCategory { Service = "SMS" } } } };
            var multicast = new MessagingGroupDataContract { SendKind = MessagingGroupSendKindDataContract.Multicast, ModuleMessagingGroupId = "g1" };

            // A multicast group takes a member whose main device's category service is dect (lower
            // case here) and returns the module's member id.
            Assert.Equal("m-200", helper.AddMessagingGroupMember(multicast, dectUser, new ModuleDataContract()));
            // An SMS member is not sent, and the result is the empty string rather than an
            // exception.
            Assert.Equal(string.Empty, helper.AddMessagingGroupMember(multicast, smsUser, new ModuleDataContract()));
            // A broadcast group refuses a user member with this exception; on the next line a
            // multicast group refuses a member that is itself a messaging group.
            Assert.Throws<MessagingGroupUnsupportedMemberTypeException>(() => helper.AddMessagingGroupMember(new MessagingGroupDataContract { SendKind = MessagingGroupSendKindDataContract.Broadcast }, dectUser, new ModuleDataContract()));
            Assert.Throws<MessagingGroupUnsupportedMemberTypeException>(() => helper.AddMessagingGroupMember(multicast, new MessagingGroupDataContract(), new ModuleDataContract(), new ModuleDataContract()));
        }

        [Fact]
        public void Multicast_member_status_codes_map_to_success_pending_and_failure()
        {
            // Id a appears twice, first with code 2 and then with code 12. The expected Ok and 2
            // for a show that only the first status for an id counts.
            var communicator = new FakeMulticastCommunicator
            {
                Statuses = new[] { new MulticastMessagingGroupMemberDataContract { Id = "a", Status = 2 }, new MulticastMessagingGroupMemberDataContract { Id = "b", Status = 9 }, new MulticastMessagingGroupMemberDataContract { Id = "c", Status = 10 }, new MulticastMessagingGroupMemberDataContract { Id = "a", Status = 12 } }
            };
            var group = new MessagingGroupDataContract { SendKind = MessagingGroupSendKindDataContract.Multicast, ModuleMessagingGroupId = "g1" };
            var members = new[] { "a", "b", "c" }.Select(id => new MessagingGroupMulticastUserDataContract { ModuleMessagingGroupMemberId = id }).ToArray();

            // needToCheck comes back true for this mix of Ok, Pending and Error.
            new MessagingGroupModuleCommunicatorHelper(null, communicator, null).SetMulticastMessagingGroupMemberStatus(group, members, new ModuleDataContract(), out var needToCheck);

            Assert.True(needToCheck);
            Assert.Equal(new[] { MessagingGroupMulticastStatusKindDataContract.Ok, MessagingGroupMulticastStatusKindDataContract.Pending, MessagingGroupMulticastStatusKindDataContract.Error }, group.MulticastMembersWithStatus.Select(m => m.MulticastStatusKind).ToArray());
            // Codes 2, 9 and 10 map to Ok, Pending and Error, and the raw code is kept next to the
            // mapped kind.
            Assert.Equal(new[] { 2, 9, 10 }, group.MulticastMembersWithStatus.Select(m => m.MulticastModuleStatusId).ToArray());
        }
    }
}
