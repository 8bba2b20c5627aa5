/*
 * Checks, one enum family per test, how values cross between the model enums and the contract
 * enums in each direction the program uses them. Three helpers carry every case: Mapped converts
 * through an AutoMapper map, Cast converts by underlying number, and OnTheWire asserts the
 * converted value and then round-trips it through DataContractSerializer. Families sent to the
 * server go through OnTheWire, while families that only arrive are compared directly, because the
 * serializer step checks the contract side only.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Xunit;

// Each family: a value a caller sets arrives as the contract member it means, by the path the program
// takes (a hand-written converter, the facade's cast, or an enum map registered as MapperInitializer
// registers it, which AutoMapper maps by value), and the serializer takes it; names the server uses
// arrive back as the model member they mean. MapperInitializer itself loads WPF types and cannot run
// under Mono.
public class EnumJoinTests
{
    /// <summary>
    /// The map is registered on the static Mapper right before it is used, so each case works
    /// whatever order xUnit runs the tests in and no test relies on a map another one registered.
    /// </summary>
    private static TContract Mapped<TModel, TContract>(TModel value)
    {
        Mapper.CreateMap<TModel, TContract>();
        return Mapper.Map<TModel, TContract>(value);
    }

    /// <summary>
    /// Enum.ToObject keeps the underlying number and gives it the type T, so names play no part and
    /// a row passes only where the two members share a number. If T has no member with that number,
    /// the result still holds it and the equality assert then fails.
    /// </summary>
    private static T Cast<T>(Enum value) => (T)Enum.ToObject(typeof(T), value);

    /// <summary>
    /// The first assert checks the conversion itself. The round trip then fails the test if the
    /// serializer refuses the value or reads back a different member, which a plain equality check
    /// cannot show.
    /// </summary>
    private static void OnTheWire<T>(T sent, T expected)
    {
        Assert.Equal(expected, sent);
        var serializer = new DataContractSerializer(typeof(T));
        using (var stream = new MemoryStream())
        {
            serializer.WriteObject(stream, sent);
            // WriteObject leaves the stream at its end, so it is rewound before ReadObject, which
            // would otherwise find nothing to read.
            stream.Position = 0;
            Assert.Equal(expected, (T)serializer.ReadObject(stream));
        }
    }

    /// <summary>
    /// Fixed and Read both expect Static, and the reverse cast from Static must give back each of
    /// them, so these rows hold only while Fixed and Read share one underlying value.
    /// </summary>
    [Theory]
    [InlineData(WorkShiftKind.Fixed, WorkShiftKindDataContract.Static)]
    [InlineData(WorkShiftKind.Read, WorkShiftKindDataContract.Static)]
    [InlineData(WorkShiftKind.Read_Write, WorkShiftKindDataContract.Dynamic)]
    [InlineData(WorkShiftKind.Regular, WorkShiftKindDataContract.Single)]
    [InlineData(WorkShiftKind.Static, WorkShiftKindDataContract.OneDay)]
    public void WorkShiftKind_AsTheShiftFacadeSendsIt(WorkShiftKind kind, WorkShiftKindDataContract meant)
    {
        OnTheWire(Cast<WorkShiftKindDataContract>(kind), meant);
        Assert.Equal(kind, Cast<WorkShiftKind>(meant));
    }

    /// <summary>
    /// Every strategy has its own contract member, so the map is checked in both directions and
    /// each row must come back as the strategy it started from.
    /// </summary>
    [Theory]
    [InlineData(WorkShiftStrategy.Fixed, WorkShiftStrategyV2DataContract.Static)]
    [InlineData(WorkShiftStrategy.Calendar, WorkShiftStrategyV2DataContract.Dynamic)]
    [InlineData(WorkShiftStrategy.Manual, WorkShiftStrategyV2DataContract.NoWorkShift)]
    [InlineData(WorkShiftStrategy.RoleBased, WorkShiftStrategyV2DataContract.Role)]
    [InlineData(WorkShiftStrategy.TemplateBasedReact, WorkShiftStrategyV2DataContract.MobileFullTimeOnly)]
    [InlineData(WorkShiftStrategy.WebReact, WorkShiftStrategyV2DataContract.MobilePartTimeOnly)]
    public void WorkShiftStrategy_AsTheAreaMapSendsIt(WorkShiftStrategy strategy, WorkShiftStrategyV2DataContract meant)
    {
        OnTheWire(Mapped<WorkShiftStrategy, WorkShiftStrategyV2DataContract>(strategy), meant);
        Assert.Equal(strategy, Mapped<WorkShiftStrategyV2DataContract, WorkShiftStrategy>(meant));
    }

    /// <summary>
    /// Only the outgoing direction is checked for team kinds.
    /// </summary>
    [Theory]
    [InlineData(TeamKind.PrimaryOnCall, TeamKindDataContract.Purple)]
    [InlineData(TeamKind.HisGod, TeamKindDataContract.Cerise)]
    [InlineData(TeamKind.NoSpecific, TeamKindDataContract.NoSpecific)]
    public void TeamKind_AsAnAddedTeamGoesOut(TeamKind kind, TeamKindDataContract meant) =>
        OnTheWire(Mapped<TeamKind, TeamKindDataContract>(kind), meant);

    [Theory]
    [InlineData(DeviceAddressKindModel.Personal, DeviceAddressKindDataContract.Regular)]
    [InlineData(DeviceAddressKindModel.Shared, DeviceAddressKindDataContract.Additional)]
    [InlineData(DeviceAddressKindModel.Fixed, DeviceAddressKindDataContract.Fixed)]
    public void DeviceAddressKind_ServerNamesArriveAsTheKindsTheyMean(DeviceAddressKindModel kind, DeviceAddressKindDataContract serverName)
    {
        OnTheWire(Mapped<DeviceAddressKindModel, DeviceAddressKindDataContract>(kind), serverName);
        Assert.Equal(kind, Mapped<DeviceAddressKindDataContract, DeviceAddressKindModel>(serverName));
    }

    /// <summary>
    /// Only the contract-to-model map is checked, with no serializer step, because these kinds are
    /// tested as they come from the server.
    /// </summary>
    [Theory]
    [InlineData(DeviceShareKindModel.Shared, DeviceShareKindDataContract.SharedWithDeviceExtension)]
    [InlineData(DeviceShareKindModel.SharedWithDevice, DeviceShareKindDataContract.Shared)]
    [InlineData(DeviceShareKindModel.User, DeviceShareKindDataContract.SharedLogin)]
    [InlineData(DeviceShareKindModel.Function, DeviceShareKindDataContract.NotShared)]
    public void DeviceShareKind_FiltersMatchWhatTheServerSends(DeviceShareKindModel filter, DeviceShareKindDataContract sent) =>
        Assert.Equal(filter, Mapped<DeviceShareKindDataContract, DeviceShareKindModel>(sent));

    [Theory]
    [InlineData(MessagingGroupSendKindModel.Sequential, MessagingGroupSendKindDataContract.Tactical)]
    [InlineData(MessagingGroupSendKindModel.Multicast, MessagingGroupSendKindDataContract.MulticastCategory)]
    [InlineData(MessagingGroupSendKindModel.Broadcast, MessagingGroupSendKindDataContract.UnknownSendKind)]
    [InlineData(MessagingGroupSendKindModel.License, MessagingGroupSendKindDataContract.License)]
    public void MessagingGroupSendKind_FilterKindsAreDefinedOnTheWire(MessagingGroupSendKindModel kind, MessagingGroupSendKindDataContract meant)
    {
        OnTheWire(Mapped<MessagingGroupSendKindModel, MessagingGroupSendKindDataContract>(kind), meant);
        Assert.Equal(kind, Mapped<MessagingGroupSendKindDataContract, MessagingGroupSendKindModel>(meant));
    }

    /// <summary>
    /// Organization kinds go through the hand-written Convert methods rather than a map. Site goes
    /// out and comes back as Site, while the server's Organisation arrives as Department, and that
    /// direction is checked inbound only.
    /// </summary>
    [Fact]
    public void OrganizationKind_SiteAndOrganisationArriveAsTheKindsTheyMean()
    {
        var site = new OrganizationModel { Id = 1, Name = "Hospital", Kind = OrganizationKindModel.Site };
        OnTheWire(site.Convert().Kind, OrganizationKindDataContract.Site);
        Assert.Equal(OrganizationKindModel.Site, new OrganizationDataContract { Kind = OrganizationKindDataContract.Site }.Convert().Kind);
        Assert.Equal(OrganizationKindModel.Department, new OrganizationDataContract { Kind = OrganizationKindDataContract.Organisation }.Convert().Kind);
    }

    [Theory]
    [InlineData(LocationKindDataContract.Unit, LocationKindModel.Unit)]
    [InlineData(LocationKindDataContract.Site, LocationKindModel.Site)]
    public void LocationKind_ServerKindsArriveAsTheModelKindsTheyMean(LocationKindDataContract sent, LocationKindModel meant)
    {
        // The contract is converted to a model and that model is converted back, so the kind must
        // survive both hand-written converters before the serializer sees it.
        var model = new LocationExDataContract { Id = 1, Name = "x", Kind = sent }.Convert();
        Assert.Equal(meant, model.Kind);
        OnTheWire(model.Convert().Kind, sent);
    }

    [Theory]
    [InlineData(ModuleTypeDataContract.TelligenceConnect, ModuleKind.Telligence)]
    [InlineData(ModuleTypeDataContract.EzCare, ModuleKind.EZCare)]
    [InlineData(ModuleTypeDataContract.NotSet, ModuleKind.Unknown)]
    [InlineData(ModuleTypeDataContract.UnitePlatformServer, ModuleKind.UnitePlatformServer)]
    public void ModuleKind_ServerKindsArriveAsTheModelKindsTheyMean(ModuleTypeDataContract sent, ModuleKind meant)
    {
        // NotSet arriving as Unknown is checked with the inbound map. The expected model kind is
        // then mapped outbound and must give back the member the server sent.
        Assert.Equal(meant, Mapped<ModuleTypeDataContract, ModuleKind>(sent));
        OnTheWire(Mapped<ModuleKind, ModuleTypeDataContract>(meant), sent);
    }

    /// <summary>
    /// Unit and DualModeNotificationReceiver both go out as Organization, so the conversion loses
    /// which one it was and only the outgoing direction can be tested.
    /// </summary>
    [Theory]
    [InlineData(AssignmentRoleTypeEnumModel.Unit, AssignmentRoleTypeEnumDataContract.Organization)]
    [InlineData(AssignmentRoleTypeEnumModel.DualModeNotificationReceiver, AssignmentRoleTypeEnumDataContract.Organization)]
    [InlineData(AssignmentRoleTypeEnumModel.OnCall, AssignmentRoleTypeEnumDataContract.OnCall)]
    public void AssignmentRoleType_AsTheConverterSendsIt(AssignmentRoleTypeEnumModel type, AssignmentRoleTypeEnumDataContract meant) =>
        OnTheWire(type.Convert(), meant);

    /// <summary>
    /// The event-level values are checked by number through Cast, and only outbound.
    /// </summary>
    [Theory]
    [InlineData(KindAssignedEnum.AllAssignedInOneRole, KindAssignedEnumDataContract.ForAllAssigned)]
    [InlineData(KindAssignedEnum.Zones, KindAssignedEnumDataContract.ZoneAssigned)]
    [InlineData(KindAssignedEnum.CatchnetRecipientAllEvents, KindAssignedEnumDataContract.AllEventsAssigned)]
    [InlineData(KindAssignedEnum.SpecificRole, KindAssignedEnumDataContract.Default)]
    public void KindAssigned_AsTheEventLevelConverterSendsIt(KindAssignedEnum kind, KindAssignedEnumDataContract meant) =>
        OnTheWire(Cast<KindAssignedEnumDataContract>(kind), meant);

    [Theory]
    [InlineData(ModuleStateKind.Busy, ModuleStateDataContract.Querying)]
    [InlineData(ModuleStateKind.VALID, ModuleStateDataContract.Operating)]
    [InlineData(ModuleStateKind.ERROR, ModuleStateDataContract.Faulted)]
    public void ModuleState_AsTheDirectoryMapSendsIt(ModuleStateKind state, ModuleStateDataContract meant) =>
        OnTheWire(Mapped<ModuleStateKind, ModuleStateDataContract>(state), meant);

    /// <summary>
    /// Import states are only received, so the cast runs from contract to model and nothing is
    /// serialized.
    /// </summary>
    [Theory]
    [InlineData(SyncActiveDirectoryUserImportStateDataContract.ReadyToImport, SyncActiveDirectoryUserImportStateModel.Success)]
    [InlineData(SyncActiveDirectoryUserImportStateDataContract.Succeeded, SyncActiveDirectoryUserImportStateModel.ImportSuccess)]
    [InlineData(SyncActiveDirectoryUserImportStateDataContract.FailedUserCallIdAlreadyInUse, SyncActiveDirectoryUserImportStateModel.CallIdAlreadyExist)]
    public void SyncActiveDirectoryUserImportState_ServerStatesArriveAsTheNamesTheScreensTest(SyncActiveDirectoryUserImportStateDataContract sent, SyncActiveDirectoryUserImportStateModel meant) =>
        Assert.Equal(meant, Cast<SyncActiveDirectoryUserImportStateModel>(sent));
}
