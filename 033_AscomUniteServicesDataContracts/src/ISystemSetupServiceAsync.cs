using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
	/// <summary>
	/// The Service Contract for public API of System Setup Service.
	/// </summary>
	[ServiceContract(Name="ISystemSetupService", Namespace= "http://ascom.com/Unite")]
	public interface ISystemSetupServiceAsync : IServiceMetadataAsync, IServiceBase
	{
		#region Application setting methods

		/// <summary>
		/// Checks if the application is active in System Setup Service.
		/// </summary>
		/// <param name="applicationIdentifier">The identifier for the application.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Whether the application is active.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginIsApplicationActive(Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Each Begin/End pair forms one WCF operation whose name is the Begin method's name minus
		/// "Begin", so this pair maps to IsApplicationActive. Renaming either half, or the
		/// parameter names of the Begin half, changes the wire contract and breaks callers of the
		/// service. End must be called with the IAsyncResult returned by the matching Begin. It
		/// rethrows any fault raised by the call, so the callback should call End inside a try
		/// block.
		/// </summary>
		bool EndIsApplicationActive(IAsyncResult result);

		/// <summary>
		/// Retrieves all applications from System Setup Service.
		/// </summary>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>What applications registered in System Setup Service.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplications(ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Only the fault types listed on the Begin half reach the client as typed
		/// FaultException&lt;T&gt;. Any other service-side error arrives as an untyped fault, so
		/// callers that catch only the listed types still need a general handler.
		/// </summary>
		IEnumerable<ApplicationDataContract> EndGetApplications(IAsyncResult result);

		/// <summary>
		/// Add a new or updates an application to the System Setup Service.
		/// </summary>
		/// <param name="application">The application to add or update.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated application.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplication(ApplicationDataContract application, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// One call covers both insert and update, so the result is the stored application rather
		/// than the input. Callers should continue with the returned instance, which can differ
		/// from the one they sent.
		/// </summary>
		ApplicationDataContract EndAddOrUpdateApplication(IAsyncResult result);

		/// <summary>
		/// Adds or updates an application bool setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="value">The setting's value.</param>
		/// <param name="description">The setting's description.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Operation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplicationBoolSetting(
			Guid applicationIdentifier,
			string settingKey, 
			bool value,
			string description,
			ServerEndpointDataContract endpoint,
			AsyncCallback callback, 
			object asyncState);
		/// <summary>
		/// Every typed setting write follows this pattern: application identifier, key, value and
		/// description, and End returns the value typed as the setting. The bool, int, DateTime,
		/// TimeSpan and string variants are separate operations, so a key written with one type is
		/// read back through the matching typed getter.
		/// </summary>
		bool EndAddOrUpdateApplicationBoolSetting(IAsyncResult result);

		/// <summary>
		/// Adds or updates an application int setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="value">The setting's value.</param>
		/// <param name="description">The setting's description.</param>
		/// <returns>Operation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplicationIntSetting(
			Guid applicationIdentifier,
			string settingKey, 
			int value,
			string description,
			ServerEndpointDataContract endpoint,
			AsyncCallback callback, 
			object asyncState);
		/// <summary>
		/// Returns an int, matching the type of the value written; the contract does not say
		/// whether this is the stored value or a status code.
		/// </summary>
		int EndAddOrUpdateApplicationIntSetting(IAsyncResult result);

		/// <summary>
		/// Adds or updates an application datetime setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="value">The setting's value.</param>
		/// <param name="description">The setting's description.</param>
		/// <returns>Operation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplicationDateTimeSetting(
			Guid applicationIdentifier,
			string settingKey, 
			DateTime value,
			string description,
			ServerEndpointDataContract endpoint,
			AsyncCallback callback, 
			object asyncState);
		/// <summary>
		/// DateTime crosses the wire through WCF serialization, which carries the DateTimeKind. A
		/// Local or Unspecified value can therefore be read back differently on a machine in
		/// another time zone.
		/// </summary>
		DateTime EndAddOrUpdateApplicationDateTimeSetting(IAsyncResult result);

		/// <summary>
		/// Adds or updates an application TimeSpan setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="value">The setting's value.</param>
		/// <param name="description">The setting's description.</param>
		/// <returns>Operation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplicationTimeSpanSetting(
			Guid applicationIdentifier,
			string settingKey, 
			TimeSpan value,
			string description,
			ServerEndpointDataContract endpoint,
			AsyncCallback callback, 
			object asyncState);
		/// <summary>
		/// TimeSpan values are serialized in their standard duration form. The contract sets no
		/// range, so negative spans pass through unchecked here.
		/// </summary>
		TimeSpan EndAddOrUpdateApplicationTimeSpanSetting(IAsyncResult result);

		/// <summary>
		/// Adds or updates an application string setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="value">The setting's value.</param>
		/// <param name="description">The setting's description.</param>
		/// <returns>Operation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateApplicationStringSetting(
			Guid applicationIdentifier,
			string settingKey, 
			string value,
			string description,
			ServerEndpointDataContract endpoint,
			AsyncCallback callback, 
			object asyncState);
		/// <summary>
		/// A null string value is a legal payload for this operation; the contract does not say
		/// whether the service stores it or rejects it.
		/// </summary>
		string EndAddOrUpdateApplicationStringSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application bool setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="defaultValue">The setting's default value in case it does not exist in Setting Service.</param>
		/// <returns>The setting's value.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationBoolSetting(Guid applicationIdentifier, string settingKey, bool defaultValue, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The default value travels with the request, so the fallback for a missing key is decided
		/// by each caller, not by the service. Two callers that pass different defaults can see
		/// different values for the same missing key.
		/// </summary>
		bool EndGetApplicationBoolSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application int setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="defaultValue">The setting's default value in case it does not exist in Setting Service.</param>
		/// <returns>The setting's value.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationIntSetting(Guid applicationIdentifier, string settingKey, int defaultValue, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same default rule as the bool getter: the int passed as defaultValue comes back when the
		/// key is absent.
		/// </summary>
		int EndGetApplicationIntSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application datetime setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="defaultValue">The setting's default value in case it does not exist in Setting Service.</param>
		/// <returns>The setting's value.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationDateTimeSetting(Guid applicationIdentifier, string settingKey, DateTime defaultValue, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same default rule as the bool getter. DateTime.MinValue, the default of a DateTime, is a
		/// valid default here.
		/// </summary>
		DateTime EndGetApplicationDateTimeSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application TimeSpan setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="defaultValue">The setting's default value in case it does not exist in Setting Service.</param>
		/// <returns>The setting's value.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationTimeSpanSetting(Guid applicationIdentifier, string settingKey, TimeSpan defaultValue, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same default rule as the bool getter. TimeSpan.Zero is indistinguishable from a stored
		/// zero.
		/// </summary>
		TimeSpan EndGetApplicationTimeSpanSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application string setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <param name="defaultValue">The setting's default value in case it does not exist in Setting Service.</param>
		/// <returns>The setting's value.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationStringSetting(Guid applicationIdentifier, string settingKey, string defaultValue, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same default rule as the bool getter. A null default makes a missing key and a stored
		/// null look the same to the caller.
		/// </summary>
		string EndGetApplicationStringSetting(IAsyncResult result);

		/// <summary>
		/// Gets an application setting's description.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		/// <returns>The setting's description.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetApplicationSettingDescription(Guid applicationIdentifier, string settingKey, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reads only the description written alongside a setting; there is no default parameter
		/// here, so a missing key's outcome is up to the service.
		/// </summary>
		string EndGetApplicationSettingDescription(IAsyncResult result);

		/// <summary>
		/// Deletes an application setting.
		/// </summary>
		/// <param name="applicationIdentifier">The application identifier.</param>
		/// <param name="settingKey">The setting's key.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginDeleteApplicationSetting(Guid applicationIdentifier, string settingKey, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// A void End still has to be called, because it is where a fault from the delete is
		/// rethrown.
		/// </summary>
		void EndDeleteApplicationSetting(IAsyncResult result);
		#endregion

		#region Module methods

		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <param name="moduleId">The module id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModule(int moduleId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Module operations address a module by id plus site. The site argument scopes the lookup,
		/// so the same id under another site is a different lookup.
		/// </summary>
		ModuleDataContract EndGetModule(IAsyncResult result);

		/// <summary>
		/// Gets the modules of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first module to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of modules to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of modules that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetModules(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Paged: index is the position of the first module and batchCount the maximum returned.
		/// For example, index 40 with batchCount 20 asks for items 40 to 59. The result contract
		/// wraps the page, so callers page until fewer than batchCount items come back or until the
		/// total the result reports is reached.
		/// </summary>
		ModuleResultDataContract EndGetModules(IAsyncResult result);

		/// <summary>
		/// Gets the modules of a site by module type.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="moduleType">The module type.</param>
		/// <param name="index">The index of the first module to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of modules to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of modules that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetModulesByKind(SiteDataContract site, ModuleTypeDataContract moduleType, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging rule as GetModules, with the result narrowed to one module type.
		/// </summary>
		ModuleResultDataContract EndGetModulesByKind(IAsyncResult result);

		/// <summary>
		/// Gets the modules of a site that provide a user API.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first module to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of modules to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of modules that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetModulesWithUserApi(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging rule as GetModules, with the result limited to modules that provide a user
		/// API.
		/// </summary>
		ModuleResultDataContract EndGetModulesWithUserApi(IAsyncResult result);

		/// <summary>
		/// Gets the need.
		/// </summary>
		/// <param name="needId">The need id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The need.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetNeed(int needId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Needs are addressed by their own id within a site, independent of the module that owns
		/// them.
		/// </summary>
		SourceNeedDataContract EndGetNeed(IAsyncResult result);

		/// <summary>
		/// Gets the needs of a module.
		/// </summary>
		/// <param name="moduleId">The module id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The needs of the module.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetNeedsByModule(int moduleId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the needs of one module; an empty sequence is the expected result for a module
		/// with no needs.
		/// </summary>
		IEnumerable<SourceNeedDataContract> EndGetNeedsByModule(IAsyncResult result);

		/// <summary>
		/// Gets the needs of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The needs of the site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetNeedsBySite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Site-wide counterpart of GetNeedsByModule, unpaged, so the whole set arrives in one
		/// message and is bounded by the binding's message size limit.
		/// </summary>
		IEnumerable<SourceNeedDataContract> EndGetNeedsBySite(IAsyncResult result);

		/// <summary>
		/// Gets the source roles of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The source roles of the site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetSourceRolesBySite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged: the whole set for the site arrives in one message, so a large site is bounded
		/// by the binding's maximum message size.
		/// </summary>
		IEnumerable<SourceRoleDataContract> EndGetSourceRolesBySite(IAsyncResult result);

		/// <summary>
		/// Gets the source events of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The source events of the site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetSourceEvents(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged like GetSourceRolesBySite, with the same message-size bound.
		/// </summary>
		IEnumerable<SourceEventDataContract> EndGetSourceEvents(IAsyncResult result);

		/// <summary>
		/// Adds the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added module.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(OtherUserApiModuleExistOnSiteServiceFault))]
		[FaultContract(typeof(ModuleExistsServiceFault))]
		IAsyncResult BeginAddModule(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The declared faults show the rules an add can break. A module of the same identity
		/// already existing raises ModuleExistsServiceFault, and a second user-API module on the
		/// site raises OtherUserApiModuleExistOnSiteServiceFault. The contract shows no site
		/// argument for this call.
		/// </summary>
		ModuleDataContract EndAddModule(IAsyncResult result);

		/// <summary>
		/// Adds the need.
		/// </summary>
		/// <param name="need">The need.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added need.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddNeed(SourceNeedDataContract need, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault is declared on add as well as update, so adding a need can
		/// collide with a concurrent change.
		/// </summary>
		SourceNeedDataContract EndAddNeed(IAsyncResult result);

		/// <summary>
		/// Deletes the module.
		/// </summary>
		/// <param name="moduleId">The module id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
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
		IAsyncResult BeginDeleteModule(int moduleId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Delete is refused while dependants remain; each ModuleDelete...ExistsServiceFault names
		/// a dependant kind. Remove integrations, users, messaging groups, device types with
		/// category, nurse call maps and RTLS badges first, or handle each fault.
		/// </summary>
		void EndDeleteModule(IAsyncResult result);

		/// <summary>
		/// Deletes the need.
		/// </summary>
		/// <param name="needId">The need id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteNeed(int needId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Declares the same conflict and URI faults as UpdateNeed, so a delete can fail on a
		/// concurrent change.
		/// </summary>
		void EndDeleteNeed(IAsyncResult result);

		/// <summary>
		/// Deletes the module without disconnecting it.
		/// </summary>
		/// <param name="moduleId">The module id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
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
		IAsyncResult BeginDeleteModuleWithoutDisconnect(int moduleId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Declares the same dependant faults as DeleteModule but not the module operation or
		/// communication faults. Per its summary it skips disconnecting the module.
		/// </summary>
		void EndDeleteModuleWithoutDisconnect(IAsyncResult result);

		/// <summary>
		/// Updates the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated module.</returns>
		[OperationContract(AsyncPattern = true)]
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
		IAsyncResult BeginUpdateModule(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// PrefixCallIdCollisionServiceFault is declared only on this module update, not on
		/// UpdateModuleWithCapability. A prefix change is checked here;
		/// GetConflictingDeviceAddressesIfPrefixIsChangedForModule can preview the collisions.
		/// </summary>
		ModuleDataContract EndUpdateModule(IAsyncResult result);

		/// <summary>
		/// Updates the module together with its capability.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated module.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateModuleWithCapability(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Declares no conflict or module communication faults, unlike UpdateModule.
		/// </summary>
		ModuleDataContract EndUpdateModuleWithCapability(IAsyncResult result);

		/// <summary>
		/// Updates the need.
		/// </summary>
		/// <param name="need">The need.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated need.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKeyServiceFault))]
		[FaultContract(typeof(ModuleUpdateUriWrongModuleKindServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateNeed(SourceNeedDataContract need, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same fault set as AddNeed and DeleteNeed; UpdateConflictServiceFault signals a stale
		/// need and calls for a re-read before retrying.
		/// </summary>
		SourceNeedDataContract EndUpdateNeed(IAsyncResult result);

		/// <summary>
		/// Initiates the synchronization of the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginInitiateModuleSynchronization(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Void: the call only starts a synchronization. Progress is read back through
		/// GetModuleSynchronization and its list variants.
		/// </summary>
		void EndInitiateModuleSynchronization(IAsyncResult result);

		/// <summary>
		/// Reports a fault for the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginFaultModule(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Records a fault for the module; the stored records are read back through GetModuleFault
		/// and its list variants.
		/// </summary>
		void EndFaultModule(IAsyncResult result);

		/// <summary>
		/// Gets the module synchronization.
		/// </summary>
		/// <param name="id">The module synchronization id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module synchronization.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleSynchronization(int id, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Synchronization ids are scoped by site like module ids.
		/// </summary>
		ModuleSynchronizationDataContract EndGetModuleSynchronization(IAsyncResult result);

		/// <summary>
		/// Gets the synchronizations of a module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of module synchronizations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleSynchronizations(ModuleDataContract module, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules, scoped to one module.
		/// </summary>
		ModuleSynchronizationResultDataContract EndGetModuleSynchronizations(IAsyncResult result);

		/// <summary>
		/// Gets the module synchronizations of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of module synchronizations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleSynchronizationsBySite(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging, across all modules of the site.
		/// </summary>
		ModuleSynchronizationResultDataContract EndGetModuleSynchronizationsBySite(IAsyncResult result);

		/// <summary>
		/// Gets the module fault.
		/// </summary>
		/// <param name="id">The module fault id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module fault.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleFault(int id, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Fault ids are scoped by site like module ids.
		/// </summary>
		ModuleFaultDataContract EndGetModuleFault(IAsyncResult result);

		/// <summary>
		/// Gets the faults of a module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of module faults.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleFaults(ModuleDataContract module, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules, scoped to one module.
		/// </summary>
		ModuleFaultResultDataContract EndGetModuleFaults(IAsyncResult result);

		/// <summary>
		/// Gets the module faults of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of module faults.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleFaultsBySite(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging, across all modules of the site.
		/// </summary>
		ModuleFaultResultDataContract EndGetModuleFaultsBySite(IAsyncResult result);

		/// <summary>
		/// Gets the roles of a module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module roles.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleRoles(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged list of the roles held by one module.
		/// </summary>
		IEnumerable<ModuleRoleDataContract> EndGetModuleRoles(IAsyncResult result);

		/// <summary>
		/// Gets the module roles of a site with the given role key.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="roleKey">The role key.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module roles.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleRolesBySiteAndRoleKey(SiteDataContract site, string roleKey, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Filters site module roles by roleKey, so several modules holding one key all appear.
		/// </summary>
		IEnumerable<ModuleRoleDataContract> EndGetModuleRolesBySiteAndRoleKey(IAsyncResult result);

		/// <summary>
		/// Gets the module roles of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The module roles.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetModuleRolesBySite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged list of all module roles in the site.
		/// </summary>
		IEnumerable<ModuleRoleDataContract> EndGetModuleRolesBySite(IAsyncResult result);

		/// <summary>
		/// Adds or updates a module role, allowing multiple modules to hold the role.
		/// </summary>
		/// <param name="moduleRole">The module role.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The saved module role.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateModuleRoleMultipleAllowed(ModuleRoleDataContract moduleRole, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unlike the RemoveFromExisting variant, other modules keep the role, so several modules
		/// can hold one role key.
		/// </summary>
		ModuleRoleDataContract EndAddOrUpdateModuleRoleMultipleAllowed(IAsyncResult result);

		/// <summary>
		/// Adds or updates a module role, removing the role from the modules that already hold it.
		/// </summary>
		/// <param name="moduleRole">The module role.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The saved module role.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateModuleRoleRemoveFromExisting(ModuleRoleDataContract moduleRole, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Saving moves the role: any module already holding it loses it, leaving one holder.
		/// </summary>
		ModuleRoleDataContract EndAddOrUpdateModuleRoleRemoveFromExisting(IAsyncResult result);

		/// <summary>
		/// Deletes the module role.
		/// </summary>
		/// <param name="moduleRole">The module role.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginDeleteModuleRole(ModuleRoleDataContract moduleRole, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by the whole role contract plus site rather than by id.
		/// </summary>
		void EndDeleteModuleRole(IAsyncResult result);

		/// <summary>
		/// Gets the device addresses that would conflict if the prefix of the module is changed.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="moduleId">The module id.</param>
		/// <param name="newPrefix">The new prefix.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The conflicting device addresses.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetConflictingDeviceAddressesIfPrefixIsChangedForModule(SiteDataContract site, int moduleId, string newPrefix, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Read-only preview. An empty result means the new prefix collides with no device address,
		/// and UpdateModule can then be called without expecting a
		/// PrefixCallIdCollisionServiceFault for that change.
		/// </summary>
		IEnumerable<string> EndGetConflictingDeviceAddressesIfPrefixIsChangedForModule(IAsyncResult result);

		/// <summary>
		/// Gets the capability of the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The capability.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetCapability(ModuleDataContract module, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reads the module's capability for use with UpdateModuleCapability.
		/// </summary>
		CapabilityDataContract EndGetCapability(IAsyncResult result);

		/// <summary>
		/// Updates the capability of the module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="capability">The capability.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated module.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateModuleCapability(ModuleDataContract module, CapabilityDataContract capability, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the module rather than the capability, so callers keep the returned module to
		/// stay in step with the stored state.
		/// </summary>
		ModuleDataContract EndUpdateModuleCapability(IAsyncResult result);

		/// <summary>
		/// Refreshes the capabilities of the modules of a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRefreshCapabilities(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns ints for the site refresh; the contract does not say what each value denotes.
		/// </summary>
		IEnumerable<int> EndRefreshCapabilities(IAsyncResult result);

		/// <summary>
		/// Refreshes the capabilities of a module.
		/// </summary>
		/// <param name="site">The module whose capabilities will be refreshed.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRefreshModuleCapabilities(ModuleDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Single-module counterpart of RefreshCapabilities; the parameter named site is a module.
		/// Returns a bool.
		/// </summary>
		bool EndRefreshModuleCapabilities(IAsyncResult result);

		#endregion

		#region Site methods

		/// <summary>
		/// Gets the site.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="siteId">The site Id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetSite(int siteId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Sites are fetched per server endpoint, so the endpoint chooses which server answers.
		/// </summary>
		SiteDataContract EndGetSite(IAsyncResult result);

		/// <summary>
		/// Gets the sites.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of sites to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of sites that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetSites(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		SiteResultDataContract EndGetSites(IAsyncResult result);

		/// <summary>
		/// Searches the sites.
		/// </summary>
		/// <param name="pattern">The search pattern containing constraints to filter available items.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of sites to retrieve in the list.</param>
		/// <param name="filters">The filters.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of items that match the defined search properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginSearchSites(string pattern, int index, int batchCount, IEnumerable<SiteSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Pattern and filters narrow the set before paging is applied to it. There is no endpoint
		/// parameter.
		/// </summary>
		SiteResultDataContract EndSearchSites(IAsyncResult result);

		/// <summary>
		/// Adds a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The new site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddSite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The returned site carries the values the service assigned, such as its id.
		/// </summary>
		SiteDataContract EndAddSite(IAsyncResult result);

		/// <summary>
		/// Deletes the site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteSite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by the whole site contract.
		/// </summary>
		void EndDeleteSite(IAsyncResult result);

		/// <summary>
		/// Updates the site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated site.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateSite(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals that the site changed since it was read; re-read it
		/// before retrying.
		/// </summary>
		SiteDataContract EndUpdateSite(IAsyncResult result);
		#endregion

		#region ActiveDirectory methods

		/// <summary>
		/// Validates an active directory.
		/// </summary>
		/// <param name="activeDirectory">The active directory to validate.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The validation result.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginValidateActiveDirectoryDomain(ActiveDirectoryDataContract activeDirectory, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Validation returns a result contract instead of raising a fault for an invalid domain,
		/// so callers inspect the returned data.
		/// </summary>
		ActiveDirectoryValidationDataContract EndValidateActiveDirectoryDomain(IAsyncResult result);

		/// <summary>
		/// Saves the active directory.
		/// </summary>
		/// <param name="activeDirectory">The active directory.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The saved active directory.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginSaveActiveDirectory(ActiveDirectoryDataContract activeDirectory, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Save covers create and update and can raise UpdateConflictServiceFault.
		/// </summary>
		ActiveDirectoryDataContract EndSaveActiveDirectory(IAsyncResult result);

		/// <summary>
		/// Deletes an active directory.
		/// </summary>
		/// <param name="activeDirectory">Active directory to be deleted.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteActiveDirectory(ActiveDirectoryDataContract activeDirectory, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Takes both the directory and an endpoint, unlike SaveActiveDirectory.
		/// </summary>
		void EndDeleteActiveDirectory(IAsyncResult result);

		/// <summary>
		/// Gets an Active Directory for a site.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Active Directory.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetActiveDirectory(SiteDataContract site, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the directory configured for the site.
		/// </summary>
		ActiveDirectoryDataContract EndGetActiveDirectory(IAsyncResult result);
		#endregion

		#region ActiveDirectoryGroup methods

		/// <summary>
		/// Gets the active directory file import for a site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>File import for AD.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetFileImport(SiteDataContract site, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns an ActiveDirectoryDataContract holding the site's file-import setup.
		/// </summary>
		ActiveDirectoryDataContract EndGetFileImport(IAsyncResult result);

		/// <summary>
		/// Adds an active directory group.
		/// </summary>
		/// <param name="group">Active directory group to be added.</param>
		/// <param name="activeDirectoryId">Id for the active directory.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The saved active directory group.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		IAsyncResult BeginAddActiveDirectoryGroup(ActiveDirectoryGroupDataContract group, int activeDirectoryId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// activeDirectoryId names the parent directory by int id, while the group travels as a
		/// full contract.
		/// </summary>
		ActiveDirectoryGroupDataContract EndAddActiveDirectoryGroup(IAsyncResult result);

		/// <summary>
		/// Gets an Active Directory groups for a site.
		/// </summary>
		/// <param name="activeDirectoryId">Id for active directory to get.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Active Directory.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetActiveDirectoryGroups(int activeDirectoryId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the groups already stored under the directory.
		/// </summary>
		ICollection<ActiveDirectoryGroupDataContract> EndGetActiveDirectoryGroups(IAsyncResult result);

		/// <summary>
		/// Gets the available Active Directory groups.
		/// </summary>
		/// <param name="activeDirectory">The active directory to get the roles for.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Active Directory.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetAvailableActiveDirectoryGroups(ActiveDirectoryDataContract activeDirectory, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Lists group names available for the given directory, as plain strings.
		/// </summary>
		IEnumerable<string> EndGetAvailableActiveDirectoryGroups(IAsyncResult result);

		/// <summary>
		/// Deletes active directory groups.
		/// </summary>
		/// <param name="activeDirectoryGroupIds">Ids for active directory roles to be deleted. The user list is added to the selected roles.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginDeleteActiveDirectoryGroups(List<int> activeDirectoryGroupIds, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes every id in the list in one call.
		/// </summary>
		void EndDeleteActiveDirectoryGroups(IAsyncResult result);

		/// <summary>
		/// Sets the import value to true for datasets with ids.
		/// The actual import will be run when update is called when xml file is saved.
		/// </summary>
		/// <param name="activeDirectoryGroupIds">Ids for active directory roles to be deleted. The user list is added to the selected roles.</param>
		/// <param name="endpoint">The server endpoint to execute the operation on.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		IAsyncResult BeginSetActiveDirectoryGroupRunImport(List<int> activeDirectoryGroupIds, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per the summary, this only flags the groups for import; the import itself runs later.
		/// End returns a single group contract although many ids go in.
		/// </summary>
		ActiveDirectoryGroupDataContract EndSetActiveDirectoryGroupRunImport(IAsyncResult result);
		#endregion

		#region DeviceType methods

		/// <summary>
		/// Gets the device types.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of sites to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of sites that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetDeviceTypes(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		DeviceTypeResultDataContract EndGetDeviceTypes(IAsyncResult result);

		/// <summary>
		/// Gets the device type.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="deviceTypeId">The device type identifier.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetDeviceType(Guid deviceTypeId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Device types use Guid ids, unlike most site-scoped entities here, which use int ids.
		/// </summary>
		DeviceTypeDataContract EndGetDeviceType(IAsyncResult result);

		#endregion

		#region Category methods

		/// <summary>
		/// Gets the categories.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of sites to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetCategories(ModuleDataContract module, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging, scoped to one module.
		/// </summary>
		CategoryResultDataContract EndGetCategories(IAsyncResult result);

		/// <summary>
		/// Gets the categories by site.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of sites to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetCategoriesBySite(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging, across the whole site.
		/// </summary>
		CategoryResultDataContract EndGetCategoriesBySite(IAsyncResult result);

		/// <summary>
		/// Gets the category.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="categoryId">The category id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetCategory(int categoryId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Categories are addressed by int id plus site.
		/// </summary>
		CategoryDataContract EndGetCategory(IAsyncResult result);

		/// <summary>
		/// Adds the category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddCategory(CategoryDataContract category, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored category.
		/// </summary>
		CategoryDataContract EndAddCategory(IAsyncResult result);

		/// <summary>
		/// Updates the category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateCategory(CategoryDataContract category, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale category.
		/// </summary>
		CategoryDataContract EndUpdateCategory(IAsyncResult result);

		/// <summary>
		/// Deletes the category.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="categoryId">The category id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteCategory(int categoryId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by id plus site.
		/// </summary>
		void EndDeleteCategory(IAsyncResult result);

		/// <summary>
		/// Refreshes the categories.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(CategoryInUseServiceFault))]
		IAsyncResult BeginRefreshCategories(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// CategoryInUseServiceFault is declared, so a site-wide refresh can stop on a category
		/// still in use. The ints returned are not described by the contract.
		/// </summary>
		IEnumerable<int> EndRefreshCategories(IAsyncResult result);

		/// <summary>
		/// Refreshes the module categories, this method will update those categories already refereed by modules
		/// No category will be deleted in this process, although the categories could change their name so will be updated
		/// also new categories may appear due to dynamic configuration changes (e.g. DECT RFP configuration).
		/// </summary>
		/// <param name="site">The module whose categories will be refreshed.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(CategoryInUseServiceFault))]
		IAsyncResult BeginRefreshModuleCategories(ModuleDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per the summary, this refresh deletes no category; names may change and new categories
		/// may appear. The parameter named site is a module.
		/// </summary>
		bool EndRefreshModuleCategories(IAsyncResult result);

		#endregion

		#region DeviceTypeWithCategory methods

		/// <summary>
		/// Gets the device type with categories.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of sites to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetDeviceTypeWithCategories(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		DeviceTypeWithCategoryResultDataContract EndGetDeviceTypeWithCategories(IAsyncResult result);

		/// <summary>
		/// Gets the device type with category.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="deviceTypeWithCategoryId">The device type with category id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetDeviceTypeWithCategory(int deviceTypeWithCategoryId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Addressed by int id plus site.
		/// </summary>
		DeviceTypeWithCategoryDataContract EndGetDeviceTypeWithCategory(IAsyncResult result);

		/// <summary>
		/// Adds the device type with category.
		/// </summary>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		IAsyncResult BeginAddDeviceTypeWithCategory(DeviceTypeWithCategoryDataContract deviceTypeWithCategory, AsyncCallback callback, object asyncState);
		/// <summary>
		/// ModuleCommunicationServiceFault is declared, so adding reaches the owning module.
		/// </summary>
		DeviceTypeWithCategoryDataContract EndAddDeviceTypeWithCategory(IAsyncResult result);

		/// <summary>
		/// Updates the device type with category.
		/// </summary>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault))]
		IAsyncResult BeginUpdateDeviceTypeWithCategory(DeviceTypeWithCategoryDataContract deviceTypeWithCategory, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused with DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault while
		/// device addresses still use it.
		/// </summary>
		DeviceTypeWithCategoryDataContract EndUpdateDeviceTypeWithCategory(IAsyncResult result);

		/// <summary>
		/// Deletes the device type with category.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="deviceTypeWithCategoryId">The device type with category id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		IAsyncResult BeginDeleteDeviceTypeWithCategory(int deviceTypeWithCategoryId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused while device addresses reference the entry.
		/// </summary>
		void EndDeleteDeviceTypeWithCategory(IAsyncResult result);

		#endregion

		#region Location methods

		/// <summary>
		/// Gets the location.
		/// </summary>
		/// <param name="locationId">The location Id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The location.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetLocation(int locationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Locations are addressed by int id plus site.
		/// </summary>
		LocationDataContract EndGetLocation(IAsyncResult result);

		/// <summary>
		/// Gets the locations.
		/// </summary>
		/// <param name="index">The index of the first site to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of sites to retrieve in the list.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of locations that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetLocations(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		LocationResultDataContract EndGetLocations(IAsyncResult result);

		/// <summary>
		/// Gets the location.
		/// </summary>
		/// <param name="locationId">The location identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetLocationEx(int locationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex variant returning extended location data.
		/// </summary>
		LocationExDataContract EndGetLocationEx(IAsyncResult result);

		/// <summary>
		/// Gets the locations with extended data.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetLocationsEx(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Paged Ex variant.
		/// </summary>
		LocationResultExDataContract EndGetLocationsEx(IAsyncResult result);

		/// <summary>
		/// Gets all locations small (id, name, parentId).
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetAllLocationsSmall(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Lightweight page carrying id, name and parentId per location, suited to rebuilding the
		/// tree cheaply.
		/// </summary>
		LocationResultDataContract EndGetAllLocationsSmall(IAsyncResult result);

		/// <summary>
		/// Adds the location.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added location.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddLocation(LocationDataContract location, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored location.
		/// </summary>
		LocationDataContract EndAddLocation(IAsyncResult result);

		/// <summary>
		/// Gets the locations based on organization.
		/// </summary>
		/// <param name="organizationId">The organization identifier.</param>
		/// <param name="index">The zero based index of the result location.</param>
		/// <param name="batchCount">The maximum count of elements in the result.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetLocationsByOrganization(int organizationId, SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Declares no plain ServiceFault, unlike most operations here.
		/// </summary>
		LocationResultDataContract EndGetLocationsByOrganization(IAsyncResult result);

		/// <summary>
		/// Gets the locations based on organization.
		/// </summary>
		/// <param name="organizationId">The organization identifier.</param>
		/// <param name="index">The zero based index of the result location.</param>
		/// <param name="batchCount">The maximum count of elements in the result.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetLocationsExByOrganization(int organizationId, SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of GetLocationsByOrganization with the same fault list.
		/// </summary>
		LocationResultExDataContract EndGetLocationsExByOrganization(IAsyncResult result);

		/// <summary>
		/// Gets the location ids of a site together with their parent ids.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The parent id of each location id.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetLocationIdsWithParentIds(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Keys are location ids and values are parent ids, for example {5: 1, 6: 5}. Being a
		/// Dictionary, each location appears once; the contract does not show how a location
		/// without a parent is represented.
		/// </summary>
		Dictionary<int, int> EndGetLocationIdsWithParentIds(IAsyncResult result);

		/// <summary>
		/// Imports the locations from XML to the site.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The imported locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportLocationsToSite(string xml, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// XML is passed whole as a string, so the document size is bounded by the binding's
		/// message size.
		/// </summary>
		IEnumerable<LocationDataContract> EndImportLocationsToSite(IAsyncResult result);

		/// <summary>
		/// Imports the locations with extended data from XML to the site.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The imported locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportLocationsExToSite(string xml, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of ImportLocationsToSite.
		/// </summary>
		IEnumerable<LocationExDataContract> EndImportLocationsExToSite(IAsyncResult result);

		/// <summary>
		/// Imports the locations from XML to a parent location.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="parentId">The parent id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The imported locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportLocationsToParent(string xml, SiteDataContract site, int parentId, AsyncCallback callback, object asyncState);
		/// <summary>
		/// parentId places the imported tree under an existing location.
		/// </summary>
		IEnumerable<LocationDataContract> EndImportLocationsToParent(IAsyncResult result);

		/// <summary>
		/// Adds a number of locations like the given single location below a parent location.
		/// </summary>
		/// <param name="siteDataContract">The site.</param>
		/// <param name="parentLocation">The parent location.</param>
		/// <param name="singleLocation">The location to add.</param>
		/// <param name="singleInputNumber">The number of locations to add.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddSingleLocationData(SiteDataContract siteDataContract, LocationExDataContract parentLocation, LocationExDataContract singleLocation, int singleInputNumber, AsyncCallback callback, object asyncState);
		/// <summary>
		/// singleInputNumber is how many copies of singleLocation to create under parentLocation;
		/// for example, 3 creates three sibling locations.
		/// </summary>
		IEnumerable<LocationExDataContract> EndAddSingleLocationData(IAsyncResult asyncResult);

		/// <summary>
		/// Adds several kinds of locations below a parent location.
		/// </summary>
		/// <param name="siteDataContract">The site.</param>
		/// <param name="parentLocation">The parent location.</param>
		/// <param name="listToBeAdded">The location kinds, counts and names to add.</param>
		/// <param name="siblingNames">The names of the sibling locations.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddMultipleLocationData(SiteDataContract siteDataContract, LocationExDataContract parentLocation, List<Tuple<LocationKindDataContract, int, string>> listToBeAdded, List<string> siblingNames, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Each tuple gives a location kind, a count and a name; siblingNames carries the names of
		/// the existing siblings.
		/// </summary>
		IEnumerable<LocationExDataContract> EndAddMultipleLocationData(IAsyncResult asyncResult);

		/// <summary>
		/// Adds a copy of a location below a parent location.
		/// </summary>
		/// <param name="selectedSite">The site.</param>
		/// <param name="parentLocation">The parent location.</param>
		/// <param name="locationToCopy">The location to copy.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added locations.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddCopiedLocationData(SiteDataContract selectedSite, LocationExDataContract parentLocation, LocationExDataContract locationToCopy, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Copies locationToCopy under parentLocation and returns every location created.
		/// </summary>
		IEnumerable<LocationExDataContract> EndAddCopiedLocationData(IAsyncResult asyncResult);

		/// <summary>
		/// Updates the location.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated location.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateLocation(LocationDataContract location, AsyncCallback callback, object asyncState);
		/// <summary>
		/// ModuleOperationServiceFault is declared, so an update can propagate to modules and fail
		/// there.
		/// </summary>
		LocationDataContract EndUpdateLocation(IAsyncResult result);

		/// <summary>
		/// Updates the location extended.
		/// </summary>
		/// <param name="location">The location extended.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated location extended.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateLocationEx(LocationExDataContract location, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of UpdateLocation.
		/// </summary>
		LocationExDataContract EndUpdateLocationEx(IAsyncResult result);

		/// <summary>
		/// Moves the location.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		IAsyncResult BeginMoveLocation(LocationDataContract location, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Move is separate from update and can be refused with LocationInUseServiceFault.
		/// </summary>
		LocationDataContract EndMoveLocation(IAsyncResult result);

		/// <summary>
		/// Moves the location extended.
		/// </summary>
		/// <param name="location">The location extended.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		IAsyncResult BeginMoveLocationEx(LocationExDataContract location, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of MoveLocation.
		/// </summary>
		LocationExDataContract EndMoveLocationEx(IAsyncResult result);


		/// <summary>
		/// Deletes the location.
		/// </summary>
		/// <param name="locationId">The location Id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(IsMappedServiceFault))]
		[FaultContract(typeof(DeleteProhibitedServiceFault))]
		IAsyncResult BeginDeleteLocation(int locationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused while the location is in use, mapped (IsMappedServiceFault), or otherwise
		/// protected (DeleteProhibitedServiceFault).
		/// </summary>
		void EndDeleteLocation(IAsyncResult result);

		#endregion

		#region Server Endpoint methods

		/// <summary>
		/// Gets the server endpoints.
		/// </summary>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The server endpoints.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetServerEndpoints(AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged; takes no endpoint argument.
		/// </summary>
		IEnumerable<ServerEndpointDataContract> EndGetServerEndpoints(IAsyncResult result);

		/// <summary>
		/// Gets the server endpoint.
		/// </summary>
		/// <param name="serverEndpointId">The server endpoint id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetServerEndpoint(int serverEndpointId, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Endpoints use int ids.
		/// </summary>
		ServerEndpointDataContract EndGetServerEndpoint(IAsyncResult result);

		/// <summary>
		/// Adds the server endpoint.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddServerEndpoint(ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored endpoint.
		/// </summary>
		ServerEndpointDataContract EndAddServerEndpoint(IAsyncResult result);

		/// <summary>
		/// Deletes the server endpoint.
		/// </summary>
		/// <param name="serverEndpointId">The server endpoint id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteServerEndpoint(int serverEndpointId, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Other operations take an endpoint argument, so deleting one leaves callers that still
		/// pass it without a target.
		/// </summary>
		void EndDeleteServerEndpoint(IAsyncResult result);

		#endregion

		#region Role methods

		/// <summary>
		/// Gets the role.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The role.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRole(Guid roleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Roles use Guid ids and are scoped by endpoint, not site.
		/// </summary>
		RoleDataContract EndGetRole(IAsyncResult result);

		/// <summary>
		/// Gets the roles.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first location to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of locations to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of locations that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRoles(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		RoleResultDataContract EndGetRoles(IAsyncResult result);

		/// <summary>
		/// Adds the role.
		/// </summary>
		/// <param name="role">The role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added role.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddRole(RoleDataContract role, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored role.
		/// </summary>
		RoleDataContract EndAddRole(IAsyncResult result);

		/// <summary>
		/// Updates the role.
		/// </summary>
		/// <param name="role">The role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated role.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateRole(RoleDataContract role, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale role.
		/// </summary>
		RoleDataContract EndUpdateRole(IAsyncResult result);

		/// <summary>
		/// Deletes the role.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteRole(Guid roleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by Guid plus endpoint.
		/// </summary>
		void EndDeleteRole(IAsyncResult result);

		#endregion

		#region Role Association methods

		/// <summary>
		/// Gets the role association.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The role association.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRoleAssociation(Guid roleAssociationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Role associations use Guid ids scoped by endpoint.
		/// </summary>
		RoleAssociationDataContract EndGetRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Gets the role associations.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first location to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of locations to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of locations that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRoleAssociations(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging.
		/// </summary>
		RoleAssociationResultDataContract EndGetRoleAssociations(IAsyncResult result);

		/// <summary>
		/// Adds the role association.
		/// </summary>
		/// <param name="roleAssociation">The role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added role association.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddRoleAssociation(RoleAssociationDataContract roleAssociation, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored association.
		/// </summary>
		RoleAssociationDataContract EndAddRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Updates the role association.
		/// </summary>
		/// <param name="roleAssociation">The role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated role association.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateRoleAssociation(RoleAssociationDataContract roleAssociation, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale association.
		/// </summary>
		RoleAssociationDataContract EndUpdateRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Deletes the role association.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteRoleAssociation(Guid roleAssociationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by Guid plus endpoint.
		/// </summary>
		void EndDeleteRoleAssociation(IAsyncResult result);

		#endregion

		#region OrganizationScope methods

		/// <summary>
		/// Gets the organization scopes.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationScopes(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging.
		/// </summary>
		OrganizationScopeResultDataContract EndGetOrganizationScopes(IAsyncResult result);

		/// <summary>
		/// Gets the organization scope.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="organizationScopeId">The organization scope Id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationScope(Guid organizationScopeId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Scopes use Guid ids.
		/// </summary>
		OrganizationScopeDataContract EndGetOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Adds the organization scope.
		/// </summary>
		/// <param name="organizationScope">The organization scope.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddOrganizationScope(OrganizationScopeDataContract organizationScope, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored scope.
		/// </summary>
		OrganizationScopeDataContract EndAddOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Updates the organization scope.
		/// </summary>
		/// <param name="organizationScope">The organization scope.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateOrganizationScope(OrganizationScopeDataContract organizationScope, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale scope.
		/// </summary>
		OrganizationScopeDataContract EndUpdateOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Deletes the organization scope.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="organizationScopeId">The organization scope id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteOrganizationScope(Guid organizationScopeId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by Guid plus endpoint.
		/// </summary>
		void EndDeleteOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Replaces an organization scope of a role association with another organization scope.
		/// </summary>
		/// <param name="existingOrganizationScopeId">The id of the organization scope to replace.</param>
		/// <param name="replacingOrganizationScopeId">The id of the replacing organization scope.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginReplaceOrganizationScope(Guid existingOrganizationScopeId, Guid replacingOrganizationScopeId, Guid roleAssociationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Swaps one scope for another on a single association in one call.
		/// </summary>
		void EndReplaceOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Adds the organization scope to role association.
		/// </summary>
		/// <param name="organizationScopeId">The organization scope id.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddOrganizationScopeToRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Links are keyed by Guid plus site.
		/// </summary>
		void EndAddOrganizationScopeToRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Removes the organization scope from role association.
		/// </summary>
		/// <param name="organizationScopeId">The organization scope id.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveOrganizationScopeFromRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddOrganizationScopeToRoleAssociation.
		/// </summary>
		void EndRemoveOrganizationScopeFromRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Adds the organization to organization scope.
		/// </summary>
		/// <param name="organizationId">The organization identifier.</param>
		/// <param name="organizationScopeId">The organization scope id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddOrganizationToOrganizationScope(int organizationId, Guid organizationScopeId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Organizations use int ids, while scopes use Guids.
		/// </summary>
		void EndAddOrganizationToOrganizationScope(IAsyncResult result);

		/// <summary>
		/// Removes the organization from organization scope.
		/// </summary>
		/// <param name="organizationId">The organization identifier.</param>
		/// <param name="organizationScopeId">The organization scope id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveOrganizationFromOrganizationScope(int organizationId, Guid organizationScopeId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddOrganizationToOrganizationScope.
		/// </summary>
		void EndRemoveOrganizationFromOrganizationScope(IAsyncResult result);

		#endregion

		#region AccessRightGroup methods

		/// <summary>
		/// Gets the access right group.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="accessRightGroupId">The identifier of the access right group.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetAccessRightGroup(Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Access right groups use Guid ids scoped by endpoint.
		/// </summary>
		AccessRightGroupDataContract EndGetAccessRightGroup(IAsyncResult result);

		/// <summary>
		/// Gets the access right groups.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first location to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of locations to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of locations that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetAccessRightGroups(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging.
		/// </summary>
		AccessRightGroupResultDataContract EndGetAccessRightGroups(IAsyncResult result);

		/// <summary>
		/// Adds the access right group.
		/// </summary>
		/// <param name="accessRightGroup">The access right group.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The added access right group.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddAccessRightGroup(AccessRightGroupDataContract accessRightGroup, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored group.
		/// </summary>
		AccessRightGroupDataContract EndAddAccessRightGroup(IAsyncResult result);

		/// <summary>
		/// Updates the access right group.
		/// </summary>
		/// <param name="accessRightGroup">The access right group.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The updated access right group.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateAccessRightGroup(AccessRightGroupDataContract accessRightGroup, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale group.
		/// </summary>
		AccessRightGroupDataContract EndUpdateAccessRightGroup(IAsyncResult result);

		/// <summary>
		/// Deletes the access right group.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="accessRightGroupId">The identifier of the access right group.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteAccessRightGroup(Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by Guid plus endpoint.
		/// </summary>
		void EndDeleteAccessRightGroup(IAsyncResult result);

		#endregion

		#region Claim methods

		/// <summary>
		/// Gets the claim.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="claimId">The identifier of the claim.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The claim.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetClaim(Guid claimId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Claims use Guid ids scoped by endpoint.
		/// </summary>
		ClaimDataContract EndGetClaim(IAsyncResult result);

		/// <summary>
		/// Gets the claims.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="index">The index of the first location to retrieve in the list.</param>
		/// <param name="batchCount">The max amount of locations to retrieve in the list.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of locations that match the defined paging properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetClaims(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same paging.
		/// </summary>
		ClaimResultDataContract EndGetClaims(IAsyncResult result);

		/// <summary>
		/// Adds the claim to role.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="claimId">The identifier of the claim.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddClaimToRole(Guid claimId, Guid roleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Claim and role are both given by Guid.
		/// </summary>
		void EndAddClaimToRole(IAsyncResult result);

		/// <summary>
		/// Removes the claim from role.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="claimId">The identifier of the claim.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveClaimFromRole(Guid claimId, Guid roleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddClaimToRole.
		/// </summary>
		void EndRemoveClaimFromRole(IAsyncResult result);

		#endregion

		#region RoleAssociation / Role methods

		/// <summary>
		/// Adds the role to role association.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddRoleToRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Role and association are both given by Guid.
		/// </summary>
		void EndAddRoleToRoleAssociation(IAsyncResult result);

		/// <summary>
		/// Removes the role from role association.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleId">The identifier of the role.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveRoleFromRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddRoleToRoleAssociation.
		/// </summary>
		void EndRemoveRoleFromRoleAssociation(IAsyncResult result);

		#endregion

		#region RoleAssociation / AccessRightGroup methods

		/// <summary>
		/// Adds the role association to access right group.
		/// </summary>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="accessRightGroupId">The identifier of the access right group.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddRoleAssociationToAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Association and group are both given by Guid.
		/// </summary>
		void EndAddRoleAssociationToAccessRightGroup(IAsyncResult result);

		/// <summary>
		/// Removes the role association from access right group.
		/// </summary>
		/// <param name="accessRightGroupId">The accessRightGroupId (not the id in the database, but the GUID).</param>
		/// <param name="endpoint">The endpoint to perform the service invocation on.</param>
		/// <param name="roleAssociationId">The identifier of the role association.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveRoleAssociationFromAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per its doc, accessRightGroupId is the group's GUID rather than its database id.
		/// </summary>
		void EndRemoveRoleAssociationFromAccessRightGroup(IAsyncResult result);

		#endregion

		#region Organization methods

		/// <summary>
		/// Gets the organization.
		/// </summary>
		/// <param name="orgId">The organization identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganization(int orgId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Organizations are addressed by int id plus site.
		/// </summary>
		OrganizationDataContract EndGetOrganization(IAsyncResult result);

		/// <summary>
		/// Gets the organization with extended data. In <see cref="OrganizationExDataContract"/> there are fields accessible as Location and Department
		/// </summary>
		/// <param name="orgId">The organization identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationEx(int orgId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex variant with extended fields.
		/// </summary>
		OrganizationExDataContract EndGetOrganizationEx(IAsyncResult result);

		/// <summary>
		/// Gets the organizations by ids.
		/// </summary>
		/// <param name="orgIds">The organization identifiers.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationsByIds(ICollection<int> orgIds, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Batch lookup; returns a collection, not a paged result.
		/// </summary>
		ICollection<OrganizationDataContract> EndGetOrganizationsByIds(IAsyncResult result);

		/// <summary>
		/// Gets the additional organizations by ids.
		/// </summary>
		/// <param name="orgIds">The organization identifiers.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationsExByIds(ICollection<int> orgIds, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of GetOrganizationsByIds.
		/// </summary>
		ICollection<OrganizationExDataContract> EndGetOrganizationsExByIds(IAsyncResult result);

		/// <summary>
		/// Gets the organizations.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizations(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Same index/batchCount paging as GetModules.
		/// </summary>
		OrganizationResultDataContract EndGetOrganizations(IAsyncResult result);

		/// <summary>
		/// Gets organizations with extended data. In <see cref="OrganizationExDataContract"/> there are fields accessible as Location and Department
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationsEx(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Paged Ex variant.
		/// </summary>
		OrganizationExResultDataContract EndGetOrganizationsEx(IAsyncResult result);

		/// <summary>
		/// Gets the organizations with additional data list which were added in the Assigns application. Use this function to display not only regular organizations from DB,
		/// but to display added organizations as well.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Collection of extended organization descriptions</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationsUsingUniteAssignApplication(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged; per the summary, it also returns organizations added outside the regular set.
		/// </summary>
		IEnumerable<OrganizationWithParentLightDataContract> EndGetOrganizationsUsingUniteAssignApplication(IAsyncResult result);

		/// <summary>
		/// Gets the organizational rights.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationalRights(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns ints; the contract does not name their meaning beyond the summary.
		/// </summary>
		IEnumerable<int> EndGetOrganizationalRights(IAsyncResult result);

		/// <summary>
		/// Gets the organization ids by device guid and console ids.
		/// </summary>
		/// <param name="deviceId">The device identifier.</param>
		/// <param name="consoleId">The console identifier.</param>
		/// <param name="capturedConsoleIds">Already captured console ids.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationIdsByDeviceGuidAndConsoleIds(SiteDataContract site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Filters by device Guid, console id and the console ids already captured.
		/// </summary>
		IEnumerable<int> EndGetOrganizationIdsByDeviceGuidAndConsoleIds(IAsyncResult result);

		/// <summary>
		/// Gets the organizations by device guid and console ids.
		/// </summary>
		/// <param name="deviceId">The device identifier.</param>
		/// <param name="consoleId">The console identifier.</param>
		/// <param name="capturedConsoleIds">Already captured console ids.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetOrganizationsByDeviceGuidAndConsoleIds(SiteDataContract site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Full-contract counterpart of GetOrganizationIdsByDeviceGuidAndConsoleIds.
		/// </summary>
		IEnumerable<OrganizationDataContract> EndGetOrganizationsByDeviceGuidAndConsoleIds(IAsyncResult result);

		/// <summary>
		/// Adds the organization.
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddOrganization(OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// DepartmentInUseServiceFault can refuse the add.
		/// </summary>
		OrganizationDataContract EndAddOrganization(IAsyncResult result);

		/// <summary>
		/// Adds the organization with with extended data. In <see cref="OrganizationExDataContract"/> there are fields accessible as Location and Department
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddOrganizationEx(OrganizationExDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of AddOrganization.
		/// </summary>
		OrganizationExDataContract EndAddOrganizationEx(IAsyncResult result);

		/// <summary>
		/// Imports the organizations from XML.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportOrganizationsFromXml(string xml, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The XML string is bounded by the message size.
		/// </summary>
		IEnumerable<OrganizationDataContract> EndImportOrganizationsFromXml(IAsyncResult result);

		/// <summary>
		/// Imports the organizations from XML to parent.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="parentId">The parent id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportOrganizationsFromXmlToParent(string xml, SiteDataContract site, int parentId, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Places the import under parentId.
		/// </summary>
		IEnumerable<OrganizationDataContract> EndImportOrganizationsFromXmlToParent(IAsyncResult result);

		/// <summary>
		/// Imports the organizations from XML to parent.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <param name="site">The site.</param>
		/// <param name="parentId">The parent id.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginImportOrganizationsExFromXmlToParent(string xml, SiteDataContract site, int parentId, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of ImportOrganizationsFromXmlToParent.
		/// </summary>
		IEnumerable<OrganizationExDataContract> EndImportOrganizationsExFromXmlToParent(IAsyncResult result);

		/// <summary>
		/// Updates the organization.
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateOrganization(OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale organization.
		/// </summary>
		OrganizationDataContract EndUpdateOrganization(IAsyncResult result);

		/// <summary>
		/// Updates the organization with extended data. In <see cref="OrganizationExDataContract"/> there are fields accessible as Location and Department
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginUpdateOrganizationEx(OrganizationExDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of UpdateOrganization.
		/// </summary>
		OrganizationExDataContract EndUpdateOrganizationEx(IAsyncResult result);

		/// <summary>
		/// Moves the organization.
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginMoveOrganization(OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Move can hit DepartmentInUseServiceFault as well as a conflict.
		/// </summary>
		OrganizationDataContract EndMoveOrganization(IAsyncResult result);

		/// <summary>
		/// Moves the organization with extended data. In <see cref="OrganizationExDataContract"/> there are fields accessible as Location and Department
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DepartmentInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginMoveOrganizationEx(OrganizationExDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of MoveOrganization.
		/// </summary>
		OrganizationExDataContract EndMoveOrganizationEx(IAsyncResult result);

		/// <summary>
		/// Deletes the organization.
		/// </summary>
		/// <param name="orgId">The organization identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressInUseServiceFault))]
		[FaultContract(typeof(OrganizationInUseServiceFault))]
		[FaultContract(typeof(IsMappedServiceFault))]
		[FaultContract(typeof(DeleteProhibitedServiceFault))]
		IAsyncResult BeginDeleteOrganization(int orgId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused while device addresses or other references remain, the organization is mapped,
		/// or deletion is prohibited.
		/// </summary>
		void EndDeleteOrganization(IAsyncResult result);

		/// <summary>
		/// Adds the location to organization.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="organizationDataContract">The organization data contract.</param>
		/// <param name="cascade">if set to <c>true</c> It automatically adds the location list based on parent-child relation.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddLocationToOrganization(LocationDataContract locationDataContract, OrganizationDataContract organizationDataContract, bool cascade, AsyncCallback callback, object asyncState);
		/// <summary>
		/// With cascade true, the location's descendants are linked as well.
		/// </summary>
		void EndAddLocationToOrganization(IAsyncResult result);

		/// <summary>
		/// Adds the location ex to organization.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="organizationDataContract">The organization data contract.</param>
		/// <param name="cascade">if set to <c>true</c> It automatically adds the location list based on parent-child relation.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddLocationExToOrganization(LocationExDataContract locationDataContract, OrganizationDataContract organizationDataContract, bool cascade, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of AddLocationToOrganization.
		/// </summary>
		void EndAddLocationExToOrganization(IAsyncResult result);

		/// <summary>
		/// Removes the location from organization.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="organizationDataContract">The organization data contract.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveLocationFromOrganization(LocationDataContract locationDataContract, OrganizationDataContract organizationDataContract, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Removes the link only; the location itself remains.
		/// </summary>
		void EndRemoveLocationFromOrganization(IAsyncResult result);

		/// <summary>
		/// Removes the location ex from organization.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="organizationDataContract">The organization data contract.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginRemoveLocationExFromOrganization(LocationExDataContract locationDataContract, OrganizationDataContract organizationDataContract, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Ex counterpart of RemoveLocationFromOrganization.
		/// </summary>
		void EndRemoveLocationExFromOrganization(IAsyncResult result);


		/// <summary>
		/// Clears the location from all organizations which point to it.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginClearLocationFromOrganizations(LocationDataContract locationDataContract, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unlinks the location from every organization pointing to it.
		/// </summary>
		void EndClearLocationFromOrganizations(IAsyncResult result);

		/// <summary>
		/// Resets the location of the organization by removing all children provided by location.
		/// </summary>
		/// <param name="locationDataContract">The location data contract.</param>
		/// <param name="organizationDataContract">The organization data contract.</param>
		/// <param name="cascade">
		/// if set to <c>true</c> all the child location points are removed from organizationDataContract. 
		/// If it's false then only the location listed in the organizationDataContract will be cleared, so
		/// the parent relation policy is broken, because if locationDataContract has child relations in the
		/// Treeview then all the child elements of the removed location are refereed by a null parent.
		/// </param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LocationInUseServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginResetOrganizationLocation(LocationDataContract locationDataContract, OrganizationDataContract organizationDataContract, bool cascade, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per its doc, cascade false removes only the listed location and leaves its children
		/// pointing at a null parent; pass true to keep the tree consistent.
		/// </summary>
		void EndResetOrganizationLocation(IAsyncResult result);

		#endregion

		#region DeviceAddress methods

		/// <summary>
		/// Searches the device addresses.
		/// </summary>
		/// <param name="pattern">The search pattern containing constraints to filter available items.</param>
		/// <param name="index">The index of the first device address to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of device addresses to retrieve in the list.</param>
		/// <param name="filters">The filters.</param>
		/// <param name="excludeBusyNumbers">if set to <c>true</c> [exclude busy numbers].</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>A list of device addresses that match the defined search properties.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(InvalidPagingServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginSearchDeviceAddresses(string pattern, int index, int batchCount, IEnumerable<DeviceAddressSearchFilterDataContract> filters, bool excludeBusyNumbers, AsyncCallback callback, object asyncState);
		/// <summary>
		/// InvalidPagingServiceFault is declared, so out-of-range index or batchCount values are
		/// rejected. With excludeBusyNumbers true, numbers already in use are left out.
		/// </summary>
		DeviceAddressSearchResultDataContract EndSearchDeviceAddresses(IAsyncResult result);

		/// <summary>
		/// Gets the device address.
		/// </summary>
		/// <param name="deviceAddressId">The device address unique system identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The device address.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetDeviceAddress(int deviceAddressId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Device addresses are addressed by int id plus site.
		/// </summary>
		DeviceAddressDataContract EndGetDeviceAddress(IAsyncResult result);

		/// <summary>
		/// Gets the device addresses.
		/// </summary>
		/// <param name="deviceAddressIds">The device address unique system identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>The device address.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetDeviceAddresses(IEnumerable<int> deviceAddressIds, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Batch lookup by ids.
		/// </summary>
		IEnumerable<DeviceAddressDataContract> EndGetDeviceAddresses(IAsyncResult result);

		/// <summary>
		/// Gets the main device addresses by organization.
		/// </summary>
		/// <param name="organizationId">The organization id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetMainDeviceAddressesByOrganization(int organizationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the main addresses of one organization.
		/// </summary>
		IEnumerable<DeviceAddressDataContract> EndGetMainDeviceAddressesByOrganization(IAsyncResult result);

		/// <summary>
		/// Gets the main device addresses not in these organizations.
		/// </summary>
		/// <param name="orgIds">The org ids.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginGetMainDeviceAddressesNotBelongingToAnyOfTheseOrganizations(IEnumerable<int> orgIds, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns main addresses outside every given organization; an empty orgIds list excludes
		/// nothing.
		/// </summary>
		IEnumerable<DeviceAddressDataContract> EndGetMainDeviceAddressesNotBelongingToAnyOfTheseOrganizations(IAsyncResult result);

		/// <summary>
		/// Adds the device address.
		/// </summary>
		/// <param name="deviceAddress">The device address.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddDeviceAddress(DeviceAddressDataContract deviceAddress, NumberPlanDataContract numberPlan, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The number plan travels with the address it applies to.
		/// </summary>
		DeviceAddressDataContract EndAddDeviceAddress(IAsyncResult result);

		/// <summary>
		/// Adds the device address personal and connect it to an user.
		/// </summary>
		/// <param name="userId">The user identifier.</param>
		/// <param name="callId">The call identifier - generated from Pool Number Plans on the client side.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="localNumber">The local number.</param>
		/// <param name="publicNumber">The public number.</param>
		/// <param name="numberAddress">The number address.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
		IAsyncResult BeginAddDeviceAddressPersonalAndConnectToUser(int userId, string callId, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, string localNumber, string publicNumber, string numberAddress, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per its doc, callId is generated on the client from pool number plans, so uniqueness is
		/// checked here through DeviceAddressNotUniqueServiceFault and
		/// PrefixCallIdCollisionServiceFault.
		/// </summary>
		DeviceAddressDataContract EndAddDeviceAddressPersonalAndConnectToUser(IAsyncResult result);

		/// <summary>
		/// Adds the device address shared and connect it to an user.
		/// </summary>
		/// <param name="userId">The user identifier.</param>
		/// <param name="callId">The call identifier - generated from Pool Number Plans on the client side.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
		IAsyncResult BeginAddDeviceAddressSharedAndConnectToUser(int userId, string callId, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Shared counterpart of AddDeviceAddressPersonalAndConnectToUser, without the local,
		/// public and address numbers.
		/// </summary>
		DeviceAddressDataContract EndAddDeviceAddressSharedAndConnectToUser(IAsyncResult result);

		/// <summary>
		/// Adds the device address personal.
		/// </summary>
		/// <param name="pattern">The pattern containing all the needed attributes to create a number range.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
		IAsyncResult BeginAddDeviceAddressPersonal(string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The pattern describes a number range, and the ids of every created address come back.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressPersonal(IAsyncResult result);

		/// <summary>
		/// Adds the device address functional.
		/// </summary>
		/// <param name="pattern">The pattern containing the start, end value and increment of the "Number" custom device attribute.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(OrganizationScopeServiceFault))]
		[FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
		IAsyncResult BeginAddDeviceAddressFunctional(string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The pattern holds the start value, end value and increment of the Number attribute, for
		/// example start 100, end 110, step 5 giving 100, 105 and 110.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressFunctional(IAsyncResult result);

		/// <summary>
		/// Adds the device address fixed.
		/// </summary>
		/// <param name="pattern">The pattern containing the start, end value and increment of the "Dial plan" device attribute.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(OrganizationScopeServiceFault))]
		IAsyncResult BeginAddDeviceAddressFixed(string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The pattern holds the start value, end value and increment of the Dial plan attribute.
		/// No prefix collision fault is declared here.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressFixed(IAsyncResult result);

		/// <summary>
		/// Adds the device address shared.
		/// </summary>
		/// <param name="pattern">The pattern containing all the needed attributes to create a number range.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddDeviceAddressShared(string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Range creation for shared addresses; it declares no module faults.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressShared(IAsyncResult result);

		/// <summary>
		/// Adds the device address shared number.
		/// </summary>
		/// <param name="pattern">The pattern containing all the needed attributes to create a number range.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddDeviceAddressSharedNumber(string pattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Shared-number variant scoped to an organization.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressSharedNumber(IAsyncResult result);

		/// <summary>
		/// Adds the device addresses and device ids with shared numbers.
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <param name="deviceIdsPattern">The device ids pattern.</param>
		/// <param name="deviceTypeWithCategory">The device type with category.</param>
		/// <param name="numberPlan">The number plan.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(DeviceAddressNotUniqueServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(PropertyNotUniqueServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddDeviceAddressesAndDeviceIdsSharedNumber(string pattern, string deviceIdsPattern, DeviceTypeWithCategoryDataContract deviceTypeWithCategory, NumberPlanDataContract numberPlan, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// PropertyNotUniqueServiceFault is declared because device ids are generated from
		/// deviceIdsPattern alongside the numbers.
		/// </summary>
		IEnumerable<int> EndAddDeviceAddressesAndDeviceIdsSharedNumber(IAsyncResult result);
		/// <summary>
		/// Updates the device address.
		/// </summary>
		/// <param name="deviceAddress">The device address.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(UpdateConflictServiceFault))]
		IAsyncResult BeginUpdateDeviceAddress(DeviceAddressDataContract deviceAddress, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UpdateConflictServiceFault signals a stale address.
		/// </summary>
		DeviceAddressDataContract EndUpdateDeviceAddress(IAsyncResult result);

		/// <summary>
		/// Deletes the device address.
		/// </summary>
		/// <param name="deviceAddressId">The device address id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressInUseServiceFault))]
		[FaultContract(typeof(DeleteProhibitedServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		IAsyncResult BeginDeleteDeviceAddress(int deviceAddressId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused while the address is in use or deletion is prohibited.
		/// </summary>
		void EndDeleteDeviceAddress(IAsyncResult result);

		/// <summary>
		/// Deletes the device addresses.
		/// </summary>
		/// <param name="deviceAddressIds">The device address ids.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressInUseServiceFault))]
		[FaultContract(typeof(DeleteProhibitedServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		IAsyncResult BeginDeleteDeviceAddresses(IEnumerable<int> deviceAddressIds, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Batch delete; the same refusal faults apply.
		/// </summary>
		void EndDeleteDeviceAddresses(IAsyncResult result);

		/// <summary>
		/// Adds a device to an user.
		/// </summary>
		/// <param name="deviceAddressId">The device address identifier.</param>
		/// <param name="userId">The user identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
		IAsyncResult BeginAddDeviceAddressToUser(int deviceAddressId, int userId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// CallIdOccupiedByUserServiceFault signals that the call id already belongs to another
		/// user.
		/// </summary>
		void EndAddDeviceAddressToUser(IAsyncResult result);

		/// <summary>
		/// Adds a pool device address to an user.
		/// </summary>
		/// <param name="userId">The user identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
		IAsyncResult BeginAddPoolDeviceAddressToUser(int userId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Takes no address id; the address comes from the pool.
		/// </summary>
		void EndAddPoolDeviceAddressToUser(IAsyncResult result);

		/// <summary>
		/// Removes a device from an user.
		/// </summary>
		/// <param name="deviceAddressId">The device address identifier.</param>
		/// <param name="userId">The user identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(DeviceAddressInUseServiceFault))]
		[FaultContract(typeof(DeviceAddressIsUserMainDeviceServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginRemoveDeviceAddressFromUser(int deviceAddressId, int userId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// DeviceAddressIsUserMainDeviceServiceFault refuses removing a user's main address; set
		/// another main address first.
		/// </summary>
		void EndRemoveDeviceAddressFromUser(IAsyncResult result);

		/// <summary>
		/// Gets the module sync runs.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <param name="index">The index.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetModuleSyncRuns(ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Paged list of sync run times.
		/// </summary>
		DateTimeResultDataContract EndGetModuleSyncRuns(IAsyncResult result);

		/// <summary>
		/// Gets the number plan.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetNumberPlan(SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the site's number plan, the one the add operations take.
		/// </summary>
		NumberPlanDataContract EndGetNumberPlan(IAsyncResult result);

		/// <summary>
		/// Sets the main device address for a user.
		/// </summary>
		/// <param name="deviceAddressId">The device address identifier.</param>
		/// <param name="userId">The user identifier.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault))]
		IAsyncResult BeginSetMainDeviceAddressForUser(int deviceAddressId, int userId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Refused when the address is the main address of a multicast member.
		/// </summary>
		DeviceAddressDataContract EndSetMainDeviceAddressForUser(IAsyncResult result);


		/// <summary>
		/// Adds an RTLS badge in the System Setup Service.
		/// </summary>
		/// <param name="badge">The RTLS badge to be added tn the System Setup Service..</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginAddRtlsBadge(RtlsBadgeDataContract badge, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Returns the stored badge.
		/// </summary>
		RtlsBadgeDataContract EndAddRtlsBadge(IAsyncResult result);

		/// <summary>
		/// Updates an RTLS badge in the System Setup Service.
		/// </summary>
		/// <param name="badge">The RTLS badge to be updated in the System Setup Service.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(DeviceAddressIsUserMainDeviceServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(DeviceAddressInUseServiceFault))]
		IAsyncResult BeginUpdateRtlsBadge(RtlsBadgeDataContract badge, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Can be refused when the badge's address is a user's main address or is in use.
		/// </summary>
		RtlsBadgeDataContract EndUpdateRtlsBadge(IAsyncResult result);

		/// <summary>
		/// Deletes an RTLS badge in the System Setup Service.
		/// </summary>
		/// <param name="badgeId">The identifier of the intended RTLS badge to be deleted from the System Setup Service.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginDeleteRtlsBadge(int badgeId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Deletes by int id plus site.
		/// </summary>
		void EndDeleteRtlsBadge(IAsyncResult result);

		/// <summary>
		/// Gets the specified RTLS badge from the System Setup Service.
		/// </summary>
		/// <param name="badgeId">The AggregateId of the specified RTLS badge from the System Setup Service.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(InvalidPagingServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRtlsBadge(int badgeId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Per its doc, badgeId is the AggregateId.
		/// </summary>
		RtlsBadgeDataContract EndGetRtlsBadge(IAsyncResult result);

		/// <summary>
		/// Gets all the RTLS badges in the System Setup Service.
		/// </summary>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(InvalidPagingServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRtlsBadges(SiteDataContract site, int index, int batchCount, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Paged; InvalidPagingServiceFault rejects bad index or batchCount values.
		/// </summary>
		RtlsBadgeResultDataContract EndGetRtlsBadges(IAsyncResult result);

		/// <summary>
		/// Gets the collection of badges in the System Setup Service for a user.
		/// </summary>
		/// <param name="user">The user to get badges for.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRtlsBadgesByUser(UserDataContract user, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged list of the badges of one user.
		/// </summary>
		IEnumerable<RtlsBadgeDataContract> EndGetRtlsBadgesByUser(IAsyncResult result);

		/// <summary>
		/// Gets all the RTLS badges in the System Setup Service according to the specified pattern.
		/// Can also exclude badges that are allready in use.
		/// </summary>
		/// <param name="pattern">The search pattern containing constraints to filter available items.</param>
		/// <param name="index">The index of the first item to retrieve in the list.</param>
		/// <param name="batchCount">The maximum number of items to retrieve in the list.</param>
		/// <param name="site">The site.</param>
		/// <param name="excludeBadgesInUse">Set to true to exclude badges that are in use</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(InvalidPagingServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginSearchRtlsBadges(string pattern, SiteDataContract site, int index, int batchCount, bool excludeBadgesInUse, AsyncCallback callback, object asyncState);
		/// <summary>
		/// With excludeBadgesInUse true, assigned badges are left out of the page.
		/// </summary>
		RtlsBadgeResultDataContract EndSearchRtlsBadges(IAsyncResult result);

		/// <summary>
		/// Adds an RTLS badge to a user.
		/// </summary>
		/// <param name="rtlsBadge">The RTLS badge to be added to a user.</param>
		/// <param name="user">The user.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(UserAlreadyHasBadgeServiceFault))]
		IAsyncResult BeginAddRtlsBadgeToUser(RtlsBadgeDataContract rtlsBadge, UserDataContract user, AsyncCallback callback, object asyncState);
		/// <summary>
		/// UserAlreadyHasBadgeServiceFault signals that the user already holds a badge.
		/// </summary>
		void EndAddRtlsBadgeToUser(IAsyncResult result);

		/// <summary>
		/// Adds or updates the users of the specified RTLS badges in the unmanaged module in the System Setup Service.
		/// </summary>
		/// <param name="rtlsBadgeList">The RTLS badge list of users to be added or updated.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddOrUpdateRtlsUsers(List<RtlsBadgeDataContract> rtlsBadgeList, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Batch add or update of badge users in the unmanaged module.
		/// </summary>
		void EndAddOrUpdateRtlsUsers(IAsyncResult result);

		/// <summary>
		/// Delete the specified RTLS badge users from the unmanaged module in the System Setup Service.
		/// </summary>
		/// <param name="rtlsBadgeList">The RTLS badge list of users to be deleted.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginDeleteRtlsUsers(List<RtlsBadgeDataContract> rtlsBadgeList, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Batch delete of badge users in the unmanaged module.
		/// </summary>
		void EndDeleteRtlsUsers(IAsyncResult result);

		/// <summary>
		/// Sets the specified RTLS badge battery condition.
		/// </summary>
		/// <param name="batteryCondition"> The specified RTLS badge battery condition.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginSetRtlsBatteryCondition(BatteryConditionDataContract batteryCondition, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Writes the condition for a badge within the site.
		/// </summary>
		void EndSetRtlsBatteryCondition(IAsyncResult result);

		/// <summary>
		/// Gets the specified RTLS badge battery condition.
		/// </summary>
		/// <param name="integrationId"> The specified RTLS badge integration id.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRtlsBatteryCondition(int integrationId, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reads the condition by integration id.
		/// </summary>
		BatteryConditionDataContract EndGetRtlsBatteryCondition(IAsyncResult result);

		/// <summary>
		/// Adds an RTLS badge to an organization.
		/// </summary>
		/// <param name="rtlsBadge">The RTLS badge to be added to a user.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginAddRtlsBadgeToOrganization(RtlsBadgeDataContract rtlsBadge, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Organization counterpart of AddRtlsBadgeToUser.
		/// </summary>
		void EndAddRtlsBadgeToOrganization(IAsyncResult result);

		/// <summary>
		/// Removes an RTLS badge from a user.
		/// </summary>
		/// <param name="rtlsBadge">The RTLS badge to be removed to a user.</param>
		/// <param name="user">The user.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginRemoveRtlsBadgeFromUser(RtlsBadgeDataContract rtlsBadge, UserDataContract user, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddRtlsBadgeToUser.
		/// </summary>
		void EndRemoveRtlsBadgeFromUser(IAsyncResult result);

		/// <summary>
		/// Removes an RTLS badge from an organization.
		/// </summary>
		/// <param name="rtlsBadge">The RTLS badge to be removed from a organization.</param>
		/// <param name="organization">The organization.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		IAsyncResult BeginRemoveRtlsBadgeFromOrganization(RtlsBadgeDataContract rtlsBadge, OrganizationDataContract organization, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Reverse of AddRtlsBadgeToOrganization.
		/// </summary>
		void EndRemoveRtlsBadgeFromOrganization(IAsyncResult result);

		/// <summary>
		/// Gets all the RTLS badges in the System Setup Service by organizations.
		/// </summary>
		/// <param name="organizationIds">The organization identifiers.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(InvalidPagingServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		IAsyncResult BeginGetRtlsBadgesByOrganizations(SiteDataContract site, List<int> organizationIds, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Unpaged despite declaring InvalidPagingServiceFault.
		/// </summary>
		IEnumerable<RtlsBadgeDataContract> EndGetRtlsBadgesByOrganizations(IAsyncResult result);

		/// <summary>
		/// Sets the specified RTLS badge list to a new workshift.
		/// </summary>
		/// <param name="workshift">The new WorkShift to be set for the specified RTLS badge list.</param>
		/// <param name="site">The site.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns></returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(EndpointNotFoundServiceFault))]
		[FaultContract(typeof(SecurityNegotiationServiceFault))]
		[FaultContract(typeof(LicenseValidationServiceFault))]
		[FaultContract(typeof(ModuleOperationServiceFault))]
		[FaultContract(typeof(ModuleCommunicationServiceFault))]
		IAsyncResult BeginSetWorkshiftRtlsBadges(WorkShiftDataContract workshift, SiteDataContract site, AsyncCallback callback, object asyncState);
		/// <summary>
		/// The workshift contract carries the badges it applies to.
		/// </summary>
		void EndSetWorkshiftRtlsBadges(IAsyncResult result);

		/// <summary>
		/// Verifies that numbers are valid to be used for intercommunication calls.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="numbers">The identifiers of the numbers.</param>
		/// <param name="callback">The callback to invoke when the operation is complete.</param>
		/// <param name="asyncState">The state of the operation.</param>
		/// <returns>Returns information for each number: valid and if it belongs to an user.</returns>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(ServiceFault))]
		IAsyncResult BeginVerifyNumbers(SiteDataContract site, IEnumerable<string> numbers, bool checkCallIds, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Declares only ServiceFault. checkCallIds is an extra flag that the doc does not
		/// describe.
		/// </summary>
		VerifyNumbersResultDataContract EndVerifyNumbers(IAsyncResult result);

		#endregion
	}

}
