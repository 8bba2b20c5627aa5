/*
 * Registers self-to-self AutoMapper maps for the presentation models so that Mapper.Map can
 * produce copies of them. Most types get a plain map that copies every matching property. Some
 * maps instead rebuild navigation members as new stub objects that carry only an Id and a few
 * fields. Others skip members entirely, so the copy does not drag in whole related objects.
 * Initialize has to run before any Mapper.Map call on these types, because mapping a type pair
 * with no registered map fails.
 */
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using AutoMapper;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Holds no state of its own; every map goes into AutoMapper's global static configuration,
    /// which Mapper.Map reads later.
    /// </summary>
    public static class AutoMapperInitializer
    {
        #region Methods

        /// <summary>
        /// Call this once at startup, before any copying. Each CreateMap adds to the shared static
        /// configuration, so the regions can appear in any order. Members that have no ForMember
        /// rule are copied by matching name. A nested member whose type has a map registered here
        /// is copied through that map.
        /// </summary>
        public static void Initialize()
        {
            #region DeviceAddress

            Mapper.CreateMap<ApplicationModel, ApplicationModel>();
            // The device type and category member is rebuilt from only Id and ShareKind.
            // Organization and Site become Id-only stubs, and a null source stays null instead of
            // producing an empty stub. CurrentUser and User are ignored, so a freshly created copy
            // leaves them at their default.
            Mapper.CreateMap<DeviceAddressModel, DeviceAddressModel>().ForMember(dest => dest.DeviceTypeWithCategory,
                opt => opt.MapFrom(src => new DeviceTypeWithCategoryModel { Id = src.DeviceTypeWithCategory.Id, ShareKind = src.DeviceTypeWithCategory.ShareKind }))
                .ForMember(dest => dest.Organization,
                opt => opt.MapFrom(src => src.Organization != null ? new OrganizationModel { Id = src.Organization.Id } : null))
                .ForMember(dest => dest.Site,
                opt => opt.MapFrom(src => src.Site != null ? new SiteModel{ Id = src.Site.Id } : null))
                .ForMember(dest => dest.CurrentUser, opt => opt.Ignore())
                .ForMember(dest => dest.User, opt => opt.Ignore());

            #endregion

            #region Site

            Mapper.CreateMap<SiteModel, SiteModel>();

            #endregion
            
            #region ServerEndpoint

            Mapper.CreateMap<ServerEndpointModel, ServerEndpointModel>();

            #endregion

            #region DeviceType

            Mapper.CreateMap<DeviceTypeWithCategoryModel, DeviceTypeWithCategoryModel>();
            // Image is ignored, so a copy made with Mapper.Map leaves it at its default. When
            // mapping onto an existing object, that object's own Image is kept.
            Mapper.CreateMap<DeviceTypeModel, DeviceTypeModel>().ForMember(dest => dest.Image,
                opt => opt.Ignore());

            #endregion

            #region Category

            // Module is ignored, so a copied category does not carry its module object.
            Mapper.CreateMap<CategoryModel, CategoryModel>().ForMember(dest => dest.Module, opt => opt.Ignore());

            #endregion

            #region Claim

            Mapper.CreateMap<ClaimModel, ClaimModel>();

            #endregion

            #region Role

            Mapper.CreateMap<RoleModel, RoleModel>();
            Mapper.CreateMap<RoleAssociationModel, RoleAssociationModel>();
            Mapper.CreateMap<AccessRightGroupModel, AccessRightGroupModel>();

            #endregion

            #region Location

            Mapper.CreateMap<OrganizationScopeModel, OrganizationScopeModel>();
            // All five related members are ignored. The copy keeps only the location's own scalar
            // data and none of its organizations, its site or its child locations.
            Mapper.CreateMap<LocationModel, LocationModel>().ForMember(dest => dest.Organizations, opt => opt.Ignore())
                .ForMember(dest => dest.CurrentOrganization, opt => opt.Ignore())
                .ForMember(dest => dest.PrimaryOrganization, opt => opt.Ignore())
                .ForMember(dest => dest.Site, opt => opt.Ignore())
                .ForMember(dest => dest.Locations, opt => opt.Ignore());

            Mapper.CreateMap<LocationKindModel, LocationKindModel>();
            Mapper.CreateMap<LocationConditionModel, LocationConditionModel>();
            Mapper.CreateMap<LocationWithConditionModel, LocationWithConditionModel>();

            #endregion

            #region Module

            // Site is ignored here, the same way DeviceAddressModel drops its full site.
            Mapper.CreateMap<ModuleModel, ModuleModel>().ForMember(dest => dest.Site, opt => opt.Ignore());
            Mapper.CreateMap<LicensingRoleModel, LicensingRoleModel>();
            Mapper.CreateMap<ModuleFaultModel, ModuleFaultModel>();
            Mapper.CreateMap<ModuleFaultKindModel, ModuleFaultKindModel>();
            Mapper.CreateMap<ModuleFaultExceptionKindModel, ModuleFaultExceptionKindModel>();
            Mapper.CreateMap<ModuleRoleModel, ModuleRoleModel>();
            Mapper.CreateMap<ModuleApiModel, ModuleApiModel>();
            Mapper.CreateMap<ApiVersionModel, ApiVersionModel>();
            Mapper.CreateMap<CapabilityModel, CapabilityModel>();
            Mapper.CreateMap<UniteCapabilityModel, UniteCapabilityModel>();
            Mapper.CreateMap<OperationModel, OperationModel>();
            Mapper.CreateMap<LimitationModel, LimitationModel>();
            Mapper.CreateMap<ApiVersionModel, ApiVersionModel>();
            Mapper.CreateMap<RelationModel, RelationModel>();
            Mapper.CreateMap<IpDectCapabilityModel, IpDectCapabilityModel>();
            Mapper.CreateMap<ModuleKind, ModuleKind>();
            Mapper.CreateMap<ModuleStateKind, ModuleStateKind>();
            Mapper.CreateMap<BrandKindModel, BrandKindModel>();
            Mapper.CreateMap<HardwareKindModel, HardwareKindModel>();
            Mapper.CreateMap<PbxProtocolKindModel, PbxProtocolKindModel>();
            Mapper.CreateMap<OrganizationKindModel, OrganizationKindModel>();

            #endregion

            #region Organization

            Mapper.CreateMap<OrganizationModel, OrganizationModel>();

            #endregion

            #region Team

            // AssignmentArea becomes a new stub holding only the source area's Id. For example, an
            // area with Id 3 and a filled organization is copied as an area with Id 3 and its
            // other fields left at default.
            Mapper.CreateMap<TeamModel, TeamModel>()
                .ForMember(dest => dest.AssignmentArea, opt => opt.MapFrom(src => new AssignmentAreaModel { Id = src.AssignmentArea.Id }));

            #endregion

            #region User

            Mapper.CreateMap<UserAssignmentLiteModel, UserAssignmentLiteModel>();

            #endregion

            #region WorkShiftAssignment

            // User and DeviceAddress are rebuilt as stubs. For example, a source user with Id 5,
            // IsHidden true and a name gives a copy with Id 5 and IsHidden true, and the name is
            // left at default. The device address keeps Id, CallId and an Id-only user. WorkShift
            // is ignored.
            Mapper.CreateMap<WorkShiftAssignmentModel, WorkShiftAssignmentModel>()
                    .ForMember(dest => dest.User, opt => opt.MapFrom(src => new UserModel { Id = src.User.Id, IsHidden = src.User.IsHidden }))
                    .ForMember(dest => dest.DeviceAddress, opt => opt.MapFrom(src => new DeviceAddressModel { Id = src.DeviceAddress.Id, CallId = src.DeviceAddress.CallId, User = new UserModel { Id = src.DeviceAddress.User.Id } }))
                .ForMember(dest => dest.WorkShift, opt => opt.Ignore());

            #endregion

            #region WorkShift

            // As with teams, the assignment area is replaced by an Id-only stub rather than a full
            // copy.
            Mapper.CreateMap<WorkShiftModel, WorkShiftModel>()
                .ForMember(dest => dest.AssignmentArea, opt => opt.MapFrom(src => new AssignmentAreaModel { Id = src.AssignmentArea.Id }));

            Mapper.CreateMap<WorkShiftTemplateItemModel, WorkShiftTemplateItemModel>();

            #endregion

            #region AssignmentArea

            // Organization is reduced to a stub that holds just its Id.
            Mapper.CreateMap<AssignmentAreaModel, AssignmentAreaModel>()
                .ForMember(dest => dest.Organization, opt => opt.MapFrom(src => new OrganizationModel { Id = src.Organization.Id }));

            Mapper.CreateMap<AssignmentRoleModel, AssignmentRoleModel>();

            #endregion

            #region EventLevel

            // Event becomes an EventLiteModel that carries only the Id, not the full event.
            Mapper.CreateMap<EventLevelModel, EventLevelModel>()
                .ForMember(dest => dest.Event, opt => opt.MapFrom(src => new EventLiteModel { Id = src.Event.Id }));

            #endregion

            #region WorkShiftStrategy

            Mapper.CreateMap<WorkShiftStrategy, WorkShiftStrategy>();

            #endregion

            #region Event
            
            Mapper.CreateMap<EventModel, EventModel>();
            Mapper.CreateMap<EventLiteModel, EventLiteModel>();

            // LocationIds and CatchNetProcedures are ignored, so a new copy leaves them at their
            // defaults.
            Mapper.CreateMap<EventLiteWithLocationLiteModel, EventLiteWithLocationLiteModel>()
                .ForMember(dest => dest.LocationIds, opt => opt.Ignore())
                .ForMember(dest => dest.CatchNetProcedures, opt => opt.Ignore());
            Mapper.CreateMap<EventKindModel, EventKindModel>();

            #endregion

            #region CatchNetProcedure

            // Event and Organization become Id-only stubs. Each device address and each messaging
            // group becomes a new object with only Id and CallId. For example, two source
            // addresses give two stubs with the other fields unset.
            Mapper.CreateMap<CatchNetProcedureModel, CatchNetProcedureModel>()
                .ForMember(dest => dest.Event, opt => opt.MapFrom(src => new EventLiteModel { Id = src.Event.Id }))
                .ForMember(dest => dest.Organization, opt => opt.MapFrom(src => new OrganizationModel { Id = src.Organization.Id }))
                .ForMember(dest => dest.DeviceAddresses, opt => opt.MapFrom(src => src.DeviceAddresses.Select(item => new DeviceAddressModel { Id = item.Id, CallId = item.CallId })))
                .ForMember(dest => dest.MessagingGroups, opt => opt.MapFrom(src => src.MessagingGroups.Select(item => new MessagingGroupModel { Id = item.Id, CallId = item.CallId })));

            #endregion

            #region User

            // Image and OrganizationsByName are ignored. CompetenceTitle becomes an Id-only stub,
            // or null when the source has none. Owned device addresses keep Id and CallId. Shared
            // addresses also keep an owner stub with Id and CallId. Messaging groups keep only Id.
            Mapper.CreateMap<UserModel, UserModel>().ForMember(dest => dest.Image, opt => opt.Ignore())
                .ForMember(dest => dest.OrganizationsByName, opt => opt.Ignore())
                .ForMember(dest => dest.CompetenceTitle, opt => opt.MapFrom(src => src.CompetenceTitle != null ? new CompetenceTitleModel { Id = src.CompetenceTitle.Id } : null))
                .ForMember(dest => dest.DeviceAddresses, opt => opt.MapFrom(src => src.DeviceAddresses.Select(da => new DeviceAddressModel { Id = da.Id, CallId = da.CallId })))
                .ForMember(dest => dest.SharedDeviceAddresses, opt => opt.MapFrom(src => src.SharedDeviceAddresses.Select(da => new DeviceAddressModel { Id = da.Id, CallId = da.CallId, User = new UserModel { Id = da.User.Id, CallId = da.User.CallId }  })))
                .ForMember(dest => dest.MessagingGroups, opt => opt.MapFrom(src => src.MessagingGroups.Select(da => new MessagingGroupModel { Id = da.Id })));
            
            #endregion

            #region MessagingGroup

            // These types get plain maps, so every matching property is copied as it is.
            Mapper.CreateMap<MessagingGroupModel, MessagingGroupModel>();
            Mapper.CreateMap<MessagingGroupSendKindModel, MessagingGroupSendKindModel>();
            Mapper.CreateMap<MessagingGroupMulticastStatusKindModel, MessagingGroupMulticastStatusKindModel>();
            Mapper.CreateMap<MessagingGroupMulticastUserModel, MessagingGroupMulticastUserModel>();
            Mapper.CreateMap<MessagingGroupSearchFilterModel, MessagingGroupSearchFilterModel>();

            #endregion

            #region ModuleInformation

            Mapper.CreateMap<ModuleInformationModel, ModuleInformationModel>();

            #endregion

            #region Integration

            Mapper.CreateMap<IntegrationModel, IntegrationModel>();
            Mapper.CreateMap<IntegrationLiteWithModuleModel, IntegrationLiteWithModuleModel>()
                .ForMember(dest => dest.Module, opt => opt.MapFrom(src => new ModuleModel { Id = src.Id }));
            Mapper.CreateMap<IntegrationKindModel, IntegrationKindModel>();
            Mapper.CreateMap<IntegrationTemplateModel, IntegrationTemplateModel>();
            Mapper.CreateMap<EventTemplateModel, EventTemplateModel>();
            Mapper.CreateMap<EventElementTemplateModel, EventElementTemplateModel>();

            #endregion

            #region NumberPlan

            Mapper.CreateMap<NumberPlanModel, NumberPlanModel>();

            #endregion

            #region DeviceAddressSearchFilter

            Mapper.CreateMap<DeviceAddressSearchFilterModel, DeviceAddressSearchFilterModel>();
            Mapper.CreateMap<DeviceAddressKindModel, DeviceAddressKindModel>();

            #endregion

            #region WorkShiftAssignment

            // The result models for assignment operations are copied in full with no member rules.
            Mapper.CreateMap<WorkShiftAssignmentOperationResultModel, WorkShiftAssignmentOperationResultModel>();
            Mapper.CreateMap<SetUserAssignmentsResultModel, SetUserAssignmentsResultModel>();

            #endregion

            #region Environment

            Mapper.CreateMap<EnvironmentModel, EnvironmentModel>();
            // LicensedProduct is mapped alongside the environment model, with every matching
            // property copied.
            Mapper.CreateMap<LicensedProduct, LicensedProduct>();

            #endregion

            #region Locations

            Mapper.CreateMap<LocationWithEventModel, LocationWithEventModel>();

            #endregion

            #region Messaging

            // The messaging models use plain maps, so recipients and status kinds are copied in
            // full.
            Mapper.CreateMap<UniteMessageModel, UniteMessageModel>();
            Mapper.CreateMap<UniteMessageRecipientModel, UniteMessageRecipientModel>();
            Mapper.CreateMap<UniteMessageStatusKindModel, UniteMessageStatusKindModel>();
            Mapper.CreateMap<UniteMessageArchiveItemModel, UniteMessageArchiveItemModel>();

            #endregion

            #region Scheduling

            // The assignment and competence title models are copied whole. This full map for
            // competence titles is separate from the Id-only stub that UserModel builds.
            Mapper.CreateMap<AssignmentModel, AssignmentModel>();
            Mapper.CreateMap<CompetenceTitleModel, CompetenceTitleModel>();

            #endregion

            #region Integration

            Mapper.CreateMap<IntegrationModuleMappingModel, IntegrationModuleMappingModel>();

            #endregion

            #region Patient

            // Each patient data model and its enum-like kind model gets a plain map, so every
            // matching property is copied.
            Mapper.CreateMap<PatientDemographicsDataModel, PatientDemographicsDataModel>();
            Mapper.CreateMap<PatientInformationDataModel, PatientInformationDataModel>();
            Mapper.CreateMap<PatientInformationStateEnumModel, PatientInformationStateEnumModel>();
            Mapper.CreateMap<PatientInformationStatusTypeModel, PatientInformationStatusTypeModel>();
            Mapper.CreateMap<PatientInformationLocationTypeEnumModel, PatientInformationLocationTypeEnumModel>();
            Mapper.CreateMap<PatientInformationDietDataModel, PatientInformationDietDataModel>();
            Mapper.CreateMap<PatientInformationNoteDataModel, PatientInformationNoteDataModel>();
            Mapper.CreateMap<PatientInformationAllergyDataModel, PatientInformationAllergyDataModel>();
            Mapper.CreateMap<PatientInformationAllergySeverityEnumModel, PatientInformationAllergySeverityEnumModel>();
            Mapper.CreateMap<PatientInformationAllergyTypeEnumModel, PatientInformationAllergyTypeEnumModel>();
            Mapper.CreateMap<PatientInformationAdvancedDirectiveDataModel, PatientInformationAdvancedDirectiveDataModel>();
            Mapper.CreateMap<PatientInformationPrecautionDataModel, PatientInformationPrecautionDataModel>();
            Mapper.CreateMap<PatientInformationPrecautionTypeEnumModel, PatientInformationPrecautionTypeEnumModel>();

            #endregion

            #region Rtls
            
            // Organization and User are ignored, so a copied badge carries neither related object.
            Mapper.CreateMap<RtlsBadgeModel, RtlsBadgeModel>()
                .ForMember(dest => dest.Organization, opt => opt.Ignore())
                .ForMember(dest => dest.User, opt => opt.Ignore());

            #endregion
        }

        #endregion
    }
}
