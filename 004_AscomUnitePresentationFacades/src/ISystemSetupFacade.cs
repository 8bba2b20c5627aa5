/*
 * Declares the asynchronous contract that a presentation layer calls for system setup. It covers
 * kinematic applications, device types, sites with their Active Directory settings, modules with
 * their synchronizations, faults and roles, categories, locations, versions, server endpoints,
 * authorization entities, organizations, device addresses, application settings, RTLS badges and a
 * few site lookups. Every member returns a Task, so callers await each result. Server-wide data is
 * scoped by a ServerEndpointModel and site data by a SiteModel, while many add and update members
 * take only the model. Many mutating members end with an optional Func<Exception, Boolean>
 * parameter that defaults to null.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
   /// <summary>
   /// Extends IFacadeBase, so an implementation supplies that interface's members as well as every
   /// member declared below.
   /// </summary>
   public interface ISystemSetupFacade : IFacadeBase
   {
      #region Kinematic apps

      /// <summary>
      /// Takes only a server endpoint and no site, so the returned applications are looked up per
      /// endpoint.
      /// </summary>
      Task<IEnumerable<ApplicationModel>> GetApplications(ServerEndpointModel endpoint);

      #endregion Kinematic apps

      #region Device types

      /// <summary>
      /// Device types are keyed by Guid, while sites, modules, locations and organizations use
      /// Int32 ids.
      /// </summary>
      Task<DeviceTypeModel> GetDeviceType(Guid deviceTypeId, ServerEndpointModel endpoint);

      Task<IEnumerable<DeviceTypeModel>> GetDeviceTypes(ServerEndpointModel endpoint);

      #endregion Device types

      #region Site

      Task<SiteModel> GetSite(Int32 siteId, ServerEndpointModel endpoint);

      Task<IEnumerable<SiteModel>> GetSites(ServerEndpointModel endpoint);

      /// <summary>
      /// Unlike GetSites, this takes no endpoint. It returns the matching sites paired with a
      /// SearchStateModel of the same type as the state argument, so a returned state can be passed
      /// into a later call.
      /// </summary>
      Task<Tuple<IEnumerable<SiteModel>, SearchStateModel>> SearchSites(String pattern, SearchStateModel state, IEnumerable<SiteSearchFilterModel> filters);

      /// <summary>
      /// The optional error callback receives an Exception and returns a Boolean. Omitting it
      /// passes null, and the same trailing parameter recurs on most mutating members below.
      /// </summary>
      Task<SiteModel> AddSite(SiteModel site, Func<Exception, Boolean> error = null);

      Task<SiteModel> UpdateSite(SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Validation returns its own ActiveDirectoryValidationModel and takes no error callback,
      /// unlike SaveActiveDirectory, which returns the saved ActiveDirectoryModel.
      /// </summary>
      Task<ActiveDirectoryValidationModel> ValidateActiveDirectoryDomain(ActiveDirectoryModel activeDirectory, SiteModel site);

      Task<ActiveDirectoryModel> SaveActiveDirectory(ActiveDirectoryModel activeDirectory, SiteModel site, Func<Exception, Boolean> error = null);

      Task DeleteActiveDirectory(ActiveDirectoryModel activeDirectory, SiteModel site);

      Task<ActiveDirectoryModel> GetActiveDirectory(SiteModel site, ServerEndpointModel endpoint);

      /// <summary>
      /// Shares GetActiveDirectory's parameter list and its ActiveDirectoryModel return type, so
      /// the two are told apart only by name.
      /// </summary>
      Task<ActiveDirectoryModel> GetFileImport(SiteModel site, ServerEndpointModel endpoint);

      /// <summary>
      /// Groups are fetched by the Int32 id of an Active Directory configuration, whereas
      /// GetAvailableActiveDirectoryGroups takes the whole model and yields plain strings rather
      /// than group models.
      /// </summary>
      Task<IEnumerable<ActiveDirectoryGroupModel>> GetActiveDirectoryGroups(Int32 activeDirectoryId, ServerEndpointModel endpoint);

      Task<IEnumerable<string>> GetAvailableActiveDirectoryGroups(ActiveDirectoryModel activeDirectory, ServerEndpointModel endpoint);

      Task<ActiveDirectoryGroupModel> AddActiveDirectoryGroup(ActiveDirectoryGroupModel group, ServerEndpointModel endpoint);

      /// <summary>
      /// Takes a List of group ids, so one call can cover several groups.
      /// SetActiveDirectoryGroupRunImport below has the same shape.
      /// </summary>
      Task DeleteActiveDirectoryGroups(List<Int32> activeDirectoryGroupIds, ServerEndpointModel endpoint);

      Task SetActiveDirectoryGroupRunImport(List<Int32> activeDirectoryGroupIds, ServerEndpointModel endpoint);

      /// <summary>
      /// Deletion takes the whole SiteModel rather than an id, in line with AddSite and UpdateSite.
      /// </summary>
      Task DeleteSite(SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Site

      #region Module

      /// <summary>
      /// From here on, module members are scoped by a SiteModel instead of a server endpoint.
      /// </summary>
      Task<ModuleModel> GetModule(Int32 moduleId, SiteModel site);

      Task<IEnumerable<ModuleModel>> GetModules(SiteModel site);

      Task<ModuleModel> AddModule(ModuleModel module, Func<Exception, Boolean> error = null);

      Task<ModuleModel> UpdateModule(ModuleModel module, Func<Exception, Boolean> error = null);

      Task DeleteModule(Int32 moduleId, SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Has exactly the same parameters as DeleteModule, so only the member name selects between
      /// the two behaviours.
      /// </summary>
      Task DeleteModuleWithoutDisconnect(Int32 moduleId, SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Returns a bare Task, unlike UpdateModule, which hands back the updated ModuleModel.
      /// InitiateModuleSynchronization and FaultModule return a bare Task as well.
      /// </summary>
      Task UpdateModuleWithCapability(ModuleModel module, Func<Exception, Boolean> error = null);

      Task InitiateModuleSynchronization(ModuleModel module, Func<Exception, Boolean> error = null);

      Task FaultModule(ModuleModel module, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Synchronization records can be read by Int32 id within a site, by module, or for a whole
      /// site. Fault records below follow the same three-way pattern.
      /// </summary>
      Task<ModuleSynchronizationModel> GetModuleSynchronization(int id, SiteModel site);

      Task<IEnumerable<ModuleSynchronizationModel>> GetModuleSynchronizations(ModuleModel module);

      Task<IEnumerable<ModuleSynchronizationModel>> GetModuleSynchronizationsBySite(SiteModel site);

      Task<ModuleFaultModel> GetModuleFault(int id, SiteModel site);

      Task<IEnumerable<ModuleFaultModel>> GetModuleFaults(ModuleModel module);

      Task<IEnumerable<ModuleFaultModel>> GetModuleFaultsBySite(SiteModel site);

      Task<IEnumerable<ModuleRoleModel>> GetModuleRoles(ModuleModel module);

      Task<IEnumerable<ModuleRoleModel>> GetModuleRolesBySiteAndRoleKey(SiteModel site, String roleKey);

      Task<IEnumerable<ModuleRoleModel>> GetModuleRolesBySite(SiteModel site);

      /// <summary>
      /// This member and AddOrUpdateModuleRoleRemoveFromExisting share one signature and both
      /// return the resulting ModuleRoleModel, so the name alone picks the behaviour.
      /// </summary>
      Task<ModuleRoleModel> AddOrUpdateModuleRoleMultipleAllowed(ModuleRoleModel moduleRole, SiteModel site);

      Task<ModuleRoleModel> AddOrUpdateModuleRoleRemoveFromExisting(ModuleRoleModel moduleRole, SiteModel site);

      Task DeleteModuleRole(ModuleRoleModel moduleRole, SiteModel site);

      /// <summary>
      /// Identifies the module by Int32 id together with its site, rather than by ModuleModel. It
      /// returns addresses as plain strings for the proposed prefix.
      /// </summary>
      Task<IEnumerable<string>> GetConflictingDeviceAddressesIfPrefixIsChangedForModule(SiteModel site, Int32 moduleId, string newPrefix);

      Task<CapabilityModel> GetCapability(ModuleModel module);

      /// <summary>
      /// The site-wide refresh yields an IEnumerable&lt;Int32&gt;, while the per-module form below
      /// yields a single Boolean. RefreshCategories and RefreshModuleCategories repeat this
      /// pairing.
      /// </summary>
      Task<IEnumerable<Int32>> RefreshCapabilties(SiteModel site, Func<Exception, Boolean> error = null);

      Task<Boolean> RefreshModuleCapabilties(ModuleModel module, Func<Exception, Boolean> error = null);

      #endregion Module

      #region Device type with category

      Task<IEnumerable<DeviceTypeWithCategoryModel>> GetDeviceTypeWithCategories(SiteModel site);

      Task<DeviceTypeWithCategoryModel> GetDeviceTypeWithCategory(Int32 deviceTypeWithCategoryId, SiteModel site);

      Task<DeviceTypeWithCategoryModel> AddDeviceTypeWithCategory(DeviceTypeWithCategoryModel deviceTypeWithCategory, Func<Exception, Boolean> error = null);

      Task<DeviceTypeWithCategoryModel> UpdateDeviceTypeWithCategory(DeviceTypeWithCategoryModel deviceTypeWithCategory, Func<Exception, Boolean> error = null);

      Task DeleteDeviceTypeWithCategory(Int32 deviceTypeWithCategoryId, SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Device type with category

      #region Category

      Task<IEnumerable<CategoryModel>> GetCategories(ModuleModel module);

      Task<IEnumerable<CategoryModel>> GetCategoriesBySite(SiteModel site);

      /// <summary>
      /// Returns MessagingGroupBroadcastMemberOrCandidateModel items rather than CategoryModel, and
      /// needs both the messaging group and its site.
      /// </summary>
      Task<IEnumerable<MessagingGroupBroadcastMemberOrCandidateModel>> GetBroadcastCategoriesForMessagingGroup(MessagingGroupModel messagingGroup, SiteModel site);

      Task<CategoryModel> GetCategory(Int32 categoryId, SiteModel site);

      #endregion Category

      #region Location

      Task<LocationModel> GetLocation(Int32 locationId, SiteModel site);

      /// <summary>
      /// Most location operations come in pairs, one for LocationModel and one for LocationExModel,
      /// with matching parameters and an Ex-typed result.
      /// </summary>
      Task<LocationExModel> GetLocationEx(Int32 locationId, SiteModel site);

      Task<IEnumerable<LocationModel>> GetLocations(SiteModel site);

      Task<IEnumerable<LocationExModel>> GetLocationsEx(SiteModel site);

      /// <summary>
      /// Returns LocationModel items for the whole site, like GetLocations, with the same
      /// signature.
      /// </summary>
      Task<IEnumerable<LocationModel>> GetAllLocationsSmall(SiteModel site);

      Task<LocationModel> AddLocation(LocationModel location, Func<Exception, Boolean> error = null);

      Task<IEnumerable<LocationModel>> GetLocationsByOrganization(Int32 organizationId, SiteModel site);

      Task<IEnumerable<LocationExModel>> GetLocationsExByOrganization(Int32 organizationId, SiteModel site);

      /// <summary>
      /// The result is a Dictionary&lt;Int32, Int32&gt;, so each key occurs at most once in what
      /// the caller receives.
      /// </summary>
      Task<Dictionary<Int32, Int32>> GetLocationIdsWithParentIds(SiteModel site);

      /// <summary>
      /// The XML arrives as a String. The ToParent variant below adds an Int32 parentId, and both
      /// return the resulting LocationModel items.
      /// </summary>
      Task<IEnumerable<LocationModel>> ImportLocationsToSite(String xml, SiteModel site, Func<Exception, Boolean> error = null);

      Task<IEnumerable<LocationModel>> ImportLocationsToParent(String xml, SiteModel site, Int32 parentId, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Takes the parent location, a template location and an Int32 count-like input, and may
      /// return several LocationExModel items from a single call.
      /// </summary>
      Task<IEnumerable<LocationExModel>> AddSingleLocationData(SiteModel selectedSite, LocationExModel parentLocation, LocationExModel singleLocation, Int32 singleInputNumber, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Each entry of listToBeAdded is a Tuple of a LocationKindDataContract, an Int32 and a
      /// String. siblingNames is passed alongside as a separate list of strings.
      /// </summary>
      Task<IEnumerable<LocationExModel>> AddMultipleLocationData(SiteModel selectedSite, LocationExModel parentLocation, List<Tuple<LocationKindDataContract, Int32, String>> listToBeAdded, List<String> siblingNames, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Copies are placed under parentLocation within selectedSite, and the call returns all
      /// resulting LocationExModel items.
      /// </summary>
      Task<IEnumerable<LocationExModel>> AddCopiedLocationData(SiteModel selectedSite, LocationExModel parentLocation, LocationExModel locationToCopy, Func<Exception, Boolean> error = null);

      Task<LocationModel> UpdateLocation(LocationModel location, Func<Exception, Boolean> error = null);

      Task<LocationExModel> UpdateLocationEx(LocationExModel location, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Move takes no separate target argument, so whatever the move needs must already be set on
      /// the model passed in.
      /// </summary>
      Task<LocationModel> MoveLocation(LocationModel location, Func<Exception, Boolean> error = null);

      Task<LocationExModel> MoveLocationEx(LocationExModel location, Func<Exception, Boolean> error = null);

      /// <summary>
      /// The cascade flag is a required Boolean here and on ResetOrganizationLocation, but the
      /// Remove members take no such flag.
      /// </summary>
      Task AddLocationToOrganization(LocationModel location, OrganizationModel organization, Boolean cascade, Func<Exception, Boolean> error = null);

      Task AddLocationExToOrganization(LocationExModel location, OrganizationModel organization, Boolean cascade, Func<Exception, Boolean> error = null);

      Task RemoveLocationFromOrganization(LocationModel location, OrganizationModel organization, Func<Exception, Boolean> error = null);

      Task RemoveLocationExFromOrganization(LocationExModel location, OrganizationModel organization, Func<Exception, Boolean> error = null);

      Task ResetOrganizationLocation(LocationModel location, OrganizationModel organization, Boolean cascade, Func<Exception, Boolean> error = null);

      Task DeleteLocation(Int32 locationId, SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Location

      #region Versions

      /// <summary>
      /// Version and environment data are scoped by server endpoint, not by site.
      /// </summary>
      Task<IEnumerable<VersionModel>> GetVersions(ServerEndpointModel endpoint);

      Task<EnvironmentModel> GetEnvironment(ServerEndpointModel endpoint);

      #endregion Versions

      #region Refresh

      Task<IEnumerable<Int32>> RefreshCategories(SiteModel site, Func<Exception, Boolean> error = null);

      Task<Boolean> RefreshModuleCategories(ModuleModel module, Func<Exception, Boolean> error = null);

      #endregion Refresh

      #region Server endpoints

      /// <summary>
      /// Server endpoint members take neither an endpoint nor a site, because they manage the
      /// endpoint list itself.
      /// </summary>
      Task<IEnumerable<ServerEndpointModel>> GetServerEndpoints();

      Task<ServerEndpointModel> GetServerEndpoint(Int32 serverEndpointId);

      /// <summary>
      /// Overloads GetServerEndpoint by parameter type: an Int32 argument binds to the id form and
      /// a String binds to this host form.
      /// </summary>
      Task<ServerEndpointModel> GetServerEndpoint(String host);

      Task<ServerEndpointModel> AddServerEndpoint(ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task DeleteServerEndpoint(Int32 serverEndpointId, Func<Exception, Boolean> error = null);

      #endregion Server endpoints

      #region Authorization

      /// <summary>
      /// Authorization entities such as claims, roles, role associations, scopes and access right
      /// groups are keyed by Guid and scoped by server endpoint.
      /// </summary>
      Task<ClaimModel> GetClaim(Guid claimId, ServerEndpointModel endpoint);

      Task<IEnumerable<ClaimModel>> GetClaims(ServerEndpointModel endpoint);

      Task<RoleModel> GetRole(Guid roleId, ServerEndpointModel endpoint);

      Task<IEnumerable<RoleModel>> GetRoles(ServerEndpointModel endpoint);

      Task<RoleModel> AddRole(RoleModel role, Func<Exception, Boolean> error = null);

      Task<RoleModel> UpdateRole(RoleModel role, Func<Exception, Boolean> error = null);

      Task DeleteRole(Guid roleId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task<RoleAssociationModel> GetRoleAssociation(Guid roleAssociationId, ServerEndpointModel endpoint);

      Task<IEnumerable<RoleAssociationModel>> GetRoleAssociations(ServerEndpointModel endpoint);

      Task<RoleAssociationModel> AddRoleAssociation(RoleAssociationModel roleAssociation, Func<Exception, Boolean> error = null);

      Task<RoleAssociationModel> UpdateRoleAssociation(RoleAssociationModel roleAssociation, Func<Exception, Boolean> error = null);

      Task DeleteRoleAssociation(Guid roleAssociationId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task<IEnumerable<OrganizationScopeModel>> GetOrganizationScopes(ServerEndpointModel endpoint);

      Task<OrganizationScopeModel> GetOrganizationScope(Guid organizationScopeId, ServerEndpointModel endpoint);

      Task<OrganizationScopeModel> AddOrganizationScope(OrganizationScopeModel organizationScope, Func<Exception, Boolean> error = null);

      Task<OrganizationScopeModel> UpdateOrganizationScope(OrganizationScopeModel organizationScope, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Its endpoint parameter is a ServerEndpointDataContract rather than the ServerEndpointModel
      /// used by the surrounding scope members.
      /// </summary>
      Task DeleteOrganizationScope(Guid organizationScopeId, ServerEndpointDataContract endpoint, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Scope and organization link members up to RemoveOrganizationFromOrganizationScope are
      /// scoped by SiteModel, while the role, claim and access-right-group links further down use a
      /// server endpoint.
      /// </summary>
      Task AddOrganizationScopeToRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, Boolean> error = null);

      Task RemoveOrganizationScopeFromRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Takes both the existing and the replacing scope id, plus the role association they belong
      /// to, in a single call.
      /// </summary>
      Task ReplaceOrganizationScope(Guid existingOrganizationScopeId, Guid replacingOrganizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, Boolean> error = null);

      Task AddOrganizationToOrganizationScope(Int32 organizationId, Guid organizationScopeId, SiteModel site, Func<Exception, Boolean> error = null);

      Task RemoveOrganizationFromOrganizationScope(Int32 organizationId, Guid organizationScopeId, SiteModel site, Func<Exception, Boolean> error = null);

      Task<AccessRightGroupModel> GetAccessRightGroup(Guid accessRightGroupId, ServerEndpointModel endpoint);

      Task<IEnumerable<AccessRightGroupModel>> GetAccessRightGroups(ServerEndpointModel endpoint);

      Task<AccessRightGroupModel> AddAccessRightGroup(AccessRightGroupModel accessRightGroup, Func<Exception, Boolean> error = null);

      Task<AccessRightGroupModel> UpdateAccessRightGroup(AccessRightGroupModel accessRightGroup, Func<Exception, Boolean> error = null);

      Task DeleteAccessRightGroup(Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      /// <summary>
      /// The add and remove members from here down come in pairs with identical parameters. Each
      /// pair takes two Guids and the endpoint.
      /// </summary>
      Task AddRoleToRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task RemoveRoleFromRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task AddRoleAssociationToAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task RemoveRoleAssociationFromAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task AddClaimToRole(Guid claimId, Guid roleId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      Task RemoveClaimFromRole(Guid claimId, Guid roleId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

      #endregion Authorization

      #region Organization

      Task<OrganizationModel> AddOrganization(OrganizationModel organization, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Organizations follow the same plain and Ex pairing as locations for add, get, update,
      /// move, import and bulk reads.
      /// </summary>
      Task<OrganizationExModel> AddOrganizationEx(OrganizationExModel organization, Func<Exception, Boolean> error = null);

      Task<OrganizationModel> GetOrganization(Int32 orgId, SiteModel site);

      Task<OrganizationExModel> GetOrganizationEx(Int32 orgId, SiteModel site);

      Task DeleteOrganization(Int32 orgId, SiteModel site, Func<Exception, Boolean> error = null);

      Task<OrganizationModel> UpdateOrganization(OrganizationModel organization, Func<Exception, Boolean> error = null);

      Task<OrganizationExModel> UpdateOrganizationEx(OrganizationExModel organization, Func<Exception, Boolean> error = null);

      Task<OrganizationModel> MoveOrganization(OrganizationModel organization, Func<Exception, Boolean> error = null);

      Task<OrganizationExModel> MoveOrganizationEx(OrganizationExModel organization, Func<Exception, Boolean> error = null);

      Task<IEnumerable<OrganizationModel>> ImportOrganizationsFromXmlToParent(String xml, SiteModel site, Int32 parentId, Func<Exception, Boolean> error = null);

      Task<IEnumerable<OrganizationExModel>> ImportOrganizationsExFromXmlToParent(String xml, SiteModel site, Int32 parentId, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Ids are passed as an ICollection&lt;Int32&gt; and the matching models are returned as an
      /// IEnumerable.
      /// </summary>
      Task<IEnumerable<OrganizationModel>> GetOrganizationsByIds(ICollection<Int32> orgIds, SiteModel site);

      Task<IEnumerable<OrganizationExModel>> GetOrganizationsExByIds(ICollection<Int32> orgIds, SiteModel site);

      Task<IEnumerable<OrganizationModel>> GetOrganizations(SiteModel site);

      Task<IEnumerable<OrganizationExModel>> GetOrganizationsEx(SiteModel site);

      /// <summary>
      /// capturedConsoleIds is optional and defaults to null. This form yields organization ids,
      /// while the next member, with identical parameters, yields OrganizationModel items.
      /// </summary>
      Task<IEnumerable<Int32>> GetOrganizationIdsByDeviceGuidAndConsoleIds(SiteModel site, Guid deviceId, String consoleId, IEnumerable<string> capturedConsoleIds = null);

      Task<IEnumerable<OrganizationModel>> GetOrganizationsByDeviceGuidAndConsoleIds(SiteModel site, Guid deviceId, String consoleId, IEnumerable<string> capturedConsoleIds = null);

      Task<IEnumerable<OrganizationWithParentLightModel>> GetOrganizationsUsingUniteAssignApplication(SiteModel site);

      /// <summary>
      /// Returns an IEnumerable&lt;Int32&gt; for the site, with no models attached.
      /// </summary>
      Task<IEnumerable<Int32>> GetOrganizationalRights(SiteModel site);

      Task<IEnumerable<OrganizationModel>> ImportOrganizationsFromXml(String xml, SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Organization

      #region Device address

      Task<DeviceAddressModel> GetDeviceAddress(Int32 deviceAddressId, SiteModel site);

      Task<IEnumerable<DeviceAddressModel>> GetDeviceAddresses(IEnumerable<Int32> deviceAddressIds, SiteModel site);

      /// <summary>
      /// excludeBusyNumbers defaults to false, so callers that omit it get the unfiltered search.
      /// The result pairs the addresses with a SearchStateModel, as SearchSites does.
      /// </summary>
      Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>> SearchDeviceAddresses(String pattern, SearchStateModel state, IEnumerable<DeviceAddressSearchFilterModel> filters, Boolean excludeBusyNumbers = false);

      /// <summary>
      /// Creates an address from loose values (kind, device type with category, call id, number
      /// plan and three number strings) and links it to the given user, returning a single
      /// DeviceAddressModel.
      /// </summary>
      Task<DeviceAddressModel> AddDeviceAddressAndConnectToUser(UserModel user, DeviceAddressKindModel kind, DeviceTypeWithCategoryModel deviceTypeWithCategory, string callId, NumberPlanModel numberPlan, String localNumber, String publicNumber, String numberAddress, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Overloaded: this form takes a complete model and returns one DeviceAddressModel, while the
      /// pattern form below returns an IEnumerable&lt;Int32&gt;, so one pattern can yield several
      /// ids.
      /// </summary>
      Task<DeviceAddressModel> AddDeviceAddress(DeviceAddressModel deviceAddress, NumberPlanModel numberPlan, Func<Exception, Boolean> error = null);

      Task<IEnumerable<Int32>> AddDeviceAddress(String pattern, DeviceAddressKindModel kind, DeviceTypeWithCategoryModel deviceTypeWithCategory, NumberPlanModel numberPlan, OrganizationModel organization, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Takes a second pattern for device ids alongside the address pattern. The other arguments
      /// match the pattern overload of AddDeviceAddress.
      /// </summary>
      Task<IEnumerable<Int32>> AddDeviceAddressesAndDeviceIds(String pattern, String deviceIdsPattern, DeviceAddressKindModel kind, DeviceTypeWithCategoryModel deviceTypeWithCategory, NumberPlanModel numberPlan, OrganizationModel organization, Func<Exception, Boolean> error = null);

      Task<DeviceAddressModel> UpdateDeviceAddress(DeviceAddressModel deviceAddress, Func<Exception, Boolean> error = null);

      Task DeleteDeviceAddress(Int32 deviceAddressId, SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Bulk form of DeleteDeviceAddress that takes an IEnumerable of ids with the same site and
      /// callback.
      /// </summary>
      Task DeleteDeviceAddresses(IEnumerable<Int32> deviceAddressIds, SiteModel site, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Links and unlinks are expressed by Int32 ids of the address and the user plus the site,
      /// not by models.
      /// </summary>
      Task AddDeviceAddressToUser(Int32 deviceAddressId, Int32 userId, SiteModel site, Func<Exception, Boolean> error = null);

      Task RemoveDeviceAddressFromUser(Int32 deviceAddressId, Int32 userId, SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Device address

      #region Number plan

      Task<NumberPlanModel> GetNumberPlan(SiteModel site);

      #endregion Number plan

      #region Log Viewer

      /// <summary>
      /// Returns a list of DateTime values for the endpoint rather than a model type.
      /// </summary>
      Task<IEnumerable<DateTime>> GetModuleSyncRuns(ServerEndpointModel endpoint);

      #endregion Log Viewer 


      #region Cards

      /// <summary>
      /// Takes the same ids as AddDeviceAddressToUser, but returns the resulting
      /// DeviceAddressModel.
      /// </summary>
      Task<DeviceAddressModel> SetMainDeviceAddressForUser(Int32 deviceAddressId, Int32 userId, SiteModel site, Func<Exception, Boolean> error = null);

      #endregion Cards

      #region ApplicationSettings

      /// <summary>
      /// Settings are keyed by an application Guid plus a String key. Each typed add-or-update
      /// member returns a value of the same type as its value argument.
      /// </summary>
      Task<Boolean> AddOrUpdateApplicationBoolSetting(Guid applicationIdentifier, String settingKey, Boolean value, String description, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<Int32> AddOrUpdateApplicationIntSetting(Guid applicationIdentifier, String settingKey, Int32 value, String description, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<DateTime> AddOrUpdateApplicationDateTimeSetting(Guid applicationIdentifier, String settingKey, DateTime value, String description, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<TimeSpan> AddOrUpdateApplicationTimeSpanSetting(Guid applicationIdentifier, String settingKey, TimeSpan value, String description, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<String> AddOrUpdateApplicationStringSetting(Guid applicationIdentifier, String settingKey, String value, String description, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Each typed getter takes a defaultValue of its own type, plus the same key pair and
      /// endpoint as the setters.
      /// </summary>
      Task<Boolean> GetApplicationBoolSetting(Guid applicationIdentifier, String settingKey, Boolean defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<Int32> GetApplicationIntSetting(Guid applicationIdentifier, String settingKey, Int32 defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<DateTime> GetApplicationDateTimeSetting(Guid applicationIdentifier, String settingKey, DateTime defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<TimeSpan> GetApplicationTimeSpanSetting(Guid applicationIdentifier, String settingKey, TimeSpan defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task<String> GetApplicationStringSetting(Guid applicationIdentifier, String settingKey, String defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Description lookup and deletion take only the application Guid, the key and the endpoint,
      /// with no type-specific argument.
      /// </summary>
      Task<String> GetApplicationSettingDescription(Guid applicationIdentifier, String settingKey, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      Task DeleteApplicationSetting(Guid applicationIdentifier, String settingKey, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

      #endregion ApplicationSettings

      #region RTLS Badges

      Task<RtlsBadgeModel> AddRtlsBadge(RtlsBadgeModel badge, Func<Exception, Boolean> error = null);

      Task<RtlsBadgeModel> UpdateRtlsBadge(RtlsBadgeModel badge, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Badges are deleted by Int32 id plus site, but added and updated through the whole
      /// RtlsBadgeModel.
      /// </summary>
      Task DeleteRtlsBadge(Int32 badgeId, SiteModel site, Func<Exception, Boolean> error = null);

      Task<IEnumerable<RtlsBadgeModel>> GetRtlsBadges(SiteModel site);

      Task<RtlsBadgeModel> GetRtlsBadge(int badgeId, SiteModel site);

      /// <summary>
      /// Lookup by user takes only the UserModel, with no separate site argument.
      /// </summary>
      Task<IEnumerable<RtlsBadgeModel>> GetRtlsBadgesByUser(UserModel user);

      Task AddRtlsBadgeToUser(RtlsBadgeModel rtlsBadge, UserModel user, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Batch members take a List of badge models and return a bare Task.
      /// </summary>
      Task AddOrUpdateRtlsUsers(List<RtlsBadgeModel> rtlsBadgeList, Func<Exception, Boolean> error  = null);

      Task DeleteRtlsUsers(List<RtlsBadgeModel> rtlsBadgeList, Func<Exception, Boolean> error = null);

      /// <summary>
      /// Battery condition members take a SiteDataContract rather than a SiteModel, and
      /// GetRtlsBatteryCondition identifies the record by an Int32 integrationId.
      /// </summary>
      Task SetRtlsBatteryCondition(BatteryConditionModel batteryCondition, SiteDataContract site, Func<Exception, Boolean> error = null);

      Task<BatteryConditionModel> GetRtlsBatteryCondition(Int32 integrationId, SiteDataContract site, Func<Exception, Boolean> error = null);

      Task RemoveRtlsBadgeFromUser(RtlsBadgeModel rtlsBadge, UserModel user, Func<Exception, Boolean> error = null);

      /// <summary>
      /// The parameter order differs from SearchSites: pattern, site, state, then a required
      /// excludeBadgesInUse flag. The result again pairs items with a SearchStateModel.
      /// </summary>
      Task<Tuple<IEnumerable<RtlsBadgeModel>, SearchStateModel>> SearchRtlsBadges(String pattern, SiteModel site, SearchStateModel state, Boolean excludeBadgesInUse);

      #endregion

      #region Needs

      Task<IEnumerable<NeedModel>> GetNeeds(SiteModel site);

      #endregion Needs
      #region BasicRtlsBadges

      /// <summary>
      /// Takes a WorkShiftModel and a site and returns a bare Task, so no result comes back to the
      /// caller.
      /// </summary>
      Task SetWorkshiftRtlsBadges(WorkShiftModel workshift, SiteModel site);

      #endregion BasicRtlsBadges

      #region SourceEvents

      /// <summary>
      /// Source events and source roles below are plain site-scoped reads with no endpoint or error
      /// callback.
      /// </summary>
      Task<IEnumerable<SourceEventModel>> GetSourceEvents(SiteModel site);

      #endregion SourceEvents

      #region SourceRoles

      Task<IEnumerable<SourceRoleModel>> GetSourceRoles(SiteModel site);

      #endregion SourceRoles

      #region Numbers

      /// <summary>
      /// Returns a VerifyNumbersResultDataContract directly rather than a presentation model.
      /// checkCallIds is required, and the numbers arrive as an IEnumerable&lt;String&gt;.
      /// </summary>
      Task<VerifyNumbersResultDataContract> VerifyNumbers(SiteModel site, IEnumerable<String> numbers, Boolean checkCallIds, Func<Exception, Boolean> error = null);

      #endregion Numbers
   }
}
