namespace Ascom.Unite.Presentation.SystemSetup.Resources {
    /// <summary>
    ///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Von der StronglyTypedResourceBuilder-Klasse
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class LocalizationResource {

        public static string AlertTemplate_DeletedElsewhereDialog_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_DeletedElsewhereDialog_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_DeletedElsewhereDialog_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_DeletedElsewhereDialog_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_DeleteFailure_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_DeleteFailure_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_DeleteFailure_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_DeleteFailure_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_ErrorLoadOrganizationsLocations_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_ErrorLoadOrganizationsLocations_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_ErrorLoadOrganizationsLocations_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_ErrorLoadOrganizationsLocations_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_ErrorUserGroupSearch_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_ErrorUserGroupSearch_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_ErrorUserGroupSearch_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_ErrorUserGroupSearch_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_FastSending {
            get {
                return ResourceManager.GetString("AlertTemplate_FastSending", resourceCulture);
            }
        }

        public static string AlertTemplate_FastSendingCheckBoxText {
            get {
                return ResourceManager.GetString("AlertTemplate_FastSendingCheckBoxText", resourceCulture);
            }
        }

        public static string AlertTemplate_FastSendingDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_FastSendingDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_Forever {
            get {
                return ResourceManager.GetString("AlertTemplate_Forever", resourceCulture);
            }
        }

        public static string AlertTemplate_IncludeLocation {
            get {
                return ResourceManager.GetString("AlertTemplate_IncludeLocation", resourceCulture);
            }
        }

        public static string AlertTemplate_LicenseRequired {
            get {
                return ResourceManager.GetString("AlertTemplate_LicenseRequired", resourceCulture);
            }
        }

        public static string AlertTemplate_LicenseUtilizationMessage {
            get {
                return ResourceManager.GetString("AlertTemplate_LicenseUtilizationMessage", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_FreeText {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_FreeText", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_FreeTextPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_FreeTextPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_LocationNodeSelectChildren {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_LocationNodeSelectChildren", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_LocationTopNode {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_LocationTopNode", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OperatorChoosesFromAllSiteLocations {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OperatorChoosesFromAllSiteLocations", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OperatorChoosesFromAllUnitLocations {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OperatorChoosesFromAllUnitLocations", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OperatorChoosesFromSubset {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OperatorChoosesFromSubset", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OrganizationNodeNoLocations {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OrganizationNodeNoLocations", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OrganizationNodeSelectLocations {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OrganizationNodeSelectLocations", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_OrganizationTopNode {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_OrganizationTopNode", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixBuilding {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixBuilding", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixCorridor {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixCorridor", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixDutyArea {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixDutyArea", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixFloor {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixFloor", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixLocationText {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixLocationText", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixOrganization {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixOrganization", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_PrefixRoom {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_PrefixRoom", resourceCulture);
            }
        }

        public static string AlertTemplate_Location_SelectOrganizationToHighlight {
            get {
                return ResourceManager.GetString("AlertTemplate_Location_SelectOrganizationToHighlight", resourceCulture);
            }
        }

        public static string AlertTemplate_MaximumCountReached_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_MaximumCountReached_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_MaximumCountReached_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_MaximumCountReached_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_MessageSubject {
            get {
                return ResourceManager.GetString("AlertTemplate_MessageSubject", resourceCulture);
            }
        }

        public static string AlertTemplate_MessageText {
            get {
                return ResourceManager.GetString("AlertTemplate_MessageText", resourceCulture);
            }
        }

        public static string AlertTemplate_MessageTextDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_MessageTextDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_MessageTextPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_MessageTextPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_MinutePluralFormatString {
            get {
                return ResourceManager.GetString("AlertTemplate_MinutePluralFormatString", resourceCulture);
            }
        }

        public static string AlertTemplate_MinuteSingularFormatString {
            get {
                return ResourceManager.GetString("AlertTemplate_MinuteSingularFormatString", resourceCulture);
            }
        }

        public static string AlertTemplate_MultiDeviceMode {
            get {
                return ResourceManager.GetString("AlertTemplate_MultiDeviceMode", resourceCulture);
            }
        }

        public static string AlertTemplate_MultiDeviceModeDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_MultiDeviceModeDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_MultiDeviceModePlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_MultiDeviceModePlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Name {
            get {
                return ResourceManager.GetString("AlertTemplate_Name", resourceCulture);
            }
        }

        public static string AlertTemplate_NameDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_NameDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_NamePlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_NamePlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_No {
            get {
                return ResourceManager.GetString("AlertTemplate_No", resourceCulture);
            }
        }

        public static string AlertTemplate_NumberOfIndicationsPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_NumberOfIndicationsPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Predefined {
            get {
                return ResourceManager.GetString("AlertTemplate_Predefined", resourceCulture);
            }
        }

        public static string AlertTemplate_PredefinedPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_PredefinedPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Priority {
            get {
                return ResourceManager.GetString("AlertTemplate_Priority", resourceCulture);
            }
        }

        public static string AlertTemplate_PriorityDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_PriorityDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_PriorityPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_PriorityPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_ReplyDisabled {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_ReplyDisabled", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipients {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipients", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipientsDisabled {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipientsDisabled", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_Selected {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_Selected", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_SoundDisabled {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_SoundDisabled", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipient_ResponseTeam_TimeToLiveDisabled {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_TimeToLiveDisabled", resourceCulture);
            }
        }

        public static string AlertTemplate_Recipients {
            get {
                return ResourceManager.GetString("AlertTemplate_Recipients", resourceCulture);
            }
        }

        public static string AlertTemplate_RecipientsImplicitlyRemoved {
            get {
                return ResourceManager.GetString("AlertTemplate_RecipientsImplicitlyRemoved", resourceCulture);
            }
        }

        public static string AlertTemplate_RecipientsImplicitlyRemovedToolTip {
            get {
                return ResourceManager.GetString("AlertTemplate_RecipientsImplicitlyRemovedToolTip", resourceCulture);
            }
        }

        public static string AlertTemplate_RecipientsNoMatches {
            get {
                return ResourceManager.GetString("AlertTemplate_RecipientsNoMatches", resourceCulture);
            }
        }

        public static string AlertTemplate_RecipientsPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_RecipientsPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_RequestResponse {
            get {
                return ResourceManager.GetString("AlertTemplate_RequestResponse", resourceCulture);
            }
        }

        public static string AlertTemplate_RequestResponsePlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_RequestResponsePlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_Scheduling {
            get {
                return ResourceManager.GetString("AlertTemplate_Scheduling", resourceCulture);
            }
        }

        public static string AlertTemplate_SchedulingAllow {
            get {
                return ResourceManager.GetString("AlertTemplate_SchedulingAllow", resourceCulture);
            }
        }

        public static string AlertTemplate_SchedulingDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_SchedulingDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_SchedulingNotAllow {
            get {
                return ResourceManager.GetString("AlertTemplate_SchedulingNotAllow", resourceCulture);
            }
        }

        public static string AlertTemplate_SecondsInbetweenPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_SecondsInbetweenPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_SelectUnit {
            get {
                return ResourceManager.GetString("AlertTemplate_SelectUnit", resourceCulture);
            }
        }

        public static string AlertTemplate_SelectUnit_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_SelectUnit_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_SelectUnit_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_SelectUnit_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_SetByOperator {
            get {
                return ResourceManager.GetString("AlertTemplate_SetByOperator", resourceCulture);
            }
        }

        public static string AlertTemplate_ShowSender {
            get {
                return ResourceManager.GetString("AlertTemplate_ShowSender", resourceCulture);
            }
        }

        public static string AlertTemplate_ShowSenderDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_ShowSenderDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_ShowSenderPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_ShowSenderPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_SiteRecipientsDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_SiteRecipientsDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_SoundIndication {
            get {
                return ResourceManager.GetString("AlertTemplate_SoundIndication", resourceCulture);
            }
        }

        public static string AlertTemplate_SoundIndicationDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_SoundIndicationDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_SoundIndicationPlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_SoundIndicationPlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_TimeToLive {
            get {
                return ResourceManager.GetString("AlertTemplate_TimeToLive", resourceCulture);
            }
        }

        public static string AlertTemplate_TimeToLiveDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_TimeToLiveDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_TimeToLivePlaceholderText {
            get {
                return ResourceManager.GetString("AlertTemplate_TimeToLivePlaceholderText", resourceCulture);
            }
        }

        public static string AlertTemplate_UnitLicenseLimitReached_Statement_Template {
            get {
                return ResourceManager.GetString("AlertTemplate_UnitLicenseLimitReached_Statement_Template", resourceCulture);
            }
        }

        public static string AlertTemplate_UnitLicenseLimitReached_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_UnitLicenseLimitReached_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_UnitRecipientsDescription {
            get {
                return ResourceManager.GetString("AlertTemplate_UnitRecipientsDescription", resourceCulture);
            }
        }

        public static string AlertTemplate_UpdatedElsewhereDialog_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_UpdatedElsewhereDialog_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_UpdatedElsewhereDialog_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_UpdatedElsewhereDialog_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_UpdateFailure_Statement {
            get {
                return ResourceManager.GetString("AlertTemplate_UpdateFailure_Statement", resourceCulture);
            }
        }

        public static string AlertTemplate_UpdateFailure_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_UpdateFailure_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterLocationFreeText {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterLocationFreeText", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterMessage {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterMessage", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterName {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterName", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterNoOfIndications {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterNoOfIndications", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterSubject {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterSubject", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterTimeInbetween {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterTimeInbetween", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_EnterTimeToLive {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_EnterTimeToLive", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_LocationFreeTextTooLong {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_LocationFreeTextTooLong", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_MessageTooLong {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_MessageTooLong", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectCategory {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectCategory", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectColor {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectColor", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectMultiDeviceMode {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectMultiDeviceMode", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectOrganizationOrLocation {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectOrganizationOrLocation", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectPriority {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectPriority", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectRecipient {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectRecipient", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectResponseOption {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectResponseOption", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectShowSender {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectShowSender", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SelectSoundIndication {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SelectSoundIndication", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationError_SubjectTooLong {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationError_SubjectTooLong", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationErrorDialog_Message {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationErrorDialog_Message", resourceCulture);
            }
        }

        public static string AlertTemplate_ValidationErrorDialog_Title {
            get {
                return ResourceManager.GetString("AlertTemplate_ValidationErrorDialog_Title", resourceCulture);
            }
        }

        public static string AlertTemplate_WindowName {
            get {
                return ResourceManager.GetString("AlertTemplate_WindowName", resourceCulture);
            }
        }

        public static string AlertTemplate_Yes {
            get {
                return ResourceManager.GetString("AlertTemplate_Yes", resourceCulture);
            }
        }

        public static string ApplicationCards_Title {
            get {
                return ResourceManager.GetString("ApplicationCards_Title", resourceCulture);
            }
        }

        public static string ApplicationCards_UniteAssign {
            get {
                return ResourceManager.GetString("ApplicationCards_UniteAssign", resourceCulture);
            }
        }

        public static string ApplicationCards_UseThisApplication {
            get {
                return ResourceManager.GetString("ApplicationCards_UseThisApplication", resourceCulture);
            }
        }

        public static string ApplicationHeader {
            get {
                return ResourceManager.GetString("ApplicationHeader", resourceCulture);
            }
        }

        public static string ApplicationSetting_UniteMessagePredefined {
            get {
                return ResourceManager.GetString("ApplicationSetting_UniteMessagePredefined", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_ActiveDirectoryImportStateModel_Failed {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ActiveDirectoryImportStateModel.Failed", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_ActiveDirectoryImportStateModel_InitializingSync {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ActiveDirectoryImportStateModel.InitializingSync", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_ActiveDirectoryImportStateModel_InProgress {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ActiveDirectoryImportStateModel.InProgress", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_ActiveDirectoryImportStateModel_Succeeded {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ActiveDirectoryImportStateModel.Succeeded", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_ActiveDirectoryImportStateModel_SyncRequired {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ActiveDirectoryImportStateModel.SyncRequired", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_DeviceShareKindModel_NotShared {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.DeviceShareKindModel.NotShared", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_DeviceShareKindModel_SharedWithDeviceExtension {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.DeviceShareKindModel.SharedWithDeviceExtension", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Presentation_Facades_Models_DeviceShareKindModel_SharedWithUserExtension {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.DeviceShareKindModel.SharedWithUserExtension", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_Faulted {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.Faulted", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_Offline {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.Offline", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_Operating {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.Operating", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_Querying {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.Querying", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_Synchronizing {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.Synchronizing", resourceCulture);
            }
        }

        public static string Ascom_Unite_Presentation_Facades_Models_ModuleStateKind_SyncRequired {
            get {
                return ResourceManager.GetString("Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.SyncRequired", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_AddConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.AddConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_AddModuleEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.AddModuleEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_AddModuleEndpointToConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.AddModuleEndpointToConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_AddServiceEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.AddServiceEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_AddServiceEndpointToConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.AddServiceEndpointToConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_DeleteConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.DeleteConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_DeleteModuleEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.DeleteModuleEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_DeleteModuleEndpointFromConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.DeleteModuleEndpointFromConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_DeleteServiceEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.DeleteServiceEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_DeleteServiceEndpointFromConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.DeleteServiceEndpointFromConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_PopulateModuleEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.PopulateModuleEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_UpdateConfiguration {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.UpdateConfiguration", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_UpdateModuleEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.UpdateModuleEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IConfigurationService_UpdateServiceEndpoint {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IConfigurationService.UpdateServiceEndpoint", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_ILogOnService_LogOff {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.ILogOnService.LogOff", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_ILogOnService_LogOn {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.ILogOnService.LogOn", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IUserService_AddUser {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IUserService.AddUser", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IUserService_DeleteUser {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IUserService.DeleteUser", resourceCulture);
            }
        }
        
        public static string Ascom_Unite_Services_IUserService_UpdateUser {
            get {
                return ResourceManager.GetString("Ascom.Unite.Services.IUserService.UpdateUser", resourceCulture);
            }
        }

        public static string Badges_Export_Cannot_Create_Template_File {
            get {
                return ResourceManager.GetString("Badges_Export_Cannot_Create_Template_File", resourceCulture);
            }
        }

        public static string Badges_Export_Header {
            get {
                return ResourceManager.GetString("Badges_Export_Header", resourceCulture);
            }
        }

        public static string Badges_Export_Success {
            get {
                return ResourceManager.GetString("Badges_Export_Success", resourceCulture);
            }
        }

        public static string Badges_Import_Cannot_Create_Result_File {
            get {
                return ResourceManager.GetString("Badges_Import_Cannot_Create_Result_File", resourceCulture);
            }
        }
    }
}
