/*
 * Registers AutoMapper type maps between the service data contracts and the presentation models in
 * the static Mapper configuration, so the rest of the program can convert in either direction with
 * Mapper.Map. Initialize runs the whole list, calling InitializeEhrMappings partway through, and
 * only then sets a static flag that turns later calls into no-ops. Most maps pair members by name.
 * A few ignore members, compute them, rename them or translate enum values. Maps must be
 * registered before any Mapper.Map call for these types, so Initialize has to run first.
 */
using System;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters
{
	/// <summary>
	/// Holds no state except the flag below. Every map lives in AutoMapper's static configuration,
	/// so the registrations made here are shared by every caller in the process.
	/// </summary>
	internal static class MapperInitializer
	{
		/// <summary>
		/// Starts false and becomes true only after the last map is registered. If any CreateMap
		/// call throws, the flag stays false, and the next Initialize call starts the whole list
		/// again from the top.
		/// </summary>
		private static bool initialized;

		/// <summary>
		/// Registers every map on the first completed run. Later calls stop at the flag check, so
		/// the same CreateMap calls are not repeated against the shared configuration.
		/// </summary>
		public static void Initialize()
		{
			if (!initialized)
			{
				// Applications map from contract to model only. No map back to
				// ApplicationDataContract is registered here.
				Mapper.CreateMap<ApplicationDataContract, ApplicationModel>();

				// Outbound device address: CurrentUser on the contract is left unset. Kind is
				// translated, so the model's SharedWithDeviceExtension becomes SharedWithDevice.
				// Any other value is cast by its numeric value, so both enums need matching
				// numbers for their shared members.
				Mapper.CreateMap<DeviceAddressModel, DeviceAddressDataContract>()
					.ForMember(dest => dest.CurrentUser, opt => opt.Ignore())
					.ForMember(dest => dest.Kind, opt => opt.MapFrom(src => (src.Kind == DeviceAddressKindModel.SharedWithDeviceExtension ? DeviceAddressKindDataContract.SharedWithDevice : (DeviceAddressKindDataContract)src.Kind)));
				// Inbound device address: Kind becomes SharedWithDeviceExtension when the contract
				// carries a DeviceTypeWithCategory whose ShareKind has numeric value 2. Otherwise
				// Kind is cast by number, and a null DeviceTypeWithCategory goes straight to that
				// cast. Example: a contract with Kind SharedWithDevice and ShareKind 2 gives
				// SharedWithDeviceExtension, and mapping that model back out yields
				// SharedWithDevice again.
				Mapper.CreateMap<DeviceAddressDataContract, DeviceAddressModel>()
					.ForMember(dest => dest.Kind, opt => opt.MapFrom(src => ((src.DeviceTypeWithCategory != null) && ((int)src.DeviceTypeWithCategory.ShareKind == 2)) ? DeviceAddressKindModel.SharedWithDeviceExtension : (DeviceAddressKindModel)src.Kind));
				// A same-type map lets a device address model be mapped onto another instance of
				// its own type, member by member by name. The other Model-to-Model maps in this
				// list serve the same purpose for their types.
				Mapper.CreateMap<DeviceAddressModel, DeviceAddressModel>();

				Mapper.CreateMap<SiteModel, SiteDataContract>();
				Mapper.CreateMap<SiteDataContract, SiteModel>();

				Mapper.CreateMap<ServerEndpointModel, ServerEndpointDataContract>();
				Mapper.CreateMap<ServerEndpointDataContract, ServerEndpointModel>();

				Mapper.CreateMap<DeviceTypeWithCategoryModel, DeviceTypeWithCategoryDataContract>();
				Mapper.CreateMap<DeviceTypeWithCategoryDataContract, DeviceTypeWithCategoryModel>();
				Mapper.CreateMap<DeviceTypeWithCategoryModel, DeviceTypeWithCategoryModel>();

				// Device type images are ignored in both directions, so Image is never carried
				// across by these maps.
				Mapper.CreateMap<DeviceTypeModel, DeviceTypeDataContract>().ForMember(dest => dest.Image, opt => opt.Ignore());
				Mapper.CreateMap<DeviceTypeDataContract, DeviceTypeModel>().ForMember(dest => dest.Image, opt => opt.Ignore());

				Mapper.CreateMap<CategoryModel, CategoryDataContract>();
				// Inbound category leaves Timestamp on the model unset. The outbound map has no
				// override and copies every name-matched member.
				Mapper.CreateMap<CategoryDataContract, CategoryModel>().ForMember(dest => dest.Timestamp, opt => opt.Ignore());
				Mapper.CreateMap<CategoryModel, CategoryModel>();

				Mapper.CreateMap<ClaimModel, ClaimDataContract>();
				Mapper.CreateMap<ClaimDataContract, ClaimModel>();

				Mapper.CreateMap<RoleModel, RoleDataContract>();
				Mapper.CreateMap<RoleDataContract, RoleModel>();

				Mapper.CreateMap<RoleAssociationModel, RoleAssociationDataContract>();
				Mapper.CreateMap<RoleAssociationDataContract, RoleAssociationModel>();

				// Access right groups come in from three contract shapes. Outbound,
				// CustomGroupChildren on the contract is left unset. From the full contract the
				// model's CustomGroupChildrenIds is skipped, and from the Mini contract both child
				// members are skipped. From the Lite contract only CustomGroupChildren is skipped,
				// leaving CustomGroupChildrenIds to ordinary name matching.
				Mapper.CreateMap<AccessRightGroupModel, AccessRightGroupDataContract>().ForMember(dest => dest.CustomGroupChildren, opt => opt.Ignore());
				Mapper.CreateMap<AccessRightGroupDataContract, AccessRightGroupModel>().ForMember(dest => dest.CustomGroupChildrenIds, opt => opt.Ignore());
				Mapper.CreateMap<AccessRightGroupMiniDataContract, AccessRightGroupModel>().ForMember(dest => dest.CustomGroupChildrenIds, opt => opt.Ignore()).ForMember(dest => dest.CustomGroupChildren, opt => opt.Ignore());
				Mapper.CreateMap<AccessRightGroupLiteDataContract, AccessRightGroupModel>().ForMember(dest => dest.CustomGroupChildren, opt => opt.Ignore());
				Mapper.CreateMap<AccessRightGroupModel, AccessRightGroupModel>();

				Mapper.CreateMap<OrganizationScopeModel, OrganizationScopeDataContract>();
				Mapper.CreateMap<OrganizationScopeDataContract, OrganizationScopeModel>();
				Mapper.CreateMap<OrganizationScopeModel, OrganizationScopeModel>();

				Mapper.CreateMap<LocationDataContract, LocationModel>();
				Mapper.CreateMap<LocationModel, LocationDataContract>();

				Mapper.CreateMap<LocationKindModel, LocationKindDataContract>();
				Mapper.CreateMap<LocationKindDataContract, LocationKindModel>();

				Mapper.CreateMap<LocationConditionDataContract, LocationConditionModel>();
				Mapper.CreateMap<LocationConditionModel, LocationConditionDataContract>();

				// Locations with conditions, like the plain location, kind and condition types
				// above, map both ways with no overrides.
				Mapper.CreateMap<LocationWithConditionDataContract, LocationWithConditionModel>();
				Mapper.CreateMap<LocationWithConditionModel, LocationWithConditionDataContract>();

				Mapper.CreateMap<ModuleDataContract, ModuleModel>();
				Mapper.CreateMap<ModuleModel, ModuleDataContract>();
				Mapper.CreateMap<ModuleModel, ModuleModel>();

				Mapper.CreateMap<LicensingRoleDataContract, LicensingRoleModel>();
				Mapper.CreateMap<LicensingRoleModel, LicensingRoleDataContract>();

				// Synchronization types and their kind, state and action types map from contract
				// to model only. The same-type model maps that follow add copying between models,
				// with no map back to the contracts.
				Mapper.CreateMap<ModuleSynchronizationDataContract, ModuleSynchronizationModel>();
				Mapper.CreateMap<ModuleSynchronizationKindDataContract, ModuleSynchronizationKindModel>();
				Mapper.CreateMap<ModuleSynchronizationStateDataContract, ModuleSynchronizationStateModel>();
				Mapper.CreateMap<ModuleSynchronizationActionDataContract, ModuleSynchronizationActionModel>();

				Mapper.CreateMap<ModuleSynchronizationModel, ModuleSynchronizationModel>();
				Mapper.CreateMap<ModuleSynchronizationKindModel, ModuleSynchronizationKindModel>();
				Mapper.CreateMap<ModuleSynchronizationStateModel, ModuleSynchronizationStateModel>();
				Mapper.CreateMap<ModuleSynchronizationActionModel, ModuleSynchronizationActionModel>();

				Mapper.CreateMap<SyncUserModel, SyncUserDataContract>();
				Mapper.CreateMap<SyncUserDataContract, SyncUserModel>();

				Mapper.CreateMap<SyncDeviceModel, SyncDeviceDataContract>();
				Mapper.CreateMap<SyncDeviceDataContract, SyncDeviceModel>();

				Mapper.CreateMap<SyncBroadcastMessagingGroupModel, SyncBroadcastMessagingGroupDataContract>();
				Mapper.CreateMap<SyncBroadcastMessagingGroupDataContract, SyncBroadcastMessagingGroupModel>();

				Mapper.CreateMap<SyncMulticastMessagingGroupModel, SyncMulticastMessagingGroupDataContract>();
				Mapper.CreateMap<SyncMulticastMessagingGroupDataContract, SyncMulticastMessagingGroupModel>();
				// Multicast group members and the sequential group types below are mapped inbound
				// only.
				Mapper.CreateMap<SyncMulticastMessagingGroupMemberDataContract, SyncMulticastMessagingGroupMemberModel>();

				Mapper.CreateMap<SyncSequentialMessagingGroupDataContract, SyncSequentialMessagingGroupModel>();
				Mapper.CreateMap<SyncSequentialMessagingGroupMemberDataContract, SyncSequentialMessagingGroupMemberModel>();

				// Module fault types map inbound only, plus same-type model maps below.
				Mapper.CreateMap<ModuleFaultDataContract, ModuleFaultModel>();
				Mapper.CreateMap<ModuleFaultKindDataContract, ModuleFaultKindModel>();
				Mapper.CreateMap<ModuleFaultExceptionKindDataContract, ModuleFaultExceptionKindModel>();

				Mapper.CreateMap<ModuleFaultModel, ModuleFaultModel>();
				Mapper.CreateMap<ModuleFaultKindModel, ModuleFaultKindModel>();
				Mapper.CreateMap<ModuleFaultExceptionKindModel, ModuleFaultExceptionKindModel>();

				Mapper.CreateMap<ModuleRoleDataContract, ModuleRoleModel>();
				Mapper.CreateMap<ModuleRoleModel, ModuleRoleDataContract>();
				Mapper.CreateMap<ModuleRoleModel, ModuleRoleModel>();

				Mapper.CreateMap<ModuleApiModel, ModuleApiDataContract>();
				Mapper.CreateMap<ModuleApiDataContract, ModuleApiModel>();

				Mapper.CreateMap<ApiVersionModel, ApiVersionDataContract>();
				Mapper.CreateMap<ApiVersionDataContract, ApiVersionModel>();

				Mapper.CreateMap<CapabilityModel, CapabilityDataContract>();
				Mapper.CreateMap<CapabilityDataContract, CapabilityModel>();

				Mapper.CreateMap<UniteCapabilityDataContract, UniteCapabilityModel>();
				Mapper.CreateMap<UniteCapabilityModel, UniteCapabilityDataContract>();

				Mapper.CreateMap<OperationDataContract, OperationModel>();
				Mapper.CreateMap<OperationModel, OperationDataContract>();

				Mapper.CreateMap<LimitationDataContract, LimitationModel>();
				Mapper.CreateMap<LimitationModel, LimitationDataContract>();

				Mapper.CreateMap<ApiVersionDataContract, ApiVersionModel>();
				Mapper.CreateMap<ApiVersionModel, ApiVersionDataContract>();

				Mapper.CreateMap<RelationDataContract, RelationModel>();
				Mapper.CreateMap<RelationModel, RelationDataContract>();

				Mapper.CreateMap<IpDectCapabilityDataContract, IpDectCapabilityModel>();
				Mapper.CreateMap<IpDectCapabilityModel, IpDectCapabilityDataContract>();

				// ModuleKind and ModuleStateKind sit on the model side of these pairs even though
				// they lack the Model suffix. Each pair maps in both directions.
				Mapper.CreateMap<ModuleTypeDataContract, ModuleKind>();
				Mapper.CreateMap<ModuleKind, ModuleTypeDataContract>();

				Mapper.CreateMap<ModuleStateDataContract, ModuleStateKind>();
				Mapper.CreateMap<ModuleStateKind, ModuleStateDataContract>();

				Mapper.CreateMap<BrandKindDataContract, BrandKindModel>();
				Mapper.CreateMap<BrandKindModel, BrandKindDataContract>();

				Mapper.CreateMap<HardwareKindDataContract, HardwareKindModel>();
				Mapper.CreateMap<HardwareKindModel, HardwareKindDataContract>();

				Mapper.CreateMap<PbxProtocolKindDataContract, PbxProtocolKindModel>();
				Mapper.CreateMap<PbxProtocolKindModel, PbxProtocolKindDataContract>();

				Mapper.CreateMap<OrganizationKindDataContract, OrganizationKindModel>();
				Mapper.CreateMap<OrganizationKindModel, OrganizationKindDataContract>();

				Mapper.CreateMap<OrganizationDataContract, OrganizationModel>();
				Mapper.CreateMap<OrganizationModel, OrganizationDataContract>();

				Mapper.CreateMap<OrganizationExDataContract, OrganizationExModel>();
				Mapper.CreateMap<OrganizationExModel, OrganizationExDataContract>();
				// An extended organization model can also be mapped down onto a plain
				// OrganizationModel, copying the members whose names match. The
				// LocationExModel-to-LocationModel map below does the same for locations.
				Mapper.CreateMap<OrganizationExModel, OrganizationModel>();

				Mapper.CreateMap<LocationExDataContract, LocationExModel>();
				Mapper.CreateMap<LocationExModel, LocationExDataContract>();
				Mapper.CreateMap<LocationExModel, LocationModel>();

				// Organizations with a light parent are mapped from contract to model only.
				Mapper.CreateMap<OrganizationWithParentLightDataContract, OrganizationWithParentLightModel>();

				// User and site search filters map both ways, so a filter built in the model can
				// be sent and one received can be shown.
				Mapper.CreateMap<UserSearchFilterDataContract, UserSearchFilterModel>();
				Mapper.CreateMap<UserSearchFilterModel, UserSearchFilterDataContract>();

				Mapper.CreateMap<SiteSearchFilterDataContract, SiteSearchFilterModel>();
				Mapper.CreateMap<SiteSearchFilterModel, SiteSearchFilterDataContract>();

				Mapper.CreateMap<TeamModel, TeamDataContract>();
				Mapper.CreateMap<TeamDataContract, TeamModel>();

				// Teams with an optional icon get both directions plus a same-type map. Plain
				// teams above get only the two directions.
				Mapper.CreateMap<TeamWithOptionalIconModel, TeamWithOptionalIconDataContract>();
				Mapper.CreateMap<TeamWithOptionalIconDataContract, TeamWithOptionalIconModel>();
				Mapper.CreateMap<TeamWithOptionalIconModel, TeamWithOptionalIconModel>();

				Mapper.CreateMap<UserAssignmentLiteDataContract, UserAssignmentLiteModel>();
				Mapper.CreateMap<UserAssignmentLiteModel, UserAssignmentLiteDataContract>();

				// Static assignment locations use the contract type from the Deprecated namespace
				// in both directions.
				Mapper.CreateMap<Services.DataContracts.Deprecated.OldStaticAssignmentLocationDataContract, StaticAssignmentLocationModel>();
				Mapper.CreateMap<StaticAssignmentLocationModel, Services.DataContracts.Deprecated.OldStaticAssignmentLocationDataContract>();
				Mapper.CreateMap<StaticAssignmentLocationModel, StaticAssignmentLocationModel>();

				Mapper.CreateMap<Services.DataContracts.Deprecated.OldStaticAssignmentDataContract, Services.DataContracts.Deprecated.OldStaticAssignmentDataContract>();
				// A StaticAssignmentModel maps out to the deprecated contract, with no inbound map
				// back to the model here. The line above lets the deprecated contract be mapped
				// onto another instance of itself.
				Mapper.CreateMap<StaticAssignmentModel, Services.DataContracts.Deprecated.OldStaticAssignmentDataContract>();

				// Work shift assignments, in full and small forms, each get both directions plus a
				// same-type map.
				Mapper.CreateMap<WorkShiftAssignmentModel, WorkShiftAssignmentDataContract>();
				Mapper.CreateMap<WorkShiftAssignmentDataContract, WorkShiftAssignmentModel>();
				Mapper.CreateMap<WorkShiftAssignmentModel, WorkShiftAssignmentModel>();

				Mapper.CreateMap<WorkShiftAssignmentSmallModel, WorkShiftAssignmentSmallDataContract>();
				Mapper.CreateMap<WorkShiftAssignmentSmallDataContract, WorkShiftAssignmentSmallModel>();
				Mapper.CreateMap<WorkShiftAssignmentSmallModel, WorkShiftAssignmentSmallModel>();

				Mapper.CreateMap<WorkShiftDataContract, WorkShiftModel>();
				Mapper.CreateMap<WorkShiftModel, WorkShiftDataContract>();

				Mapper.CreateMap<WorkShiftTemplateItemModel, WorkShiftTemplateItemDataContract>();
				Mapper.CreateMap<WorkShiftTemplateItemDataContract, WorkShiftTemplateItemModel>();

				// Inbound assignment area: the model's WorkShiftStrategy is read from the
				// contract's WorkShiftStrategyV2. The contract's older WorkShiftStrategy member
				// plays no part when receiving.
				Mapper.CreateMap<AssignmentAreaDataContract, AssignmentAreaModel>()
					.ForMember(dest => dest.WorkShiftStrategy, opt => opt.MapFrom(source => source.WorkShiftStrategyV2));


				// Outbound, both contract members are filled. The older WorkShiftStrategy gets the
				// model strategy's numeric value capped at 3 by Math.Min, while
				// WorkShiftStrategyV2 receives the model value itself. Example: a strategy with
				// numeric value 5 sends 3 in the older member; a value of 2 sends 2.
				Mapper.CreateMap<AssignmentAreaModel, AssignmentAreaDataContract>()
					.ForMember(dest => dest.WorkShiftStrategy, opt => opt.MapFrom(source => Math.Min(3, (int)source.WorkShiftStrategy)))
					.ForMember(dest => dest.WorkShiftStrategyV2, opt => opt.MapFrom<WorkShiftStrategy>(source => source.WorkShiftStrategy));

				Mapper.CreateMap<AssignmentAreaModel, AssignmentAreaModel>();

				// These pair the model's WorkShiftStrategy enum with the V2 contract enum in both
				// directions.
				Mapper.CreateMap<WorkShiftStrategyV2DataContract, WorkShiftStrategy>();
				Mapper.CreateMap<WorkShiftStrategy, WorkShiftStrategyV2DataContract>();

				// Search results map to SearchStateModel with Count set to the number of items in
				// Result, counted with LINQ's Count(). Other members pair by name. Example: a
				// Result holding 12 entries gives Count 12.
				Mapper.CreateMap<WorkShiftResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<EventDataContract, EventModel>();
				Mapper.CreateMap<EventModel, EventDataContract>();

				Mapper.CreateMap<EventLiteDataContract, EventLiteModel>();
				Mapper.CreateMap<EventLiteModel, EventLiteDataContract>();

				// Inbound only. LocationIds and CatchNetProcedures on the model are left unset by
				// this map.
				Mapper.CreateMap<EventLiteWithLocationsLiteDataContract, EventLiteWithLocationLiteModel>()
					.ForMember(dest => dest.LocationIds, opt => opt.Ignore())
					.ForMember(dest => dest.CatchNetProcedures, opt => opt.Ignore());

				Mapper.CreateMap<EventLiteModel, EventLiteDataContract>();
				Mapper.CreateMap<EventElementModel, EventElementDataContract>();
				Mapper.CreateMap<EventElementDataContract, EventElementModel>();

				// Contract-to-model pairs every name-matched member. ReverseMap then registers
				// model-to-contract, and the Ignore calls after it apply only to that reversed
				// map. They leave the contract's Integration and ModuleEventAssignmentId unset
				// when sending.
				Mapper.CreateMap<EventAssignmentDataContract, EventAssignmentModel>()
					.ReverseMap()
					.ForMember(m => m.Integration, opt => opt.Ignore())
					.ForMember(m => m.ModuleEventAssignmentId, opt => opt.Ignore());

				// TemplateId is ignored on each side. The ForMember before ReverseMap applies to
				// the model and the one after it to the contract, so TemplateId never travels in
				// either direction.
				Mapper.CreateMap<EventConditionDataContract, EventConditionModel>()
					.ForMember(m => m.TemplateId, opt => opt.Ignore())
					.ReverseMap()
					.ForMember(m => m.TemplateId, opt => opt.Ignore());

				// One CreateMap with ReverseMap gives both directions for static event element
				// values, with no overrides.
				Mapper.CreateMap<StaticEventElementValueModel, StaticEventElementValueDataContract>()
					.ReverseMap();

				Mapper.CreateMap<EventKindDataContract, EventKindModel>();
				Mapper.CreateMap<EventKindModel, EventKindDataContract>();

				Mapper.CreateMap<CatchNetProcedureDataContract, CatchNetProcedureModel>();
				Mapper.CreateMap<CatchNetProcedureModel, CatchNetProcedureDataContract>();

				// Inbound user: Image and MessagingGroups on the model are left unset.
				// IsAdministrator is derived, so a contract with no Site maps as administrator and
				// one with any Site does not. PasswordHash is never copied from the contract. It
				// is set to a fixed string constant when HasPassword is true and to null
				// otherwise, so a non-null PasswordHash after mapping only reflects HasPassword.
				Mapper.CreateMap<UserDataContract, UserModel>().ForMember(dest => dest.Image, opt => opt.Ignore())
					.ForMember(dest => dest.IsAdministrator, opt => opt.MapFrom(source => source.Site == null))
					.ForMember(dest => dest.MessagingGroups, opt => opt.Ignore())
					.ForMember(dest => dest.PasswordHash, opt => opt.MapFrom(src => src.HasPassword ? "|^ h3{vH~-?+T#p-" : null));
				
				// Outbound user leaves Image and SharedDeviceAddresses on the contract unset.
				// Every other name-matched member is copied.
				Mapper.CreateMap<UserModel, UserDataContract>()
					.ForMember(dest => dest.Image, opt => opt.Ignore())
					.ForMember(dest => dest.SharedDeviceAddresses, opt => opt.Ignore());

				// Copying a user model onto an existing user model skips Image, so the target
				// keeps its own Image value.
				Mapper.CreateMap<UserModel, UserModel>().ForMember(dest => dest.Image, opt => opt.Ignore());

				Mapper.CreateMap<IdNameDataContract, IdNameModel>();
				Mapper.CreateMap<IdNameModel, IdNameDataContract>();
				Mapper.CreateMap<IdNameModel, IdNameModel>();

				Mapper.CreateMap<MessagingGroupDataContract, MessagingGroupModel>();
				// Roles, child groups, parent groups and the access right group are never sent
				// when a messaging group model is mapped to the contract. Those links are only
				// read when receiving. A group nested in another model goes out as its
				// MessagingGroupConverter would send it: an assignment or response team is a
				// Sequential group with its team kind.
				Mapper.CreateMap<MessagingGroupModel, MessagingGroupDataContract>()
					.ForMember(dest => dest.SendKind, opt => opt.MapFrom(src => src.SendKind == MessagingGroupSendKindModel.AssignmentTeam || src.SendKind == MessagingGroupSendKindModel.ResponseTeam ? MessagingGroupSendKindDataContract.Sequential : (MessagingGroupSendKindDataContract)src.SendKind))
					.ForMember(dest => dest.AssignmentRoles, opt => opt.Ignore())
					.ForMember(dest => dest.MessagingGroupChildren, opt => opt.Ignore())
					.ForMember(dest => dest.MessagingGroupParents, opt => opt.Ignore())
					.ForMember(dest => dest.AccessRightGroup, opt => opt.Ignore());

				Mapper.CreateMap<MessagingGroupModel, MessagingGroupModel>();

				Mapper.CreateMap<MessagingGroupDisciplineDataContract, MessagingGroupDisciplineModel>();
				Mapper.CreateMap<MessagingGroupDisciplineModel, MessagingGroupDisciplineDataContract>();

				Mapper.CreateMap<MessagingGroupDisciplineRoleDataContract, MessagingGroupDisciplineRoleModel>();
				Mapper.CreateMap<MessagingGroupDisciplineRoleModel, MessagingGroupDisciplineRoleDataContract>();

				Mapper.CreateMap<AssignmentRoleModel, AssignmentRoleDataContract>();
				Mapper.CreateMap<AssignmentRoleDataContract, AssignmentRoleModel>();

				Mapper.CreateMap<EventLevelDataContract, EventLevelModel>();
				Mapper.CreateMap<EventLevelModel, EventLevelDataContract>();

				// Standalone send kind enum maps. The outbound messaging group map above does not
				// use them for SendKind: it folds AssignmentTeam and ResponseTeam into Sequential
				// and casts any other kind to the contract value with the same number.
				Mapper.CreateMap<MessagingGroupSendKindDataContract, MessagingGroupSendKindModel>();
				Mapper.CreateMap<MessagingGroupSendKindModel, MessagingGroupSendKindDataContract>();
				Mapper.CreateMap<MessagingGroupSendKindModel, MessagingGroupSendKindModel>();

				Mapper.CreateMap<MessagingGroupMulticastStatusKindDataContract, MessagingGroupMulticastStatusKindModel>();
				Mapper.CreateMap<MessagingGroupMulticastStatusKindModel, MessagingGroupMulticastStatusKindDataContract>();
				Mapper.CreateMap<MessagingGroupMulticastStatusKindModel, MessagingGroupMulticastStatusKindModel>();

				Mapper.CreateMap<MessagingGroupMulticastUserDataContract, MessagingGroupMulticastUserModel>();
				Mapper.CreateMap<MessagingGroupMulticastUserModel, MessagingGroupMulticastUserDataContract>();
				Mapper.CreateMap<MessagingGroupMulticastUserModel, MessagingGroupMulticastUserModel>();

				Mapper.CreateMap<MessagingGroupSearchFilterDataContract, MessagingGroupSearchFilterModel>();
				Mapper.CreateMap<MessagingGroupSearchFilterModel, MessagingGroupSearchFilterDataContract>();
				Mapper.CreateMap<MessagingGroupSearchFilterModel, MessagingGroupSearchFilterModel>();

				// Count again comes from the number of Result items, the same as for the other
				// search result contracts mapped to SearchStateModel in this list.
				Mapper.CreateMap<MessagingGroupSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<AssignmentRoleSearchFilterDataContract, AssignmentRoleSearchFilterModel>();
				Mapper.CreateMap<AssignmentRoleSearchFilterModel, AssignmentRoleSearchFilterDataContract>();

				Mapper.CreateMap<AssignmentRoleSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<AssignmentRoleInGroupDataContract, AssignmentRoleInGroupModel>();
				// Outbound role-in-group leaves MessagingGroups on the contract unset. The inbound
				// map above has no such override.
				Mapper.CreateMap<AssignmentRoleInGroupModel, AssignmentRoleInGroupDataContract>()
					.ForMember(dest => dest.MessagingGroups, opt => opt.Ignore());

				Mapper.CreateMap<ModuleInformationDataContract, ModuleInformationModel>();
				Mapper.CreateMap<ModuleInformationModel, ModuleInformationDataContract>();

				// Outbound integration: the contract's EventManager is filled from the model's
				// card member. Driver is mapped explicitly, and its member values are converted by
				// the DriverModel-to-DriverDataContract map registered below.
				Mapper.CreateMap<IntegrationModel, IntegrationDataContract>()
					.ForMember(model => model.EventManager, m => m.MapFrom(contract => contract.CardiomaxCardModel))
					.ForMember(model => model.Driver, m => m.MapFrom(contract => contract.Driver));

				// Inbound integration: Kind is not copied but computed by passing the whole
				// contract to IntegrationKindModelConverter.KindOf. EventManager fills the model's
				// card member, and Driver maps as it does on the way out.
				Mapper.CreateMap<IntegrationDataContract, IntegrationModel>()
					.ForMember(model => model.Kind, m => m.MapFrom(contract => IntegrationKindModelConverter.KindOf(contract)))
					.ForMember(model => model.CardiomaxCardModel, m => m.MapFrom(contract => contract.EventManager))
					.ForMember(model => model.Driver, m => m.MapFrom(contract => contract.Driver));

				// Driver settings go both ways through the setting map below. Image presentation
				// server settings below are skipped in both directions.
				Mapper.CreateMap<DriverModel, DriverDataContract>();
				Mapper.CreateMap<DriverDataContract, DriverModel>();

				Mapper.CreateMap<ImagePresentationServerModel, ImagePresentationServerDataContract>().ForMember(d => d.Settings, opt => opt.Ignore());
				Mapper.CreateMap<ImagePresentationServerDataContract, ImagePresentationServerModel>().ForMember(d => d.Settings, opt => opt.Ignore());

				// GroupSettings is ignored on both sides, whatever the lambda parameters are
				// called. The ForMember before ReverseMap covers the model, and the one after it
				// covers the contract.
				Mapper.CreateMap<SettingDataContract, SettingModel>()
					.ForMember(contract => contract.GroupSettings, m => m.Ignore())
					.ReverseMap()
					.ForMember(m => m.GroupSettings, c => c.Ignore());

				// Inbound only. The model's card member comes from EventManager, as in the full
				// integration map.
				Mapper.CreateMap<IntegrationLiteWithModuleDataContract, IntegrationLiteWithModuleModel>()
					.ForMember(model => model.CardiomaxCardModel, m => m.MapFrom(contract => contract.EventManager));

				Mapper.CreateMap<IntegrationKindModel, IntegrationKindDataContract>();
				Mapper.CreateMap<IntegrationKindDataContract, IntegrationKindModel>();

				// Integration, event, element and static value templates each map both ways with
				// no overrides.
				Mapper.CreateMap<IntegrationTemplateModel, IntegrationTemplateDataContract>();
				Mapper.CreateMap<IntegrationTemplateDataContract, IntegrationTemplateModel>();

				Mapper.CreateMap<EventTemplateModel, EventTemplateDataContract>();
				Mapper.CreateMap<EventTemplateDataContract, EventTemplateModel>();

				Mapper.CreateMap<EventElementTemplateModel, EventElementTemplateDataContract>();
				Mapper.CreateMap<EventElementTemplateDataContract, EventElementTemplateModel>();

				Mapper.CreateMap<StaticEventElementValueTemplateModel, StaticEventElementValueTemplateDataContract>()
					.ReverseMap();

				Mapper.CreateMap<NumberPlanModel, NumberPlanDataContract>();
				Mapper.CreateMap<NumberPlanDataContract, NumberPlanModel>();

				Mapper.CreateMap<DeviceAddressSearchFilterDataContract, DeviceAddressSearchFilterModel>();
				Mapper.CreateMap<DeviceAddressSearchFilterModel, DeviceAddressSearchFilterDataContract>();

				Mapper.CreateMap<SyncUserSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<SyncBroadcastMessagingGroupSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<SyncMulticastMessagingGroupSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<SyncSequentialMessagingGroupSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<UserSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<DeviceAddressSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<SiteResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				// These standalone enum maps are separate from the Kind translation in the device
				// address maps above, which casts by number and checks the share kind.
				Mapper.CreateMap<DeviceAddressKindModel, DeviceAddressKindDataContract>();
				Mapper.CreateMap<DeviceAddressKindDataContract, DeviceAddressKindModel>();
		
				Mapper.CreateMap<DeviceShareKindModel, DeviceShareKindDataContract>();
				Mapper.CreateMap<DeviceShareKindDataContract, DeviceShareKindModel>();
				
				// Operation results for work shift and user assignments map both ways with no
				// overrides.
				Mapper.CreateMap<WorkShiftAssignmentOperationResultDataContract, WorkShiftAssignmentOperationResultModel>();
				Mapper.CreateMap<WorkShiftAssignmentOperationResultModel, WorkShiftAssignmentOperationResultDataContract>();

				Mapper.CreateMap<SetUserAssignmentsResultDataContract, SetUserAssignmentsResultModel>();
				Mapper.CreateMap<SetUserAssignmentsResultModel, SetUserAssignmentsResultDataContract>();

				// environment
				Mapper.CreateMap<EnvironmentDataContract, EnvironmentModel>();
				// ProductDataContract maps inbound only, onto LicensedProduct, a model type
				// without the Model suffix.
				Mapper.CreateMap<ProductDataContract, LicensedProduct>();

				// messaging
				Mapper.CreateMap<LocationWithEventDataContract, LocationWithEventModel>();

				// messaging
				Mapper.CreateMap<UniteMessageModel, UniteMessageModel>();
				// Messages, recipients and archive items each get a same-type map plus both
				// directions. Their search results below set Count from Result.
				Mapper.CreateMap<UniteMessageModel, UniteMessageDataContract>();
				Mapper.CreateMap<UniteMessageDataContract, UniteMessageModel>();

				Mapper.CreateMap<UniteMessageRecipientModel, UniteMessageRecipientModel>();
				Mapper.CreateMap<UniteMessageRecipientModel, UniteMessageRecipientDataContract>();
				Mapper.CreateMap<UniteMessageRecipientDataContract, UniteMessageRecipientModel>();

				Mapper.CreateMap<UniteMessageStatusKindDataContract, UniteMessageStatusKindModel>();
				Mapper.CreateMap<UniteMessageStatusKindModel, UniteMessageStatusKindDataContract>();

				Mapper.CreateMap<UniteMessageArchiveItemModel, UniteMessageArchiveItemModel>();
				Mapper.CreateMap<UniteMessageArchiveItemModel, UniteMessageArchiveItemDataContract>();
				Mapper.CreateMap<UniteMessageArchiveItemDataContract, UniteMessageArchiveItemModel>();

				Mapper.CreateMap<UniteMessageResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<UniteMessageArchiveItemResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				// tracking
				Mapper.CreateMap<UnitAssignmentReportModel, UnitAssignmentReportDataContract>();
				Mapper.CreateMap<UnitAssignmentReportDataContract, UnitAssignmentReportModel>();
				Mapper.CreateMap<AssignmentModel, AssignmentDataContract>();
				Mapper.CreateMap<AssignmentDataContract, AssignmentModel>();

				Mapper.CreateMap<RtlsBadgeResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				// Competence

				Mapper.CreateMap<CompetenceTitleDataContract, CompetenceTitleModel>().ReverseMap();
				Mapper.CreateMap<CompetenceTitleSearchFilterDataContract, CompetenceTitleSearchFilterModel>().ReverseMap();
				Mapper.CreateMap<CompetenceTitleModel, CompetenceTitleModel>();

				//ActiveDirectory
				Mapper.CreateMap<ActiveDirectoryModel, ActiveDirectoryModel>();
				Mapper.CreateMap<ActiveDirectoryDataContract, ActiveDirectoryModel>();
				Mapper.CreateMap<ActiveDirectoryModel, ActiveDirectoryDataContract>();

				Mapper.CreateMap<ActiveDirectoryValidationDataContract, ActiveDirectoryValidationModel>();
				Mapper.CreateMap<ActiveDirectoryValidationModel, ActiveDirectoryValidationDataContract>();

				Mapper.CreateMap<ActiveDirectoryGroupModel, ActiveDirectoryGroupDataContract>();
				// Inbound Active Directory groups rebuild LastImport instead of copying it. A null
				// value passes through as null.
				Mapper.CreateMap<ActiveDirectoryGroupDataContract, ActiveDirectoryGroupModel>()
					.ForMember(model => model.LastImport, expression => expression.ResolveUsing(contract =>
					{
						// Treats the contract's value as UTC whatever its Kind, converts it to
						// this machine's local time, and parses its formatted text back into a
						// DateTime. Example: a received 08:00 on a machine at UTC+2 reaches the
						// model as 10:00.
						if (contract.LastImport != null)
						{
							//  Have to do this since DateTime objects with specified time zones are serialized as UTC
							var utc = DateTime.SpecifyKind(contract.LastImport.Value, DateTimeKind.Utc);
							var local = DateTime.Parse(utc.ToLocalTime().ToString());
							return (object)local;
						}
						return contract.LastImport;
					}));

				// One CreateMap with ReverseMap gives both directions for the group's extra
				// devices.
				Mapper.CreateMap<ActiveDirectoryGroupExtraDeviceDataContract, ActiveDirectoryGroupExtraDeviceModel>()
								.ReverseMap();

				// LastImport gets the same handling as the group map above: null stays null, and
				// any other value is read as UTC and turned into local time before it reaches the
				// model.
				Mapper.CreateMap<SyncActiveDirectoryUserDataContract, SyncActiveDirectoryUserModel>()
							.ForMember(model => model.LastImport, expression => expression.ResolveUsing(contract =>
							{
								if (contract.LastImport != null)
								{
									//  Have to do this since DateTime objects with specified time zones are serialized as UTC
									var utc = DateTime.SpecifyKind(contract.LastImport.Value, DateTimeKind.Utc);
									var local = DateTime.Parse(utc.ToLocalTime().ToString());
									return (object)local;
								}
								return contract.LastImport;
							}));

				// Outbound copies LastImport by name with no time-zone step, so a value converted
				// to local time on the way in is not converted back here.
				Mapper.CreateMap<SyncActiveDirectoryUserModel, SyncActiveDirectoryUserDataContract>();

				Mapper.CreateMap<SyncActiveDirectoryUserExtraDeviceDataContract, SyncActiveDirectoryUserExtraDeviceModel>()
								.ReverseMap();

				Mapper.CreateMap<SyncActiveDirectoryUserImportStateModel, SyncActiveDirectoryUserImportStateDataContract>();
				Mapper.CreateMap<SyncActiveDirectoryUserImportStateDataContract, SyncActiveDirectoryUserImportStateModel>();

				// The model side of this enum pair is named with an EnumModel suffix, and the pair
				// maps both ways.
				Mapper.CreateMap<ActiveDirectoryImportInitialsModeDataContract, ActiveDirectoryImportInitialsModeEnumModel>();
				Mapper.CreateMap<ActiveDirectoryImportInitialsModeEnumModel, ActiveDirectoryImportInitialsModeDataContract>();




				// Title searches also set Count from the number of Result items.
				Mapper.CreateMap<TitleSearchResultDataContract, SearchStateModel>()
					.ForMember(model => model.Count, expression => expression.MapFrom(contract => contract.Result.Count()));

				Mapper.CreateMap<PasswordPolicyModel, PasswordPolicyModel>();
				Mapper.CreateMap<PasswordPolicyDataContract, PasswordPolicyModel>();
				Mapper.CreateMap<PasswordPolicyModel, PasswordPolicyDataContract>();

				// Integration
				Mapper.CreateMap<IntegrationModuleMappingModel, IntegrationModuleMappingModel>();
				Mapper.CreateMap<IntegrationModuleMappingModel, IntegrationModuleMappingDataContract>();
				Mapper.CreateMap<IntegrationModuleMappingDataContract, IntegrationModuleMappingModel>();

				// Ehr
				Mapper.CreateMap<PatientDemographicsDataModel, PatientDemographicsDataModel>();
				// The model type comes first here, so ReverseMap adds contract-to-model. On the
				// next pair the contract comes first and ReverseMap adds model-to-contract, so
				// both give the two directions.
				Mapper.CreateMap<PatientDemographicsDataModel, PatientDemographicsDataContract>().ReverseMap();

				Mapper.CreateMap<PatientInformationDataModel, PatientInformationDataModel>();
				Mapper.CreateMap<PatientInformationDataContract, PatientInformationDataModel>().ReverseMap();

				// Each patient information enum and detail type gets both directions from a single
				// CreateMap with ReverseMap.
				Mapper.CreateMap<PatientInformationStateEnumDataContract, PatientInformationStateEnumModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationStatusTypeEnumDataContract, PatientInformationStatusTypeModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationLocationTypeEnumDataContract, PatientInformationLocationTypeEnumModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationDietDataContract, PatientInformationDietDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationNoteDataContract, PatientInformationNoteDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationLocalNoteDataContract, PatientInformationLocalNoteDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationDoctorDataModel, PatientInformationDoctorDataContract>().ReverseMap();
				Mapper.CreateMap<PatientInformationDoctorTypeEnumModel, PatientInformationDoctorTypeEnumDataContract>().ReverseMap();
				Mapper.CreateMap<PatientInformationGenderDataContract, PatientInformationGenderDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationGenderEnumDataContract, PatientInformationGenderTypeEnumModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationAmbulatoryStatusDataContract, PatientInformationAmbulatoryStatusDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationStatusEnumDataContract, PatientInformationStatusEnumModel>().ReverseMap();

				// Source
				Mapper.CreateMap<NeedModel, SourceNeedDataContract>().ReverseMap();
				// Source role and event models map both ways. The source need pair above uses
				// NeedModel on the model side.
				Mapper.CreateMap<SourceRoleModel, SourceRoleDataContract>().ReverseMap();
				Mapper.CreateMap<SourceEventModel, SourceEventDataContract>().ReverseMap();

				// Registers the EHR maps inside the same guard, so they run in the same pass as
				// the rest, before the flag is set.
				InitializeEhrMappings();

				Mapper.CreateMap<PatientInformationAllergyDataContract, PatientInformationAllergyDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationAllergySeverityEnumDataContract, PatientInformationAllergySeverityEnumModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationAllergyTypeEnumDataContract, PatientInformationAllergyTypeEnumModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationAdvancedDirectiveDataContract, PatientInformationAdvancedDirectiveDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationPrecautionDataContract, PatientInformationPrecautionDataModel>().ReverseMap();
				Mapper.CreateMap<PatientInformationPrecautionTypeEnumDataContract, PatientInformationPrecautionTypeEnumModel>().ReverseMap();
				// Pairs the EventManager contract type, in both directions, with the card model
				// type that the integration maps above use for their EventManager member.
				Mapper.CreateMap<EventManagerDataContract, CardiomaxCardModel>().ReverseMap();

				// Zones map both ways. This is the last registration before the flag is set.
				Mapper.CreateMap<ZoneDataContract, ZoneModel>().ReverseMap();

				// Reached only when every CreateMap above has returned.
				initialized = true;
			}
		}

		/// <summary>
		/// Private and called only from Initialize, inside its guard. The model members ignored
		/// here are left unset when receiving, and ReverseMap adds the outbound direction for each
		/// pair.
		/// </summary>
		private static void InitializeEhrMappings()
		{
			// ModelOperation on the category model is left unset when receiving. The reversed map
			// carries no overrides of its own.
			Mapper.CreateMap<EhrCategoryDataContract, EhrCategoryModel>()
				.ForMember(s => s.ModelOperation, d => d.Ignore())
				.ReverseMap();

			// The EHR integration model's ModelOperation and Timestamp are left unset when
			// receiving from the contract.
			Mapper.CreateMap<EhrIntegrationDataContract, EhrIntegrationModel>()
				.ForMember(s => s.ModelOperation, d => d.Ignore())
				.ForMember(s => s.Timestamp, d => d.Ignore())
				.ReverseMap();

			// The element model's IsDirty and its CanSave, CanCancel and CanEdit flags get no
			// value from the contract.
			Mapper.CreateMap<EhrElementDataContract, EhrElementModel>()
				.ForMember(s => s.IsDirty, d => d.Ignore())
				.ForMember(s => s.CanSave, d => d.Ignore())
				.ForMember(s => s.CanCancel, d => d.Ignore())
				.ForMember(s => s.CanEdit, d => d.Ignore())
				.ReverseMap();

			// DisplayValue, the two repeating markers and IsSelected on the message field model
			// are skipped when receiving.
			Mapper.CreateMap<MessageFieldDataContract, MessageFieldModel>()
				.ForMember(s => s.DisplayValue, d => d.Ignore())
				.ForMember(s => s.IsRepeatingLeft, d => d.Ignore())
				.ForMember(s => s.IsRepeatingRight, d => d.Ignore())
				.ForMember(s => s.IsSelected, d => d.Ignore())
				.ReverseMap();

			// The mapping model's IsDirty and its six Can flags are skipped inbound. Every other
			// member pairs by name in both directions.
			Mapper.CreateMap<EhrMappingDataContract, EhrMappingModel>()
				.ForMember(s => s.IsDirty, d => d.Ignore())
				.ForMember(s => s.CanEdit, d => d.Ignore())
				.ForMember(s => s.CanExport, d => d.Ignore())
				.ForMember(s => s.CanImport, d => d.Ignore())
				.ForMember(s => s.CanDelete, d => d.Ignore())
				.ForMember(s => s.CanDeleteMapping, d => d.Ignore())
				.ForMember(s => s.CanAddMapping, d => d.Ignore())
				.ReverseMap();

			// FileName on the model and Filename on the contract are paired explicitly in each
			// direction. The first MapFrom fills the model from the contract, and the one after
			// ReverseMap fills the contract from the model.
			Mapper.CreateMap<EhrTranslationTableDataContract, EhrTranslationTableModel>()
				.ForMember(s => s.FileName, d => d.MapFrom(m => m.Filename))
				.ReverseMap()
				.ForMember(s => s.Filename, d => d.MapFrom(m => m.FileName));

			// Translation data maps both ways with no overrides.
			Mapper.CreateMap<EhrTranslationDataDataContract, EhrTranslationDataModel>()
				.ReverseMap();

			// Same-type EHR model maps copy every name-matched member onto another instance of the
			// same type, including the flags that the contract maps above ignore.
			Mapper.CreateMap<EhrMappingModel, EhrMappingModel>();
			Mapper.CreateMap<EhrTranslationTableModel, EhrTranslationTableModel>();
			Mapper.CreateMap<EhrCategoryModel, EhrCategoryModel>();
			Mapper.CreateMap<EhrElementModel, EhrElementModel>();
			Mapper.CreateMap<MessageFieldModel, MessageFieldModel>();
			Mapper.CreateMap<EhrTranslationDataModel, EhrTranslationDataModel>();
		}
	}
}
