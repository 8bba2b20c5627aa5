using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// WCF contract for system setup. The namespace string becomes part of every message and
    /// generated proxy, so changing it breaks existing clients. Each operation lists its fault
    /// types with FaultContract. Clients receive a declared fault as a typed FaultException; any
    /// other error arrives as an untyped fault. Every operation needs the WebService claim plus a
    /// group value, except CheckDatabaseAccess, which checks a separate test claim with the
    /// Supervision value.
    /// </summary>
    [ServiceContract (Namespace = "http://ascom.com/Unite")]
    public interface ISystemSetupService : IServiceMetadata, IServiceBase, IServiceSupervision
    {
        #region Applications

        /// <summary>
        /// Gets the Applications.
        /// </summary>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used.</param>
        /// <returns>An array with all Applications.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.Metadata)]
        IEnumerable<ApplicationDataContract> GetApplications (ServerEndpointDataContract endpoint);


        /// <summary>
        /// Adds or updates the nurse call application. Only one application per endpoint can be saved. 
        /// </summary>
        /// <param name="application">The application to save.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The saved application</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteCreate)]
        ApplicationDataContract AddOrUpdateApplication (ApplicationDataContract application, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Adds or updates an application setting with a boolean value. 
        /// </summary>
        /// <param name="applicationIdentifier"> Identifier of the Application, to which this setting will be saved.</param>
        /// <param name="settingKey"> Description key of setting, will be used for entry in table and identifier.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="description">Description of this setting.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The setting value, when adding it is the value assigned to it, when updating it is the new value.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        bool AddOrUpdateApplicationBoolSetting (Guid applicationIdentifier, string settingKey, bool value, string description, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds or updates an application setting with a integer value. 
        /// </summary>
        /// <param name="applicationIdentifier"> Identifier of the Application, to which this setting will be saved.</param>
        /// <param name="settingKey"> Description key of setting, will be used for entry in table and identifier.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="description">Description of this setting.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The setting value, when adding it is the value assigned to it, when updating it is the new value.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        int AddOrUpdateApplicationIntSetting (Guid applicationIdentifier, string settingKey, int value, string description, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds or updates an application setting with a DateTime value. 
        /// </summary>
        /// <param name="applicationIdentifier"> Identifier of the Application, to which this setting will be saved.</param>
        /// <param name="settingKey"> Description key of setting, will be used for entry in table and identifier.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="description">Description of this setting.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The setting value, when adding it is the value assigned to it, when updating it is the new value.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        DateTime AddOrUpdateApplicationDateTimeSetting (Guid applicationIdentifier, string settingKey,
                                                        DateTime value, string description, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Adds or updates an application setting with a TimeSpan value. 
        /// </summary>
        /// <param name="applicationIdentifier"> Identifier of the Application, to which this setting will be saved.</param>
        /// <param name="settingKey"> Description key of setting, will be used for entry in table and identifier.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="description">Description of this setting.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The setting value, when adding it is the value assigned to it, when updating it is the new value.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        TimeSpan AddOrUpdateApplicationTimeSpanSetting (Guid applicationIdentifier, string settingKey,
                                                        TimeSpan value, string description, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds or updates an application setting with a string value. 
        /// </summary>
        /// <param name="applicationIdentifier"> Identifier of the Application, to which this setting will be saved.</param>
        /// <param name="settingKey"> Description key of setting, will be used for entry in table and identifier.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="description">Description of this setting.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The setting value, when adding it is the value assigned to it, when updating it is the new value.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        string AddOrUpdateApplicationStringSetting (Guid applicationIdentifier, string settingKey, string value, string description, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Gets the value of an application setting with a boolean value. 
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="defaultValue">The value which should be returned if no setting was found.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The literal value associated to the setting in the application setting table, or default value if none was found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        bool GetApplicationBoolSetting (Guid applicationIdentifier, string settingKey, bool defaultValue, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the value of an application setting with a integer value. 
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="defaultValue">The value which should be returned if no setting was found.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The literal value associated to the setting in the application setting table, or default value if none was found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        int GetApplicationIntSetting (Guid applicationIdentifier, string settingKey, int defaultValue, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the value of an application setting with a DateTime value. 
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="defaultValue">The value which should be returned if no setting was found.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The literal value associated to the setting in the application setting table, or default value if none was found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        DateTime GetApplicationDateTimeSetting (Guid applicationIdentifier, string settingKey,
                                                DateTime defaultValue, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the value of an application setting with a TimeSpan value. 
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="defaultValue">The value which should be returned if no setting was found.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The literal value associated to the setting in the application setting table, or default value if none was found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        TimeSpan GetApplicationTimeSpanSetting (Guid applicationIdentifier, string settingKey,
                                                TimeSpan defaultValue, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the value of an application setting with a string value. 
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="defaultValue">The value which should be returned if no setting was found.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used. </param>
        /// <returns>The literal value associated to the setting in the application setting table, or default value if none was found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        string GetApplicationStringSetting (Guid applicationIdentifier, string settingKey,
                                            string defaultValue, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Gets the description of an application setting, regardless of whether the settings is actually created.
        /// </summary>
        /// <param name="applicationIdentifier">Identifier of the Application, to which this setting belongs to.</param>
        /// <param name="settingKey"> Description key of setting, used for setting lookup in table.</param>
        /// <param name="endpoint">The endpoint server id. If null the default endpoint is used.</param>
        /// <returns>The description of the given setting,</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsRead)]
        string GetApplicationSettingDescription (Guid applicationIdentifier, string settingKey, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Removes one application setting by application id and key. It needs SettingsCreate, the
        /// same group value as adding a setting; there is no separate delete right. It returns
        /// nothing, so the caller cannot tell from the result whether a setting existed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SettingsCreate)]
        void DeleteApplicationSetting (Guid applicationIdentifier, string settingKey, ServerEndpointDataContract endpoint);
        #endregion

        #region Module

        /// <summary>
        /// Gets the module with the given Id.
        /// </summary>
        /// <param name="moduleId">The database Id of the Module.</param>
        /// <param name="site">An object describing the site the module belongs to.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleDataContract GetModule (int moduleId, SiteDataContract site);

        /// <summary>
        /// Pages the modules of the site like GetModules, with index as the first element and
        /// batchCount as the page size. It needs ModuleRead and can also return a license
        /// validation fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleResultDataContract GetModulesWithUserApi (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets a range of the modules belonging to the passed  site.
        /// </summary>
        /// <param name="site">An object describing the site that the modules belong to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elemnts have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleResultDataContract GetModules (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets a range of the modules of a certain kind belonging to the passed  site.
        /// </summary>
        /// <param name="site">An object describing the site that the modules belong to.</param>
        /// <param name="moduleType">Type of the module.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elemnts have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleResultDataContract GetModulesByKind (SiteDataContract site, ModuleTypeDataContract moduleType, int index, int batchCount);

        /// <summary>
        /// Gets a list of device addresses for the integration with the given Id and checks whether the passed new prefix would create conflicts with existing device addresses
        /// </summary>
        /// <param name="site">An object describing the site that the module belongs to.</param>
        /// <param name="moduleId">The database identification of the module.</param>
        /// <param name="newPrefix">The prefix which should be tested for possible conflicts.</param>
        /// <returns>An enumerable containing the conflicting device addresses, null if no conflicts were found</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        IEnumerable<string> GetConflictingDeviceAddressesIfPrefixIsChangedForModule (SiteDataContract site, int moduleId, string newPrefix);

        #endregion

        #region Need

        /// <summary>
        /// Gets the need with the given identification .
        /// </summary>
        /// <param name="needId">The database identification of the need.</param>
        /// <param name="site">An object describing the site that the need belongs to</param>
        /// <returns>An object, describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyRead)]
        SourceNeedDataContract GetNeed (int needId, SiteDataContract site);

        /// <summary>
        /// Gets all the needs for the module for the given site.
        /// </summary>
        /// <param name="moduleId">The database identification of the module.</param>
        /// <param name="site">An object describing the site that module and its needs belong to.</param>
        /// <returns>An enumeration of all source needs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyRead)]
        IEnumerable<SourceNeedDataContract> GetNeedsByModule (int moduleId, SiteDataContract site);


        /// <summary>
        /// Gets all the needs for the given site.
        /// </summary>
        /// <param name="site">>An object describing the site that needs belong to.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyRead)]
        IEnumerable<SourceNeedDataContract> GetNeedsBySite (SiteDataContract site);

        /// <summary>
        /// Gets all the source role  for the given site.
        /// </summary>
        /// <param name="site"> An object describing the site the source roles belong to.</param>
        /// <returns>An enumeration of all source roles.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyRead)]
        IEnumerable<SourceRoleDataContract> GetSourceRolesBySite (SiteDataContract site);

        /// <summary>
        /// Gets all the source event  for the given site.
        /// </summary>
        /// <param name="site"> An object describing the site the source roles belong to.</param>
        /// <returns>An enumeration of all source events.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyRead)]
        IEnumerable<SourceEventDataContract> GetSourceEvents (SiteDataContract site);

        /// <summary>
        /// Adds the specified module. The custom modules will try to create and save the needs.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OtherUserApiModuleExistOnSiteServiceFault))]
        [FaultContract(typeof(ModuleExistsServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleCreate)]
        ModuleDataContract AddModule (ModuleDataContract module);

        /// <summary>
        /// Adds the specified need.
        /// </summary>
        /// <param name="need">The need.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyCreate)]
        SourceNeedDataContract AddNeed (SourceNeedDataContract need);

        /// <summary>
        /// Deletes the specified module.
        /// </summary>
        /// <param name="moduleId">The module identification .</param>
        /// <param name="site">An object describing the site that the module belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleDeleteIntegrationExistsServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(ModuleDeleteUserExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteMessagingGroupExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteDeviceTypeWithCategoryExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteNurseCallMapsExistServiceFault))]
        [FaultContract(typeof(ModuleDeleteRtlsBadgeExistsServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleDelete)]
        void DeleteModule (int moduleId, SiteDataContract site);

        /// <summary>
        /// Deletes a module from the database without first trying to disconnect from the module.
        /// </summary>
        /// <param name="moduleId">The module identification.</param>
        /// <param name="site">An object describing the site that the module belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleDeleteIntegrationExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteUserExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteMessagingGroupExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteDeviceTypeWithCategoryExistsServiceFault))]
        [FaultContract(typeof(ModuleDeleteNurseCallMapsExistServiceFault))]
        [FaultContract(typeof(ModuleDeleteRtlsBadgeExistsServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleDelete)]
        void DeleteModuleWithoutDisconnect (int moduleId, SiteDataContract site);

        /// <summary>
        /// Deletes the specified need.
        /// </summary>
        /// <param name="needId">The need to be deleted.</param>
        /// <param name="site">An object describing the site that the need belongs to.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyDelete)]
        void DeleteNeed (int needId, SiteDataContract site);

        /// <summary>
        /// Updates the specified module
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        ModuleDataContract UpdateModule (ModuleDataContract module);

        /// <summary>
        /// Updates the specified module with its previously saved capability.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        ModuleDataContract UpdateModuleWithCapability (ModuleDataContract module);

        /// <summary>
        /// Updates the specified need.
        /// </summary>
        /// <param name="need">The need.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
        [FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SourceTopologyUpdate)]
        SourceNeedDataContract UpdateNeed (SourceNeedDataContract need);

        /// <summary>
        /// Runs an complete synchronization for the given module, meaning all data, not just the deltas are fetched from the module
        /// </summary>
        /// <param name="module">The module.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        void InitiateModuleSynchronization (ModuleDataContract module);

        /// <summary>
        /// Takes the whole module contract, needs ModuleUpdate and returns nothing. Any result has
        /// to be read back through GetModuleFault or GetModuleFaults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        void FaultModule (ModuleDataContract module);

        /// <summary>
        /// Reads a single synchronization record by its id. The site is passed so the id is looked
        /// up within that site.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleSynchronizationDataContract GetModuleSynchronization (int id, SiteDataContract site);

        /// <summary>
        /// Pages the synchronization records of one module, starting at index and returning at most
        /// batchCount entries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleSynchronizationResultDataContract GetModuleSynchronizations (ModuleDataContract module, int index, int batchCount);

        /// <summary>
        /// Pages the synchronization records of all modules in the site, using the same index and
        /// batchCount rules as the per-module read.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleSynchronizationResultDataContract GetModuleSynchronizationsBySite (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Reads a single module fault record by id within the given site. It needs only
        /// ModuleRead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleFaultDataContract GetModuleFault (int id, SiteDataContract site);

        /// <summary>
        /// Pages the fault records of one module. Index 0 is the first record.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleFaultResultDataContract GetModuleFaults (ModuleDataContract module, int index, int batchCount);

        /// <summary>
        /// Pages the fault records of every module in the site.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        ModuleFaultResultDataContract GetModuleFaultsBySite (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets roles of the given module.
        /// </summary>
        /// <param name="module">The module to search roles for. According to the module, the site will be taken when getting roles.</param>
        /// <returns>Roles of this module.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        IEnumerable<ModuleRoleDataContract> GetModuleRoles (ModuleDataContract module);

        /// <summary>
        /// Gets the Module roles of the given site.
        /// </summary>
        /// <param name="site">The site to search module roles in.</param>
        /// <param name="roleKey">A key defining a role to be searched, pass null to get all module roles of the site.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        IEnumerable<ModuleRoleDataContract> GetModuleRolesBySiteAndRoleKey (SiteDataContract site, string roleKey);

        /// <summary>
        /// Gets the Module roles of the given site.
        /// </summary>
        /// <param name="site">The site to get all module roles.</param>
        /// <returns>Module roles of this site.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        IEnumerable<ModuleRoleDataContract> GetModuleRolesBySite (SiteDataContract site);

        /// <summary>
        /// Adds an module role activation to a module role with multiple allowed activations.
        /// </summary>
        /// <param name="moduleRole">The module role to be updated.</param>
        /// <param name="site">The site to associate the module role to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        ModuleRoleDataContract AddOrUpdateModuleRoleMultipleAllowed (ModuleRoleDataContract moduleRole, SiteDataContract site);

        /// <summary>
        /// Adds an module role to a module role. Activations will be removed from existing role and added to updated one.
        /// </summary>
        /// <param name="moduleRole">The module role to be updated.</param>
        /// <param name="site">The site to associate the module role to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        ModuleRoleDataContract AddOrUpdateModuleRoleRemoveFromExisting (ModuleRoleDataContract moduleRole, SiteDataContract site);

        /// <summary>
        /// Deletes the specified module role.
        /// </summary>
        /// <remarks>
        /// If this role is already bound to activations, the module role will not be removed.
        /// </remarks>
        /// <param name="moduleRole">The module role to be deleted.</param>
        /// <param name="site">The site to associate the module role to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        void DeleteModuleRole (ModuleRoleDataContract moduleRole, SiteDataContract site);

        /// <summary>
        /// Reads the capability of one module. The result is the type that UpdateModuleCapability
        /// accepts. It needs ModuleRead and can return a license fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleRead)]
        CapabilityDataContract GetCapability (ModuleDataContract module);

        /// <summary>
        /// Needs the SiteCreate group value, not ModuleUpdate like the other module update
        /// operations. A caller with only module rights is refused here. The module comes back with
        /// the given capability applied.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteCreate)]
        ModuleDataContract UpdateModuleCapability (ModuleDataContract module, CapabilityDataContract capability);

        #endregion

        #region Site
        /// <summary>
        /// Refreshes capabilities for every module of the site and returns a list of ints. It needs
        /// ModuleUpdate and can return module operation, communication and license faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        IEnumerable<int> RefreshCapabilities (SiteDataContract site);

        /// <summary>
        /// Needs ModuleUpdate even though it only refreshes. It can also return module operation
        /// and communication faults, because refreshing talks to the module itself. The parameter
        /// named site has the type ModuleDataContract and takes a single module.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleUpdate)]
        bool RefreshModuleCapabilities (ModuleDataContract site);

        /// <summary>
        /// Gets the site with the given identification.
        /// </summary>
        /// <param name="siteId">The site database identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// An object, describing the result of the request.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteRead)]
        SiteDataContract GetSite (int siteId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the complete list of site the system know about
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteRead)]
        SiteResultDataContract GetSites (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Gets the list of sites the match the given pattern in their display name.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elemnts have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <param name="filters">a set of filters which may be null or contain any combination from IP, MAC and ProductKey</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteRead)]
        SiteResultDataContract SearchSites (string pattern, int index, int batchCount, IEnumerable<SiteSearchFilterDataContract> filters);

        /// <summary>
        /// Adds the specified site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>
        /// An object, describing the result of the request.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteCreate)]
        SiteDataContract AddSite (SiteDataContract site);

        /// <summary>
        /// Deletes the specified site.
        /// </summary>
        /// <param name="site">The site to be deleted.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteDelete)]
        void DeleteSite (SiteDataContract site);

        /// <summary>
        /// Updates the specified site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>
        /// An object, describing the result of the request.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteUpdate)]
        SiteDataContract UpdateSite (SiteDataContract site);
        #endregion

        #region Active Directory

        /// <summary>
        /// Validates the AD specific values of the given ActiveDirectoryDataContract.
        /// </summary>
        /// <remarks>
        /// In this method AD settings of a given site are validated instead of performing an ADR-AOL, so no users
        /// are created in the database.
        /// If ActiveDirectory is null, no validation is performed and null will be returned by this method.
        /// </remarks>
        /// <param name="activeDirectory">ActiveDirectory object containing data to be validated.</param>
        /// <returns>Returns a DataContract object including result of the validation process.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteUpdate)]
        ActiveDirectoryValidationDataContract ValidateActiveDirectoryDomain (ActiveDirectoryDataContract activeDirectory);

        /// <summary>
        /// Validates a given ActiveDirectory trying to create users at a given site.
        /// </summary>
        /// <param name="activeDirectory">The details about the AD and site the users should be create at.</param>
        /// <returns>Returns the activeDirectory passed with default values where none were given. Returns null if no activeDirectory was passed.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.SiteUpdate)]
        ActiveDirectoryDataContract SaveActiveDirectory (ActiveDirectoryDataContract activeDirectory);

        /// <summary>
        /// Deletes a given ActiveDirectory
        /// </summary>
        /// <param name="activeDirectory">The ActiveDirectory to be deleted.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryWrite)]
        void DeleteActiveDirectory (ActiveDirectoryDataContract activeDirectory, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the Active Directory object for a given site.
        /// </summary>
        /// <remarks>
        /// If this method returns null, the ADR-AOL was never executed.
        /// </remarks>
        /// <param name="site">The site for which the active directory AD specific infos are read.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>Returns the ActiveDirectory object with data from the database.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryRead)]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserRead)]
        ActiveDirectoryDataContract GetActiveDirectory (SiteDataContract site, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the Import Settings for a given site.
        /// </summary>
        /// <param name="site">The site for which the active directory AD specific infos are read.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>Returns the ActiveDirectory object with data from the database.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryRead)]
        ActiveDirectoryDataContract GetFileImport (SiteDataContract site, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a group to the directory import with the given activeDirectoryId and returns the
        /// stored group. It needs ActiveDirectoryWrite and can return an update conflict fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryWrite)]
        ActiveDirectoryGroupDataContract AddActiveDirectoryGroup (ActiveDirectoryGroupDataContract group, int activeDirectoryId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Returns every stored group of one directory import as a collection, with no paging. It
        /// needs only ActiveDirectoryRead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryRead)]
        ICollection<ActiveDirectoryGroupDataContract> GetActiveDirectoryGroups (int activeDirectoryId, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Lists group names that can be chosen for the given directory, as strings rather than
        /// stored group contracts. Compare the result with GetActiveDirectoryGroups to see which
        /// groups are not yet added.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryRead)]
        IEnumerable<string> GetAvailableActiveDirectoryGroups (ActiveDirectoryDataContract activeDirectory, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Deletes several groups by id in one call. It needs ActiveDirectoryWrite and declares no
        /// update conflict fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryWrite)]
        void DeleteActiveDirectoryGroups (List<int> activeDirectoryGroupIds, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Marks the listed groups for import. It takes the same id list as the delete call, but it
        /// can also return an update conflict fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ActiveDirectoryWrite)]
        void SetActiveDirectoryGroupRunImport (List<int> activeDirectoryGroupIds, ServerEndpointDataContract endpoint);
        #endregion

        #region DeviceType

        /// <summary>
        /// Returns all Device Types.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// All Device Types.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeRead)]
        DeviceTypeResultDataContract GetDeviceTypes (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Returns the Device Type with given deviceTypeId.
        /// </summary>
        /// <param name="deviceTypeId">Id of the Device Type.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// Device Type with given deviceTypeId.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeRead)]
        DeviceTypeDataContract GetDeviceType (Guid deviceTypeId, ServerEndpointDataContract endpoint);

        #endregion

        #region Category

        /// <summary>
        /// Gets the category with the given module identification.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// Result of category fetching.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.CategoryRead)]
        CategoryResultDataContract GetCategories (ModuleDataContract module, int index, int batchCount);

        /// <summary>
        /// Gets the category with the given site identification.
        /// </summary>
        /// <param name="site">An object describing the site that the requested categories belong to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// Result of category fetching.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.CategoryRead)]
        CategoryResultDataContract GetCategoriesBySite (SiteDataContract site, int index, int batchCount);


        /// <summary>
        /// Gets the category with the given category identification.
        /// </summary>
        /// <param name="categoryId">The category identification.</param>
        /// <param name="site">An object describing the site that the category belongs to.</param>
        /// <returns>
        /// The category with the given category identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.CategoryRead)]
        CategoryDataContract GetCategory (int categoryId, SiteDataContract site);

        /// <summary>
        /// Refreshes the categories.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CategoryInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.CategoryRefresh)]
        IEnumerable<int> RefreshCategories (SiteDataContract site);

        /// <summary>
        /// Refreshes the module categories.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CategoryInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.CategoryRefresh)]
        bool RefreshModuleCategories (ModuleDataContract site);

        #endregion

        #region DeviceType With Category

        /// <summary>
        /// Returns a list of device type with category.
        /// </summary>
        /// <param name="site">An object describing the site that the requested device types with categories belong to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// The list of device type with category.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeWithCategoryRead)]
        DeviceTypeWithCategoryResultDataContract GetDeviceTypeWithCategories (SiteDataContract site, int index, int batchCount);


        /// <summary>
        /// Gets the device type with category with the given site identification(deviceTypeWithCategoryId) .
        /// </summary>
        /// <param name="deviceTypeWithCategoryId">The device type with category identification.</param>
        /// <param name="site">An object describing the site that the requested device type with category belongs to.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeWithCategoryRead)]
        DeviceTypeWithCategoryDataContract GetDeviceTypeWithCategory (int deviceTypeWithCategoryId, SiteDataContract site);

        /// <summary>
        /// Adds the device type with category.
        /// </summary>
        /// <param name="deviceTypeWithCategory">The device type with category to be added.</param>
        /// <returns> the result of the request. </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeWithCategoryCreate)]
        DeviceTypeWithCategoryDataContract AddDeviceTypeWithCategory (DeviceTypeWithCategoryDataContract deviceTypeWithCategory);

        /// <summary>
        /// Updates the specified device type with category.
        /// </summary>
        /// <param name="deviceTypeWithCategory">The device type with category identification.</param>
        /// <returns>the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeWithCategoryUpdate)]
        DeviceTypeWithCategoryDataContract UpdateDeviceTypeWithCategory (DeviceTypeWithCategoryDataContract deviceTypeWithCategory);

        /// <summary>
        /// Deletes the device type with category with the device type with category identification.
        /// </summary>
        /// <param name="deviceTypeWithCategoryId">The device type with category.</param>
        /// <param name="site">An object describing the site that the device type with category belongs to.</param>
        /// <returns>the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceTypeWithCategoryDelete)]
        [FaultContract (typeof(DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault))]
        [FaultContract (typeof(ModuleCommunicationServiceFault))]
        void DeleteDeviceTypeWithCategory (int deviceTypeWithCategoryId, SiteDataContract site);

        #endregion

        #region Locations
        /// <summary>
        /// Gets the location with the given identification.
        /// </summary>
        /// <param name="locationId">The location identification.</param>
        /// <param name="site">An object describing the site that the requested location belongs to.</param>
        /// <returns>the result of the request, describing the search for location with the given <paramref name="locationId"/>. </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationDataContract GetLocation (int locationId, SiteDataContract site);

        /// <summary>
        /// Extended-contract version of GetLocation. It has the same claim and the same faults, but
        /// returns LocationExDataContract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationExDataContract GetLocationEx (int locationId, SiteDataContract site);

        /// <summary>
        /// Gets the list of location given the site
        /// </summary>
        /// <param name="site">An object describing the site that the list of locations requested belong to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>the result of the request, describing the search for location with the given site.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationResultDataContract GetLocations (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Extended-contract version of GetLocations with the same index and batchCount paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationResultExDataContract GetLocationsEx (SiteDataContract site, int index, int batchCount);


        /// <summary>
        /// Gets the list of all small location given the site.
        /// </summary>
        /// <param name="site">An object describing the site that the list of locations requested belong to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>the result of the request, describing the search for location with the given site.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationResultDataContract GetAllLocationsSmall (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Adds the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>The result of the request</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        LocationDataContract AddLocation (LocationDataContract location);

        /// <summary>
        /// Extended-contract version of AddLocation. It needs LocationCreate and returns the stored
        /// location.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        LocationExDataContract AddLocationEx (LocationExDataContract location);

        /// <summary>
        /// Pages the locations linked to one organization by index and batchCount. Like the other
        /// ByOrganization reads, it does not declare ServiceFault, so only the license, endpoint
        /// and security negotiation faults are typed for clients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationResultDataContract GetLocationsByOrganization (int organizationId, SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Extended-contract version of GetLocationsByOrganization with the same paging and the
        /// same three declared faults. ServiceFault is not among them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        LocationResultExDataContract GetLocationsExByOrganization (int organizationId, SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Returns location ids mapped to their parent ids for the whole site, with no paging.
        /// Because it is a dictionary, each location id appears at most once; for example, an entry
        /// 7 to 3 pairs location 7 with id 3. It declares only the license, endpoint and security
        /// negotiation faults. ServiceFault is not among them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationRead)]
        Dictionary<int, int> GetLocationIdsWithParentIds (SiteDataContract site);

        /// <summary>
        /// Imports locations from XML text into the site. The whole document travels as one string,
        /// so large files make the message large. It returns the created locations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        IEnumerable<LocationDataContract> ImportLocationsToSite (string xml, SiteDataContract site);

        /// <summary>
        /// Same as ImportLocationsToSite, except the imported tree is placed under the location
        /// with parentId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        IEnumerable<LocationDataContract> ImportLocationsToParent (string xml, SiteDataContract site, int parentId);

        /// <summary>
        /// Creates locations under parentLocation using singleLocation as the template. The
        /// singleInputNumber argument is passed as an int, and the call returns every location it
        /// creates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        IEnumerable<LocationExDataContract> AddSingleLocationData (SiteDataContract siteDataContract, LocationExDataContract parentLocation,
                                                                    LocationExDataContract singleLocation, int singleInputNumber);

        /// <summary>
        /// Creates several locations under parentLocation. Each tuple holds a location kind, an int
        /// and a string. siblingNames is passed along with the list. It returns the created
        /// locations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        IEnumerable<LocationExDataContract> AddMultipleLocationData (SiteDataContract siteDataContract, LocationExDataContract parentLocation,
                                                                        List<Tuple<LocationKindDataContract, int, string>> listToBeAdded, List<string> siblingNames);

        /// <summary>
        /// Copies locationToCopy under parentLocation in the selected site and returns the
        /// locations created.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationCreate)]
        IEnumerable<LocationExDataContract> AddCopiedLocationData (SiteDataContract selectedSite, LocationExDataContract parentLocation, LocationExDataContract locationToCopy);
        /// <summary>
        /// Updates the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>the result of the request update of specified location</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationUpdate)]
        LocationDataContract UpdateLocation (LocationDataContract location);

        /// <summary>
        /// Extended-contract version of UpdateLocation. It can return module operation and update
        /// conflict faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationUpdate)]
        LocationExDataContract UpdateLocationEx (LocationExDataContract location);

        /// <summary>
        /// Moves a location to the parent set in the contract. Unlike UpdateLocation it can return
        /// LocationInUseServiceFault and declares no module operation fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationUpdate)]
        LocationDataContract MoveLocation (LocationDataContract location);

        /// <summary>
        /// Extended-contract version of MoveLocation with the same faults, including
        /// LocationInUseServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationUpdate)]
        LocationExDataContract MoveLocationEx (LocationExDataContract location);

        /// <summary>
        /// Deletes the location.
        /// </summary>
        /// <param name="locationId">The location identification that should be deleted.</param>
        /// <param name="site">An object describing the site that the requested location belongs to.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationDelete)]
        void DeleteLocation (int locationId, SiteDataContract site);

        #endregion

        #region Server Endpoints

        /// <summary>
        /// Gets the server endpoints.
        /// </summary>
        /// <returns>The server endpoints.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ServerRead)]
        IEnumerable<ServerEndpointDataContract> GetServerEndpoints ();

        /// <summary>
        /// Gets the server endpoint with the given server endpoint's id.
        /// </summary>
        /// <param name="serverEndpointId">The server endpoint id.</param>
        /// <returns>The server endpoint.</returns>
         
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ServerRead)]
        ServerEndpointDataContract GetServerEndpoint (int serverEndpointId);

        /// <summary>
        /// Adds the specified endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>The added server endpoint.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ServerCreate)]
        ServerEndpointDataContract AddServerEndpoint (ServerEndpointDataContract endpoint);

        /// <summary>
        /// Deletes the specified endpoint.
        /// </summary>
        /// <param name="serverEndpointId">The serverEndpointId.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ServerDelete)]
        void DeleteServerEndpoint (int serverEndpointId);

        #endregion

        #region Access Rights Types Management

        /// <summary>
        /// Gets the role for the given role identification (roleId, which is a uniqueIdentifier).
        /// </summary>
        /// <param name="roleId">The role identidfication.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// Role for the given role identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        RoleDataContract GetRole (Guid roleId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the all roles.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>All roles of the server.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        RoleResultDataContract GetRoles (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Adds the specified role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>the added role.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsCreate)]
        RoleDataContract AddRole (RoleDataContract role);

        /// <summary>
        /// Updates the given role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>the updated role.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        RoleDataContract UpdateRole (RoleDataContract role);

        /// <summary>
        /// Deletes the role with the given role id.
        /// </summary>
        /// <param name="roleId">Id of the role to be deleted.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsDelete)]
        void DeleteRole (Guid roleId, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Gets the role association with the given role association id (roleId, which is a uniqueIdentifier).
        /// </summary>
        /// <param name="roleAssociationId">The role association identidfication.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// Role for the given role identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        RoleAssociationDataContract GetRoleAssociation (Guid roleAssociationId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the all role associations.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>All role associations of the server.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        RoleAssociationResultDataContract GetRoleAssociations (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Adds the specified role association.
        /// </summary>
        /// <param name="roleAssociation">The role association.</param>
        /// <returns>the added role association.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsCreate)]
        RoleAssociationDataContract AddRoleAssociation (RoleAssociationDataContract roleAssociation);

        /// <summary>
        /// Updates the given role association.
        /// </summary>
        /// <param name="roleAssociation">The role association.</param>
        /// <returns>the updated role association.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        RoleAssociationDataContract UpdateRoleAssociation (RoleAssociationDataContract roleAssociation);

        /// <summary>
        /// Deletes the role association with the given role association id.
        /// </summary>
        /// <param name="roleAssociationId">Id of the role association to be deleted.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsDelete)]
        void DeleteRoleAssociation (Guid roleAssociationId, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Gets the organization scopes.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>The organization scopes.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        OrganizationScopeResultDataContract GetOrganizationScopes (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Gets the organization scope with the given organization scope id.
        /// </summary>
        /// <param name="organizationScopeId">The organization scope id.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// The organization scope.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        OrganizationScopeDataContract GetOrganizationScope (Guid organizationScopeId, ServerEndpointDataContract endpoint);
         
        /// <summary>
        /// Adds the specified organization scope.
        /// </summary>
        /// <param name="organizationScope">The organization scope.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsCreate)]
        OrganizationScopeDataContract AddOrganizationScope (OrganizationScopeDataContract organizationScope);

        /// <summary>
        /// Updates the specified organization scope.
        /// </summary>
        /// <param name="organizationScope">The organization scope.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        OrganizationScopeDataContract UpdateOrganizationScope (OrganizationScopeDataContract organizationScope);

        /// <summary>
        /// Deletes the organization scope with the given organization scope id.
        /// </summary>
        /// <param name="organizationScopeId">Id of the organization scope to be deleted.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsDelete)]
        void DeleteOrganizationScope (Guid organizationScopeId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Replaces the Organization Scope for a role association.
        /// </summary>
        /// <param name="existingOrganizationScopeId">The existing organization scope id.</param>
        /// <param name="replacingOrganizationScopeId">The replacing organization scope id.</param>
        /// <param name="roleAssociationId"></param>
        /// <param name="site">The site to search the organization scopes in.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void ReplaceOrganizationScope (Guid existingOrganizationScopeId, Guid replacingOrganizationScopeId,
                                        Guid roleAssociationId, SiteDataContract site);

        /// <summary>
        /// Adds an organization scope to a role association.
        /// </summary>
        /// <param name="organizationScopeId">The organization scope id.</param>
        /// <param name="roleAssociationId">The role association id.</param>
        /// <param name="site">The site to search the organization scopes in.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void AddOrganizationScopeToRoleAssociation (Guid organizationScopeId, Guid roleAssociationId, SiteDataContract site);

        /// <summary>
        /// Removes an organization scope from a role association.
        /// </summary>
        /// <param name="organizationScopeId">The organization scope id</param>
        /// <param name="roleAssociationId">The role association id.</param>
        /// <param name="site">The site to search the organization scopes in.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void RemoveOrganizationScopeFromRoleAssociation (Guid organizationScopeId, Guid roleAssociationId, SiteDataContract site);

        /// <summary>
        /// Adds an organization to the organization scope.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="organizationScopeId">The organization scope id.</param>
        /// <param name="site">The site to search the organization scopes in.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void AddOrganizationToOrganizationScope (int organizationId, Guid organizationScopeId, SiteDataContract site);

        /// <summary>
        /// Removes an organization from the organization scope.
        /// </summary>
        /// <param name="organizationId">The organization id</param>
        /// <param name="organizationScopeId">The organization scope id.</param>
        /// <param name="site">The site to search the organization scopes in.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void RemoveOrganizationFromOrganizationScope (int organizationId, Guid organizationScopeId, SiteDataContract site);


        /// <summary>
        /// Gets the access right group with the given access right group id (accessRightGroupId, which is a uniqueIdentifier).
        /// </summary>
        /// <param name="accessRightGroupId">The access right group identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// Access right group for the given access right group identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        AccessRightGroupDataContract GetAccessRightGroup (Guid accessRightGroupId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the all access right groups.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>All access right groups  of the server.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        AccessRightGroupResultDataContract GetAccessRightGroups (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Adds the specified access right group.
        /// </summary>
        /// <param name="accessRightGroup">The access right group.</param>
        /// <returns>the added access right group.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsCreate)]
        AccessRightGroupDataContract AddAccessRightGroup (AccessRightGroupDataContract accessRightGroup);

        /// <summary>
        /// Updates the given access right group.
        /// </summary>
        /// <param name="accessRightGroup">The access right group.</param>
        /// <returns>the updated access right group.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        AccessRightGroupDataContract UpdateAccessRightGroup (AccessRightGroupDataContract accessRightGroup);

        /// <summary>
        /// Deletes the access right group with the given access right group id.
        /// </summary>
        /// <param name="accessRightGroupId">Id of the access right group to be deleted.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsDelete)]
        void DeleteAccessRightGroup (Guid accessRightGroupId, ServerEndpointDataContract endpoint);


        /// <summary>
        /// Gets the claim with the given claim id (claimId, which is a uniqueIdentifier).
        /// </summary>
        /// <param name="claimId">The claim identidfication.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>
        /// Claim for the given claim identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        ClaimDataContract GetClaim (Guid claimId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the all claims.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>All claims of the server.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsRead)]
        ClaimResultDataContract GetClaims (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Add a claim to a role.
        /// </summary>
        /// <param name="claimId">The claim identification.</param>
        /// <param name="roleId">The role identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void AddClaimToRole (Guid claimId, Guid roleId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Remove a claim from a role.
        /// </summary>
        /// <param name="claimId">The claim identification.</param>
        /// <param name="roleId">The role identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void RemoveClaimFromRole (Guid claimId, Guid roleId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Add a role to a role association.
        /// </summary>
        /// <param name="roleId">The role identification.</param>
        /// <param name="roleAssociationId">The role association identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void AddRoleToRoleAssociation (Guid roleId, Guid roleAssociationId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Remove a role from a role association.
        /// </summary>
        /// <param name="roleId">The role identification.</param>
        /// <param name="roleAssociationId">The role association identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void RemoveRoleFromRoleAssociation (Guid roleId, Guid roleAssociationId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Add a role association to an access right group.
        /// </summary>
        /// <param name="roleAssociationId">The role association identification.</param>
        /// <param name="accessRightGroupId">The access right group identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void AddRoleAssociationToAccessRightGroup (Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Remove a role association from an access right group.
        /// </summary>
        /// <param name="roleAssociationId">The role association identification.</param>
        /// <param name="accessRightGroupId">The access right group identification.</param>
        /// <param name="endpoint">The endpoint.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.AccessRightsUpdate)]
        void RemoveRoleAssociationFromAccessRightGroup (Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointDataContract endpoint);

        #endregion Access Rights Types Management

        #region OrganizationManagement

        /// <summary>
        /// Gets the requested organization
        /// </summary>
        /// <param name="orgId">The org Id.</param>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <returns>
        /// An object of type <see cref="OrganizationDataContract"/> describing the requested organization
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        OrganizationDataContract GetOrganization(int orgId, SiteDataContract site);


        /// <summary>
        /// Gets the requested organization
        /// </summary>
        /// <param name="orgId">The org Id.</param>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <returns>
        /// An object of type <see cref="OrganizationExDataContract"/> describing the requested organization
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        OrganizationExDataContract GetOrganizationEx(int orgId, SiteDataContract site);


        /// <summary>
        /// Gets the specified organizations.
        /// </summary>
        /// <param name="orgIds">The org Ids.</param>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <returns>
        /// An enumeration of all organizations described by <see cref="OrganizationDataContract"/> objects that match the passed identifications.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<OrganizationDataContract> GetOrganizationsByIds(ICollection<int> orgIds, SiteDataContract site);

        /// <summary>
        /// Gets the specified organizations.
        /// </summary>
        /// <param name="orgIds">The org Ids.</param>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <returns>
        /// An enumeration of all organizations described by <see cref="OrganizationExDataContract"/> objects that match the passed identifications.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<OrganizationExDataContract> GetOrganizationsExByIds(ICollection<int> orgIds, SiteDataContract site);

        /// <summary>
        /// Gets the list of organization depending on paging.
        /// </summary>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// An object describing the result of the request that contains the list of requested organizations
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        OrganizationResultDataContract GetOrganizations (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets the list of extended organization depending on paging.
        /// </summary>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// An object describing the result of the request that contains the list of requested organizations
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        OrganizationExResultDataContract GetOrganizationsEx(SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets the organizations using unite assign application.
        /// </summary>
        /// <param name="site">An object describing the site that the requested organizations belong to.</param>
        /// <returns>
        /// An enumeration of all organizations described by <see cref="OrganizationWithParentLightDataContract"/> objects that have the IsOrgUsingAssignApp property set to true.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<OrganizationWithParentLightDataContract> GetOrganizationsUsingUniteAssignApplication(SiteDataContract site);


        /// <summary>
        /// Returns a list of ints for the site and needs OrganizationRead. No paging is applied.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<int> GetOrganizationalRights (SiteDataContract site);

        #region Non CW APIs

        /// <summary>
        /// Gets a list of organizations based on a given device guid.
        /// </summary>
        /// <param name="site"></param>
        /// <param name="deviceId">Device guid</param>
        /// <param name="consoleId">The associated console id.Use null for logicalid</param>
        /// <param name="capturedConsoleIds">List of console ids that are cosidered valid for the search, Use null for logial id.</param>
        /// <returns>Returns one or more organization matching the given device</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<int> GetOrganizationIdsByDeviceGuidAndConsoleIds (SiteDataContract site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds = null);

        /// <summary>
        /// Gets a list of organizations based on a given device guid that a certain console can access, task enabled and type organization.
        /// </summary>
        /// <param name="site"></param>
        /// <param name="deviceId">Device guid</param>
        /// <param name="consoleId">The outgoing console id specific for logicalId or captured endpoint logicalConsoleId</param>
        /// <param name="capturedConsoleIds">List of Console ids that are valid for the Device guid. </param>
        /// <returns>Returns one or more organization</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationRead)]
        IEnumerable<OrganizationDataContract> GetOrganizationsByDeviceGuidAndConsoleIds (SiteDataContract site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds = null);

        #endregion

        /// <summary>
        /// Adds the specified organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <returns>
        /// An object of type <see cref="OrganizationDataContract"/> describing the organization after adding it.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationKindMismatchServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationCreate)]
        OrganizationDataContract AddOrganization (OrganizationDataContract organization);

        /// <summary>
        /// Adds the specified organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <returns>
        /// An object of type <see cref="OrganizationExDataContract"/> describing the organization after adding it.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]        
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationKindMismatchServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationCreate)]
        OrganizationExDataContract AddOrganizationEx (OrganizationExDataContract organization);

        /// <summary>
        /// Imports a tree of organizations described by xml text into the given site.
        /// </summary>
        /// <param name="xml">Text of the file to be imported into Improved Organization Management</param>
        /// <param name="site">An object describing the site to import the organizations into.</param>
        /// <returns>Parsed organizations after adding.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationKindMismatchServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationCreate)]
        IEnumerable<OrganizationDataContract> ImportOrganizationsFromXml (string xml, SiteDataContract site);

        /// <summary>
        /// Imports a tree of organizations described by xml text into the given site.
        /// </summary>
        /// <param name="xml">Text of the file to be imported into Improved Organization Management</param>
        /// <param name="site">An object describing the site to import the organizations into.</param>
        /// <param name="parentId">The parent Id for the root element of the xml text.</param>
        /// <returns>Parsed organizations after adding.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationCreate)]
        IEnumerable<OrganizationDataContract> ImportOrganizationsFromXmlToParent (string xml, SiteDataContract site, int parentId );

        /// <summary>
        /// Imports a tree of organizations described by xml text into the given site.
        /// </summary>
        /// <param name="xml">Text of the file to be imported into Improved Organization Management</param>
        /// <param name="site">An object describing the site to import the organizations into.</param>
        /// <param name="parentId">The parent Id for the root element of the xml text.</param>
        /// <returns>Parsed organizations after adding.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationCreate)]
        IEnumerable<OrganizationExDataContract> ImportOrganizationsExFromXmlToParent (string xml, SiteDataContract site, int parentId );

        /// <summary>
        /// Update the passed organization.
        /// </summary>
        /// <param name="organization">The organization to be modified, null is invalid.</param>
        /// <returns>The updated organization if the operation was successful, null else.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationUpdate)]
        OrganizationDataContract UpdateOrganization(OrganizationDataContract organization);

        /// <summary>
        /// Update the passed organization.
        /// </summary>
        /// <param name="organization">The organization to be modified, null is invalid.</param>
        /// <returns>The updated organization if the operation was successful, null else.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]      
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationUpdate)]
        OrganizationExDataContract UpdateOrganizationEx(OrganizationExDataContract organization);

        /// <summary>
        /// Update the passed organization.
        /// </summary>
        /// <param name="organization">The organization to be modified with a new parent id, null is invalid.</param>
        /// <returns>The updated organization if the operation was successful, null else.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationKindMismatchServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationUpdate)]
        OrganizationDataContract MoveOrganization (OrganizationDataContract organization);


        /// <summary>
        /// Update the passed organization.
        /// </summary>
        /// <param name="organization">The organization to be modified with a new parent id, null is invalid.</param>
        /// <returns>The updated organization if the operation was successful, null else.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(DepartmentInUseServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationKindMismatchServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationUpdate)]
        OrganizationExDataContract MoveOrganizationEx (OrganizationExDataContract organization);

        /// <summary>
        /// Deletes the passed organization.
        /// </summary>
        /// <param name="orgId">The organization Id.</param>
        /// <param name="site">An object describing the site that the requested organization belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(OrganizationInUseServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.OrganizationDelete)]
        void DeleteOrganization(int orgId, SiteDataContract site);
        #endregion

        #region LocationOrganizationManagement

        /// <summary>
        /// Adds a location to a given organization.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        /// <param name="organizationDataContract">The organization to be updated with the new location.</param>
        /// <param name="cascade">Specifies whether the new location should be applied to other organizations in cascade or not.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationCreate)]
        void AddLocationToOrganization(LocationDataContract locationDataContract,
                                       OrganizationDataContract organizationDataContract, bool cascade);

        /// <summary>
        /// Adds a location to a given organization.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        /// <param name="organizationDataContract">The organization to be updated with the new location.</param>
        /// <param name="cascade">Specifies whether the new location should be applied to other organizations in cascade or not.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationCreate)]
        void AddLocationExToOrganization (LocationExDataContract locationDataContract,
                                            OrganizationDataContract organizationDataContract, bool cascade);

        /// <summary>
        /// Removes a location from a given organization.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        /// <param name="organizationDataContract">The organization.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationDelete)]
        void RemoveLocationFromOrganization(LocationDataContract locationDataContract,
                                            OrganizationDataContract organizationDataContract);

        /// <summary>
        /// Removes a location from a given organization.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        /// <param name="organizationDataContract">The organization.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationDelete)]
        void RemoveLocationExFromOrganization (LocationExDataContract locationDataContract,
                                    OrganizationDataContract organizationDataContract);

        /// <summary>
        /// Clears the location from each organization.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationDelete)]
        void ClearLocationFromOrganizations(LocationDataContract locationDataContract);

        /// <summary>
        /// Resets the organization location.
        /// </summary>
        /// <param name="locationDataContract">The location.</param>
        /// <param name="organizationDataContract">The organization.</param>
        /// <param name="cascade">if set to <c>true</c> [cascade].</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(LocationInUseServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationOrganizationCreate)]
        void ResetOrganizationLocation(LocationDataContract locationDataContract, OrganizationDataContract organizationDataContract,
                                       bool cascade);

        #endregion
        #region DeviceAddress

        /// <summary>
        /// Search for a Device Address with a given call identification.
        /// </summary>
        /// <param name="pattern">The call identification</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <param name="filters">A set of filters which may be null or contain any combination from IP, MAC and ProductKey</param>
        /// <param name="excludeBusyNumbers">Pass true to exclude all numbers that are statically assigned to a user as personal number. Those are all numbers that should be shown when editing the assignment of personal numbers to a user.</param>
        /// <returns>
        /// Search result for Device Address with the given call identification
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        DeviceAddressSearchResultDataContract SearchDeviceAddresses (string pattern, int index = 0, int batchCount = 10, IEnumerable<DeviceAddressSearchFilterDataContract> filters = null, bool excludeBusyNumbers = false);

        /// <summary>
        /// Gets the Device address with the given database address identification
        /// </summary>
        /// <param name="deviceAddressId">The database identification of the device address object.</param>
        /// <param name="site">An object describing the site that the requested device address belongs to.</param>
        /// <returns>
        /// The <see cref="DeviceAddressDataContract"/> object of the given <paramref name="deviceAddressId"/> or null if no device address with a given <paramref name="deviceAddressId"/> was found.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        DeviceAddressDataContract GetDeviceAddress (int deviceAddressId, SiteDataContract site);

        /// <summary>
        /// Fetches several device addresses by id within one site in a single call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        IEnumerable<DeviceAddressDataContract> GetDeviceAddresses (IEnumerable<int> deviceAddressIds, SiteDataContract site);

        /// <summary>
        /// Returns the main device addresses that belong to one organization, with no paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        IEnumerable<DeviceAddressDataContract> GetMainDeviceAddressesByOrganization (int organizationId, SiteDataContract site);

        /// <summary>
        /// Returns the main device addresses of the site that belong to none of the given
        /// organization ids, with no paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        IEnumerable<DeviceAddressDataContract> GetMainDeviceAddressesNotBelongingToAnyOfTheseOrganizations (IEnumerable<int> orgIds, SiteDataContract site);


        /// <summary>
        /// Adds a Device Address Object.
        /// </summary>
        /// <param name="deviceAddress">Database object that should be added.</param>
        /// <param name="numberPlan">The number Plan.</param>
        /// <returns>Newly added Database Object.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        DeviceAddressDataContract AddDeviceAddress (DeviceAddressDataContract deviceAddress, NumberPlanDataContract numberPlan);

        /// <summary>
        /// Creates a personal device address and connects it to userId in one call. It needs only
        /// DeviceAddressCreate, yet it also binds the address to a user. It can return uniqueness,
        /// prefix collision and module faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        DeviceAddressDataContract AddDeviceAddressPersonalAndConnectToUser (int userId, string callId, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan,
                                                                            string localNumber, string publicNumber, string numberAddress);

        /// <summary>
        /// Shared-address version of the call above. It takes no local, public or number address
        /// strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        DeviceAddressDataContract AddDeviceAddressSharedAndConnectToUser (int userId, string callId, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan);

        /// <summary>
        /// Creates personal device addresses from a pattern and returns their ids. It declares no
        /// module faults, so it does not promise any module round trip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressPersonal (string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan);

        /// <summary>
        /// Creates functional device addresses from a pattern for an organization. It is the only
        /// pattern-based create, apart from AddDeviceAddressFixed, that can return
        /// OrganizationScopeServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressFunctional (string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, 
                                                                        OrganizationDataContract organization);

        /// <summary>
        /// Creates shared device addresses from a pattern and returns their ids. It has no
        /// organization parameter and no prefix collision fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressShared (string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan);

        /// <summary>
        /// Like AddDeviceAddressShared, but the addresses are tied to an organization.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressSharedNumber (string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan,
                                                        OrganizationDataContract organization);

        /// <summary>
        /// Takes a second pattern for device ids alongside the address pattern. It can return
        /// PropertyNotUniqueServiceFault in addition to DeviceAddressNotUniqueServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(PropertyNotUniqueServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressesAndDeviceIdsSharedNumber (string pattern, string deviceIdsPattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan,
                                                       OrganizationDataContract organization);

        /// <summary>
        /// Creates fixed device addresses from a pattern for an organization. It can return
        /// OrganizationScopeServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract (typeof(OrganizationScopeServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        IEnumerable<int> AddDeviceAddressFixed (string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan,
                                                                        OrganizationDataContract organization);

        /// <summary>
        /// Updates the specified device address.
        /// </summary>
        /// <param name="deviceAddress">The device address.</param>
        /// <returns>
        /// An object describing the result of the update operation.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressUpdate)]
        DeviceAddressDataContract UpdateDeviceAddress (DeviceAddressDataContract deviceAddress);

        /// <summary>
        /// Deletes the specified device address.
        /// </summary>
        /// <param name="deviceAddressId">The device address identification.</param>
        /// <param name="site">An object describing the site that the mentioned device address belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressDelete)]
        void DeleteDeviceAddress (int deviceAddressId, SiteDataContract site);

        /// <summary>
        /// Deletes many device addresses in one call. It has the same claim and faults as
        /// DeleteDeviceAddress, so a single address that is in use or protected fails the call with
        /// that fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressDelete)]
        void DeleteDeviceAddresses (IEnumerable<int> deviceAddressIds, SiteDataContract site);

        /// <summary>
        /// Adds a device address to a user.
        /// </summary>
        /// <param name="deviceAddressId">The device address identification.</param>
        /// <param name="userId">The  user identification.</param>
        /// <param name="site">An object describing the site that the mentioned device address belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void AddDeviceAddressToUser (int deviceAddressId, int userId, SiteDataContract site);

        /// <summary>
        /// Assigns a device address to userId where needed, with no deviceAddressId passed. It
        /// needs UserNumberCreate and can return CallIdOccupiedByUserServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void AddPoolDeviceAddressToUserIfNecessary (int userId, SiteDataContract site);

        /// <summary>
        /// Removes a device address from a user.
        /// </summary>
        /// <param name="deviceAddressId">The database identification of the device address that should be removed from the user.</param>
        /// <param name="userId">The database identification of the user.</param>
        /// <param name="site">An object describing the site that the mentioned device address belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(DeviceAddressIsUserMainDeviceServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberRemove)]
        void RemoveDeviceAddressFromUser (int deviceAddressId, int userId, SiteDataContract site);

        /// <summary>
        /// Gets the times of the module synchronization runs.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elements have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index.</param>
        /// <returns>An object describing the result of the request.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.ModuleSyncRead)]
        DateTimeResultDataContract GetModuleSyncRuns (ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Adds or replaces the main device address.
        /// </summary>
        /// <param name="deviceAddressId">The database identification of the device address that should be set as main device address.</param>
        /// <param name="userId">The database identification of the user.</param>
        /// <param name="site">An object describing the site that the mentioned device address belongs to.</param>
        /// <returns>
        /// The new main device address
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressUpdate)]
        DeviceAddressDataContract SetMainDeviceAddressForUser (int deviceAddressId, int userId, SiteDataContract site);

        /// <summary>
        /// Gets current <paramref name="site"/> Number Plan
        /// </summary>
        /// <param name="site">An object describing the site that the mentioned device address belongs to.</param>
        /// <returns>
        /// The site matching number plan
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        NumberPlanDataContract GetNumberPlan (SiteDataContract site);

        /// <summary>
        /// Adds a Rtls Badge.
        /// </summary>
        /// <param name="badge">The database object object that should be added.</param>
        /// <returns>
        /// The added Rtls Badge. null on failure.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressCreate)]
        RtlsBadgeDataContract AddRtlsBadge (RtlsBadgeDataContract badge);

        /// <summary>
        /// Updates an Rtls Badge.
        /// </summary>
        /// <param name="badge">The database object Rtls Badge to be updated</param>
        /// <returns>
        /// The updated object
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(DeviceAddressIsUserMainDeviceServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressUpdate)]
        RtlsBadgeDataContract UpdateRtlsBadge (RtlsBadgeDataContract badge);

        /// <summary>
        /// Deletes an Rtls Badge.
        /// </summary>
        /// <param name="badgeId">The database identification of the badge to be deleted.</param>
        /// <param name="site">An object describing the site the given Rtls Badge belongs to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressDelete)]
        void DeleteRtlsBadge (int badgeId, SiteDataContract site);

        /// <summary>
        /// Adds a new rtls Badge and adds it to a given user.
        /// </summary>
        /// <param name="rtlsBadge">The rtls badge that should be added.</param>
        /// <param name="user">The user that the rtls badge should be added to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UserAlreadyHasBadgeServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void AddRtlsBadgeToUser (RtlsBadgeDataContract rtlsBadge, UserDataContract user);

        /// <summary>
        /// Adds or updates badge assignments for a list of badges. It needs UserNumberCreate and
        /// can return module faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void AddOrUpdateRtlsUsers (List<RtlsBadgeDataContract> rtlsBadgeList);

        /// <summary>
        /// Removes badge assignments for a list of badges. It needs UserNumberRemove, unlike the
        /// add-or-update call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberRemove)]
        void DeleteRtlsUsers (List<RtlsBadgeDataContract> rtlsBadgeList);

        /// <summary>
        /// Stores a battery condition for the site. It needs UserNumberCreate rather than a device
        /// address right.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void SetRtlsBatteryCondition (BatteryConditionDataContract batteryCondition, SiteDataContract site);

        /// <summary>
        /// Reads the battery condition for one integration id within the site. It needs
        /// DeviceAddressRead and declares no license fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        BatteryConditionDataContract GetRtlsBatteryCondition (int integrationId, SiteDataContract site);

        /// <summary>
        /// Removes an rtls Badge from a given user.
        /// </summary>
        /// <param name="rtlsBadge">The rtls badge that should be removed.</param>
        /// <param name="user">The user that the rtls badge should be removed from.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberRemove)]
        void RemoveRtlsBadgeFromUser (RtlsBadgeDataContract rtlsBadge, UserDataContract user);

        /// <summary>
        /// Adds a new rtls Badge and adds it to a given organization.
        /// </summary>
        /// <param name="rtlsBadge">The rtls badge that should be added.</param>
        /// <param name="organization">The organization that the rtls badge should be added to.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void AddRtlsBadgeToOrganization (RtlsBadgeDataContract rtlsBadge, OrganizationDataContract organization);

        /// <summary>
        /// Removes an rtls Badge from a given organization.
        /// </summary>
        /// <param name="rtlsBadge">The rtls badge that should be removed.</param>
        /// <param name="organization">The organization that the rtls badge should be removed from.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberRemove)]
        void RemoveRtlsBadgeFromOrganization (RtlsBadgeDataContract rtlsBadge, OrganizationDataContract organization);

        /// <summary>
        /// Gets a rtls Badge from the given site.
        /// </summary>
        /// <param name="badgeId">The rtls Badge identification to be fetched.</param>
        /// <param name="site">An object describing the site that the Rtls Badge should be from.</param>
        /// <returns>
        /// The database object of the given rtls Badge identification.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        RtlsBadgeDataContract GetRtlsBadge (int badgeId, SiteDataContract site);

        /// <summary>
        /// Gets all badges in the given site.
        /// </summary>
        /// <param name="site">An object describing the site that the Rtls Badge should be from.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elemnts have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <returns>
        /// The database objects of al Rtls badge in the given site.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        RtlsBadgeResultDataContract GetRtlsBadges (SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Gets all badges for a given user.
        /// </summary>
        /// <param name="user">The user whose badges should be fetched.</param>
        /// <returns>
        /// The database objects of the badges for the given user in the given site.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        IEnumerable<RtlsBadgeDataContract> GetRtlsBadgesByUser (UserDataContract user);

        /// <summary>
        /// Gets all badges for a given list of organizations.
        /// </summary>
        /// <param name="site">An object describing the site that the organizations belong to.</param>
        /// <param name="organizationIds">The identification list of the organizations whose badges should be fetched.</param>
        /// <returns>
        /// The database objects of the badges for the given organizations in the given site.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        IEnumerable<RtlsBadgeDataContract> GetRtlsBadgesByOrganizations (SiteDataContract site, List<int> organizationIds);

        /// <summary>
        /// Searches for rtls badges in the given site by a given provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to find rtls badges with this number.</param>
        /// <param name="site">An object describing the site that the Rtls Badge should be from.</param>
        /// <param name="index">Signifies the index of the first element to be returned. Should be set to zero if no elemnts have been fetched previously (Element zero is the first one).</param>
        /// <param name="batchCount">Count of element to be returned starting from the index. When PageSize of the clientArguments combined with the passed index can't return the number of elements all remaining ones are returned.</param>
        /// <param name="excludeBadgesInUse">Excludes all numbers which are already assigned to a user</param>
        /// <returns>
        /// The database objects of the badges for the search  in the given site.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        RtlsBadgeResultDataContract SearchRtlsBadges (string pattern, SiteDataContract site, int index, int batchCount, bool excludeBadgesInUse);

        /// <summary>
        /// Checks the database Access for the given system setup.
        /// </summary>
        /// <param name="site">The site to check the database against.</param>
        /// <returns> An object describing the result of the requested process. </returns>
        [OperationContract]
        [RequireClaim ("urn:claim:unite/test", ServiceClaims.GroupValues.Supervision)]
        SupervisionDataContract CheckDatabaseAccess (SiteDataContract site);

        #endregion

        #region Swing Operation        

        /// <summary>
        /// Sets the swing off time and swing on time for all locations and session that are swing rooms.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="swingOperations">The swing operations.</param>
        /// <returns><c>true</c> if the swing state changed; otherwise, <c>false</c>.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.LocationUpdate)]
        bool SetSwingOperations (SiteDataContract site, IEnumerable<SwingOperationDataContract> swingOperations);

        #endregion

        #region Workshift RTLS Badge Assignment

        /// <summary>
        /// Sets badge assignments from a work shift for the site. It needs UserNumberCreate and can
        /// return module faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.UserNumberCreate)]
        void SetWorkshiftRtlsBadges (WorkShiftDataContract workshift, SiteDataContract site);

        #endregion

        #region Number Verification
        /// <summary>
        /// Checks a set of number strings against the site. The checkCallIds flag selects whether
        /// call ids are checked too. It needs DeviceAddressRead, and ServiceFault is its only
        /// declared fault, so endpoint, security and license errors do not reach the client as
        /// typed faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [RequireClaim(SystemSetup.Claims.WebService, ServiceClaims.GroupValues.DeviceAddressRead)]
        VerifyNumbersResultDataContract VerifyNumbers(SiteDataContract site, IEnumerable<string> numbers, bool checkCallIds);
        #endregion

    }
}
