/*
 * Checks that data contracts, fault details and notification payloads keep their values across
 * serialization, and that service interfaces agree with the claim catalogue and with their async
 * twins. Most tests pass an object through RoundTrip and assert on the returned copy; the rest
 * inspect contracts by reflection or through WCF's ContractDescription.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Authorization;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.Rules;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Xunit;

public class DataContractsTests
{
    /// <summary>
    /// Writes item with a DataContractSerializer built for the static type T, rewinds the stream
    /// and reads it back. Only serialized members survive, and a derived object held in a
    /// base-typed member comes back only if the serializer knows that type.
    /// </summary>
    private static T RoundTrip<T>(T item)
    {
        var serializer = new DataContractSerializer(typeof(T));
        using (var stream = new MemoryStream())
        {
            serializer.WriteObject(stream, item);
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }

    [Fact]
    public void FaultDetailKeepsReasonAndNestedContracts()
    {
        var fault = new DeviceAddressInUseServiceFault
        {
            Reason = DeviceAddressInUseReason.PartOfMessagingGroup,
            MessagingGroups = new[] { new MessagingGroupDataContract { Id = 4, Name = "Ward 3", SendKind = MessagingGroupSendKindDataContract.Multicast } },
            User = new UserDataContract { FirstName = "Ann" },
        };

        // Round-trips the detail with the data contract serializer, which WCF uses by default for
        // fault details.
        var detail = RoundTrip(new FaultException<DeviceAddressInUseServiceFault>(fault).Detail);

        Assert.Equal(DeviceAddressInUseReason.PartOfMessagingGroup, detail.Reason);
        Assert.Equal("Ward 3", detail.MessagingGroups.Single().Name);
        Assert.Equal(MessagingGroupSendKindDataContract.Multicast, detail.MessagingGroups.Single().SendKind);
        Assert.Equal("Ann", detail.User.FirstName);
        Assert.IsAssignableFrom<ServiceFault>(detail);
    }

    /// <summary>
    /// The kind a client asks for arrives as the name the server's user search switches on.
    /// </summary>
    [Theory]
    [InlineData(UserSearchFilterDataContract.ConverterKind.EverythingButImage, UserSearchFilterDataContract.ConverterKind.Standard)]
    [InlineData(UserSearchFilterDataContract.ConverterKind.IdNameAndCallIdOnly, UserSearchFilterDataContract.ConverterKind.MessagingForwardTo)]
    [InlineData(UserSearchFilterDataContract.ConverterKind.IdNameCallIdAndImageOnly, UserSearchFilterDataContract.ConverterKind.MessagingSendTo)]
    [InlineData(UserSearchFilterDataContract.ConverterKind.Small, UserSearchFilterDataContract.ConverterKind.MeetingAnonymous)]
    public void UserSearchConverterArrivesAsTheServersCase(UserSearchFilterDataContract.ConverterKind sent, UserSearchFilterDataContract.ConverterKind serverCase)
    {
        // Each row writes one member and reads back its pair, e.g. IdNameAndCallIdOnly arrives as
        // MessagingForwardTo, so both members of a row must resolve alike after the trip.
        Assert.Equal(serverCase, RoundTrip(new UserSearchFilterDataContract { Converter = sent }).Converter);
    }

    [Fact]
    public void RouteKeepsItsDerivedNodesWithTheirEntries()
    {
        // RouteNodes is typed as the base array, so each derived node must survive as its own type
        // with its nested list, in order.
        var route = new RouteDataContract
        {
            Id = 1,
            RouteNodes = new RouteNodeBaseDataContract[]
            {
                new DelayFilterDataContract { Id = 2, Name = "delay", FilterEntries = new[] { new DelayFilterEntryDataContract { Delay = 30, FilterText = "Fire" } } },
                new ImageRequestDataContract { Id = 3, ServerIp = "127.0.0.1", Conditions = new[] { new RouteNodeConditionDataContract { Condition = "x" } } },
            },
        };

        var nodes = RoundTrip(route).RouteNodes.ToList();

        var delay = Assert.IsType<DelayFilterDataContract>(nodes[0]);
        Assert.Equal(30, delay.FilterEntries.Single().Delay);
        var image = Assert.IsType<ImageRequestDataContract>(nodes[1]);
        Assert.Equal("127.0.0.1", image.ServerIp);
        Assert.Equal("x", image.Conditions.Single().Condition);
    }

    [Theory]
    [InlineData(typeof(IUserAssignmentService))]
    [InlineData(typeof(IAlarmManagementService))]
    public void ContractOperationsRequireCatalogueServiceClaims(System.Type contract)
    {
        // Reads every public field of the claims class as a static ClaimDataContract and keeps the
        // service-type values; any other public field makes this line throw.
        var catalogue = typeof(AscomClaims).GetFields().Select(field => (ClaimDataContract)field.GetValue(null))
            .Where(claim => claim.ClaimType == AscomClaimTypes.Service).Select(claim => claim.Value).ToList();

        // Gathers, deduplicated, the service values of RequireClaim attributes declared directly
        // on the contract's methods (inherit is false).
        var required = contract.GetMethods().SelectMany(method => method.GetCustomAttributes(typeof(RequireClaimAttribute), false))
            .Cast<RequireClaimAttribute>().Where(attribute => attribute.Type == AscomClaimTypes.Service).SelectMany(attribute => attribute.Values).Distinct().ToList();

        // Stops a contract with no service claims from passing the subset check below vacuously.
        Assert.NotEmpty(required);
        Assert.Empty(required.Except(catalogue));
    }

    [Fact]
    public void ClaimValuesAreTrimmedAndCompareWithoutOrder()
    {
        // Padding and the empty entry between the commas are dropped, leaving the two trimmed
        // names.
        var written = new RequireClaimAttribute(AscomClaimTypes.Service, " UserRead,, UserUpdate ");

        Assert.Equal(new[] { "UserRead", "UserUpdate" }, written.Values);
        // Order does not matter for equality, but a third constructor argument does.
        Assert.Equal(new RequireClaimAttribute(AscomClaimTypes.Service, "UserUpdate,UserRead"), written);
        Assert.NotEqual(new RequireClaimAttribute(AscomClaimTypes.Service, "UserUpdate,UserRead", "host"), written);
    }

    [Fact]
    public void AsyncTwinsShareTheWireContractOfTheirServices()
    {
        // Pairs each interface ending in Async with the same-namespace type named without the
        // suffix, keeping pairs where both declare ServiceContract directly.
        var types = typeof(IServiceBase).Assembly.GetTypes();
        var pairs = types.Where(type => type.IsInterface && type.Name.EndsWith("Async"))
            .Select(async => new { Async = async, Sync = types.SingleOrDefault(type => type.Namespace == async.Namespace && type.Name + "Async" == async.Name) })
            .Where(pair => pair.Sync != null && pair.Sync.IsDefined(typeof(ServiceContractAttribute), false) && pair.Async.IsDefined(typeof(ServiceContractAttribute), false)).ToList();

        Assert.NotEmpty(pairs);
        foreach (var pair in pairs)
        {
            var sync = ContractDescription.GetContract(pair.Sync);
            var async = ContractDescription.GetContract(pair.Async);
            // ContractDescription takes name and namespace from ServiceContract, defaulting to the
            // interface name, so each async twin must set both to match the sync contract.
            Assert.Equal(sync.Namespace + sync.Name, async.Namespace + async.Name);
        }
    }

    [Fact]
    public void AsyncStatusReplyIsTheServicesStatus()
    {
        var sync = ContractDescription.GetContract(typeof(IServiceSupervision)).Operations.Single(operation => operation.Name == "GetStatus");
        var async = ContractDescription.GetContract(typeof(IServiceSupervisionAsync)).Operations.Single(operation => operation.Name == "GetStatus");

        // Messages[1] is the reply, so both GetStatus operations must return the same type.
        Assert.Equal(sync.Messages[1].Body.ReturnValue.Type, async.Messages[1].Body.ReturnValue.Type);
    }

    [Fact]
    public void AccessGroupAndActiveDirectoryNotificationsParseTheirJson()
    {
        // Parse reads JsonContent; group 4 with added user 7 and removed user 8 yields the tuple
        // (4, 7, 8) asserted below.
        var access = AccessGroupsNotification.Parse(new NotificationData
        {
            OriginatorId = "o1",
            JsonContent = "{\"Groups\":[{\"GroupId\":4,\"Name\":\"Ward\",\"Timestamp\":\"AQI=\"}],\"Users\":[{\"GroupId\":4,\"Name\":\"Ward\",\"AddedUsers\":[7],\"RemovedUsers\":[8]}]}",
        });

        Assert.Equal("Ward", access.Groups.Single().Name);
        Assert.Equal(new byte[] { 1, 2 }, access.Groups.Single().Timestamp);
        var users = access.Users.Single();
        Assert.Equal((4, 7, 8), (users.GroupId, users.AddedUsers.Single(), users.RemovedUsers.Single()));
        // Without a Users key the collection is still empty and not null, since Assert.Empty
        // throws on null.
        Assert.Empty(AccessGroupsNotification.Parse(new NotificationData { JsonContent = "{\"Groups\":[]}" }).Users);

        Assert.Equal(3, ActiveDirectoryNotification.Parse(new NotificationData { JsonContent = "{\"SiteId\":3}" }).SiteId);
    }

    [Fact]
    public void ServerSideValuesReachTheClientThroughTheWire()
    {
        // Only PinHash is set, yet HasEncryptedPin must be true on the deserialized copy.
        Assert.True(RoundTrip(new UserDataContract { PinHash = "hash" }).HasEncryptedPin);
        Assert.Equal(new[] { 4, 5 }, RoundTrip(new AssignmentRoleWithCompetenceCredentialIds { CompetenceCredentialIds = new List<int> { 4, 5 } }).CompetenceCredentialIds);
        Assert.Equal(new[] { 6 }, RoundTrip(new AssignmentRoleWithMessagingGroupIds { MessagingGroupIds = new List<int> { 6 } }).MessagingGroupIds);
    }

    [Fact]
    public void EqualIdNamesAreOneKey()
    {
        // Equal Id and Name collapse to one set entry, so Equals and GetHashCode compare by value;
        // Name counts too, even when null.
        var names = new HashSet<IdNameDataContract> { new IdNameDataContract { Id = 1, Name = "Ward" }, new IdNameDataContract { Id = 1, Name = "Ward" } };

        Assert.Single(names);
        Assert.False(new IdNameDataContract { Id = 1, Name = "Ward" }.Equals(new IdNameDataContract { Id = 1, Name = null }));
    }

    [Fact]
    public void ContractsWithoutTheirRelatedObjectsStillFormat()
    {
        // Related objects are missing or empty shells, yet ToString must still show the ids.
        Assert.Contains("R:3", new EventLevelDataContract { AssignmentRoleId = 3 }.ToString());
        Assert.Contains("Id:7", new WorkShiftAssignmentDataContract { Id = 7, User = new UserDataContract(), DeviceAddress = new DeviceAddressDataContract(), WorkShift = new WorkShiftDataContract() }.ToString());
    }

    [Fact]
    public void RedirectedAlertKeepsItsTargetsWhenParsed()
    {
        // User ids 1, 2 and group id 4 go into JsonContent, and Parse of that JSON alone must
        // restore both lists.
        var sent = AlertNotification.AlertRedirectionOccurred(3, new[] { 1, 2 }, new[] { 4 });

        var received = AlertNotification.Parse(new NotificationData { JsonContent = sent.JsonContent });

        Assert.Equal(new[] { 1, 2 }, received.UserIds);
        Assert.Equal(new[] { 4 }, received.GroupIds);
    }
}
