namespace Ascom.Unite.Presentation.SystemSetup.Resources {
    using System;
    
    
    public partial class LocalizationResource {
        
        public static string Infrastructure_Import_CategoryNotMulticastEnabledServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.CategoryNotMulticastEnabledServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_DeviceAddress_LowerCase {
            get {
                return ResourceManager.GetString("Infrastructure.Import.DeviceAddress.LowerCase", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_GroupCallIdOccupiedBySomething_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.GroupCallIdOccupiedBySomething.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_InvalidMemberCategoryForMulticastGroupServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.InvalidMemberCategoryForMulticastGroupServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MemberAlreadyExistOnGroup_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MemberAlreadyExistOnGroup.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MemberMustBeRemoved_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MemberMustBeRemoved.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MessagingGroup_LowerCase {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MessagingGroup.LowerCase", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MessagingGroupMaxNoOfMembersServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MessagingGroupMaxNoOfMembersServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MessagingGroupNotFoundServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MessagingGroupNotFoundServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_ModuleFaultedServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.ModuleFaultedServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_MulticastMessagingGroupMemberNotFoundServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.MulticastMessagingGroupMemberNotFoundServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_NumericalUserIdArgumentServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.NumericalUserIdArgumentServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_NumericalUserIdNotUniqueServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.NumericalUserIdNotUniqueServiceFault.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_RemoveMemberOrAddUser_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.RemoveMemberOrAddUser.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_User_LowerCase {
            get {
                return ResourceManager.GetString("Infrastructure.Import.User.LowerCase", resourceCulture);
            }
        }
        
        public static string Infrastructure_Import_UserCallIdOccupiedBySomething_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.UserCallIdOccupiedBySomething.Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information {
            get {
                return ResourceManager.GetString("Infrastructure.Information", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_AustralianSponsor {
            get {
                return ResourceManager.GetString("Infrastructure.Information.AustralianSponsor", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_Cardiomax_Instructions {
            get {
                return ResourceManager.GetString("Infrastructure.Information.Cardiomax.Instructions", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_CardiomaxInstructions {
            get {
                return ResourceManager.GetString("Infrastructure.Information.CardiomaxInstructions", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_CardiomaxInstructionsAfterUrl {
            get {
                return ResourceManager.GetString("Infrastructure.Information.CardiomaxInstructionsAfterUrl", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_Date {
            get {
                return ResourceManager.GetString("Infrastructure.Information.Date", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_ItemNumber {
            get {
                return ResourceManager.GetString("Infrastructure.Information.ItemNumber", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_ProductName {
            get {
                return ResourceManager.GetString("Infrastructure.Information.ProductName", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_UDI {
            get {
                return ResourceManager.GetString("Infrastructure.Information.UDI", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_Url {
            get {
                return ResourceManager.GetString("Infrastructure.Information.Url", resourceCulture);
            }
        }
        
        public static string Infrastructure_Information_Version {
            get {
                return ResourceManager.GetString("Infrastructure.Information.Version", resourceCulture);
            }
        }
        
        public static string Infrastructure_InvalidModuleKey {
            get {
                return ResourceManager.GetString("Infrastructure_InvalidModuleKey", resourceCulture);
            }
        }
        
        public static string Infrastructure_IPAddress {
            get {
                return ResourceManager.GetString("Infrastructure.IPAddress", resourceCulture);
            }
        }
        
        public static string Infrastructure_IpAddress_CannotBeEmpty {
            get {
                return ResourceManager.GetString("Infrastructure_IpAddress_CannotBeEmpty", resourceCulture);
            }
        }
        
        public static string Infrastructure_IpAddress_IsInvalid {
            get {
                return ResourceManager.GetString("Infrastructure_IpAddress_IsInvalid", resourceCulture);
            }
        }
        
        public static string Infrastructure_IpAddressColumn {
            get {
                return ResourceManager.GetString("Infrastructure.IpAddressColumn", resourceCulture);
            }
        }
        
        public static string Infrastructure_MACAddress {
            get {
                return ResourceManager.GetString("Infrastructure.MACAddress", resourceCulture);
            }
        }
        
        public static string Infrastructure_ModuleKey {
            get {
                return ResourceManager.GetString("Infrastructure.ModuleKey", resourceCulture);
            }
        }
        
        public static string Infrastructure_ModuleName {
            get {
                return ResourceManager.GetString("Infrastructure.ModuleName", resourceCulture);
            }
        }
        
        public static string Infrastructure_ModuleNameWatermark {
            get {
                return ResourceManager.GetString("Infrastructure.ModuleNameWatermark", resourceCulture);
            }
        }
        
        public static string Infrastructure_ModulePassword {
            get {
                return ResourceManager.GetString("Infrastructure_ModulePassword", resourceCulture);
            }
        }
        
        public static string Infrastructure_ModulePasswordWatermark {
            get {
                return ResourceManager.GetString("Infrastructure_ModulePasswordWatermark", resourceCulture);
            }
        }
        
        public static string Infrastructure_MoreInfoAvailable {
            get {
                return ResourceManager.GetString("Infrastructure_MoreInfoAvailable", resourceCulture);
            }
        }
        
        public static string Infrastructure_MultiCast {
            get {
                return ResourceManager.GetString("Infrastructure.MultiCast", resourceCulture);
            }
        }
        
        public static string Infrastructure_No {
            get {
                return ResourceManager.GetString("Infrastructure.No", resourceCulture);
            }
        }
        
        public static string Infrastructure_OperatingMode {
            get {
                return ResourceManager.GetString("Infrastructure_OperatingMode", resourceCulture);
            }
        }
        
        public static string Infrastructure_PleaseSelectModuleKeyFile {
            get {
                return ResourceManager.GetString("Infrastructure_PleaseSelectModuleKeyFile", resourceCulture);
            }
        }
        
        public static string Infrastructure_Prefix {
            get {
                return ResourceManager.GetString("Infrastructure_Prefix", resourceCulture);
            }
        }
        
        public static string Infrastructure_RequiresAMLicensing {
            get {
                return ResourceManager.GetString("Infrastructure_RequiresAMLicensing", resourceCulture);
            }
        }
        
        public static string Infrastructure_RequiresAMLicensingUntilSync {
            get {
                return ResourceManager.GetString("Infrastructure_RequiresAMLicensingUntilSync", resourceCulture);
            }
        }
        
        public static string Infrastructure_RunningUserName {
            get {
                return ResourceManager.GetString("Infrastructure_RunningUserName", resourceCulture);
            }
        }
        
        public static string Infrastructure_RunningUserPassword {
            get {
                return ResourceManager.GetString("Infrastructure_RunningUserPassword", resourceCulture);
            }
        }
        
        public static string Infrastructure_SelectModuleLeft {
            get {
                return ResourceManager.GetString("Infrastructure.SelectModuleLeft", resourceCulture);
            }
        }
        
        public static string Infrastructure_Service {
            get {
                return ResourceManager.GetString("Infrastructure.Service", resourceCulture);
            }
        }
        
        public static string Infrastructure_Service_CannotBeEmpty {
            get {
                return ResourceManager.GetString("Infrastructure_Service_CannotBeEmpty", resourceCulture);
            }
        }
        
        public static string Infrastructure_Service_CannotBeLongerThan20 {
            get {
                return ResourceManager.GetString("Infrastructure_Service_CannotBeLongerThan20", resourceCulture);
            }
        }
        
        public static string Infrastructure_ServiceExtension {
            get {
                return ResourceManager.GetString("Infrastructure.ServiceExtension", resourceCulture);
            }
        }
        
        public static string Infrastructure_ServiceExtension_CannotBeLongerThan206 {
            get {
                return ResourceManager.GetString("Infrastructure_ServiceExtension_CannotBeLongerThan206", resourceCulture);
            }
        }
        
        public static string Infrastructure_Settings {
            get {
                return ResourceManager.GetString("Infrastructure.Settings", resourceCulture);
            }
        }
        
        public static string Infrastructure_SoftwareVersion {
            get {
                return ResourceManager.GetString("Infrastructure.SoftwareVersion", resourceCulture);
            }
        }
        
        public static string Infrastructure_Summary {
            get {
                return ResourceManager.GetString("Infrastructure.Summary", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Action_Reading {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Action_Reading", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Action_Writing {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Action_Writing", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_InitializingSynchronization {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronization.InitializingSynchronization", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_BroadcastMessagingGroup {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_BroadcastMessagingGroup", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_Interface {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_Interface", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_Licensing {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_Licensing", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_MulticastMessagingGroup {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_MulticastMessagingGroup", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_None {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_None", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_SequentialMessagingGroup {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_SequentialMessagingGroup", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Kind_User {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Kind_User", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_NoSynchronizationDataAvailable {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronization.NoSynchronizationDataAvailable", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_NotSupported {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronization.NotSupported", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_SynchronizationFailed {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronization.SynchronizationFailed", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_SynchronizationInProgress {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronization.SynchronizationInProgress", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronization_Synchronized {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronization_Synchronized", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizationNavigation_StepDescription_BroadcastGroups {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizationNavigation.StepDescription.BroadcastGroups", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizationNavigation_StepDescription_MulticastGroups {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizationNavigation.StepDescription.MulticastGroups", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizationNavigation_StepDescription_SequentialGroups {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizationNavigation.StepDescription.SequentialGroups", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizationNavigation_StepDescription_Synchronizing {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizationNavigation.StepDescription.Synchronizing", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizationNavigation_StepDescription_Users {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizationNavigation.StepDescription.Users", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_AdditionalDevices {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_AdditionalDevices", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_AdditionalInformation {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.AdditionalInformation", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_AddMember {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_AddMember", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_AddToUniteAdmin {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.AddToUniteAdmin", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_FirstName {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.FirstName", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_GroupNumber {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.GroupNumber", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_LastName {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.LastName", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_Members {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.Members", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_MessagingNumber {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.MessagingNumber", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Header_Name {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.Header.Name", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_NoUsersFound_Message {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_NoUsersFound_Message", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_NoUsersFound_Title {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_NoUsersFound_Title", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_RemoveMember {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_RemoveMember", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_Generic {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_Generic", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_GroupNotFound {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_GroupNotFound", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_GroupOrMemberImport {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_GroupOrMemberImport", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_Groups {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_Groups", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_MaxNumberMembers {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_MaxNumberMembers", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_MemberNotFound {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_MemberNotFound", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_Members {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_Members", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Sequential_MissingCallId_Tooltip {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Sequential_MissingCallId_Tooltip", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Users {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Users", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_Users_Or_AdditionalDevices {
            get {
                return ResourceManager.GetString("Infrastructure_Synchronize_Users_Or_AdditionalDevices", resourceCulture);
            }
        }
        
        public static string Infrastructure_Synchronize_UsersPerPage {
            get {
                return ResourceManager.GetString("Infrastructure.Synchronize.UsersPerPage", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizedData {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizedData", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_AddMember_Information {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.AddMember_Information", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_GroupsPerPage {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.GroupsPerPage", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_HasIncompleteOrBadCategories_Tooltip {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.HasIncompleteOrBadCategories_Tooltip", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_HasOnlyFixedCategories_Tooltip {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.HasOnlyFixedCategories_Tooltip", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_Header_Categories {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.Header.Categories", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_Header_Members {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.Header.Members", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_Header_Name {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.Header.Name", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_MixedSelection {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.MixedSelection", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_NameHasBeenFabricated_Tooltip {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.NameHasBeenFabricated_Tooltip", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeGroups_SelectOneOrMoreGroups {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeGroups.SelectOneOrMoreGroups", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_DeviceTypeMissing {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.DeviceTypeMissing", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_AdditionalDevicesCount {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.AdditionalDevicesCount", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_MainDeviceCategoryName {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.MainDeviceCategoryName", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_MainDeviceSubAddress {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.MainDeviceSubAddress", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_NumericalUserId {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.NumericalUserId", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_SharedServices {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.SharedServices", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Header_UserName {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Header.UserName", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_InvalidPin {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.InvalidPin", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_MissingDeviceWithCategoryForSharedService {
            get {
                return ResourceManager.GetString("Infrastructure_SynchronizeUsers_MissingDeviceWithCategoryForSharedService", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_NumberType_Fixed {
            get {
                return ResourceManager.GetString("Infrastructure_SynchronizeUsers_NumberType_Fixed", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_NumberType_Functional {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.NumberType.Functional", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_NumberType_Personal {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.NumberType.Personal", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_NumberType_Shared {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.NumberType.Shared", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_NumberType_SharedWithDeviceExtension {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.NumberType.SharedWithDeviceExtension", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_OrganizationsMissing {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.OrganizationsMissing", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Password {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Password", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_Password_Watermark {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.Password.Watermark", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_PIN {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.PIN", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_PIN_Watermark {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.PIN.Watermark", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_SelectDeviceType {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.SelectDeviceType", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_SelectNumberType {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.SelectNumberType", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_SelectOneOrMoreUsers {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.SelectOneOrMoreUsers", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_UserNotValidForDeviceNumberType {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.UserNotValidForDeviceNumberType", resourceCulture);
            }
        }
        
        public static string Infrastructure_SynchronizeUsers_UsersWithoutDeviceWillBeRemovedFromModule {
            get {
                return ResourceManager.GetString("Infrastructure.SynchronizeUsers.UsersWithoutDeviceWillBeRemovedFromModule", resourceCulture);
            }
        }
        
        public static string Infrastructure_UploadModuleKeyFile {
            get {
                return ResourceManager.GetString("Infrastructure_UploadModuleKeyFile", resourceCulture);
            }
        }
        
        public static string Infrastructure_UseSecureSocketLayer {
            get {
                return ResourceManager.GetString("Infrastructure_UseSecureSocketLayer", resourceCulture);
            }
        }
        
        public static string Infrastructure_Yes {
            get {
                return ResourceManager.GetString("Infrastructure.Yes", resourceCulture);
            }
        }
        
        public static string InvalidAddressFormat {
            get {
                return ResourceManager.GetString("InvalidAddressFormat", resourceCulture);
            }
        }
        
        public static string Location_AddTextForCustomKind {
            get {
                return ResourceManager.GetString("Location_AddTextForCustomKind", resourceCulture);
            }
        }
        
        public static string Location_Creation_Error {
            get {
                return ResourceManager.GetString("Location_Creation_Error", resourceCulture);
            }
        }
        
        public static string Location_Current_Organization {
            get {
                return ResourceManager.GetString("Location_Current_Organization", resourceCulture);
            }
        }
        
        public static string Location_IsMappedException_Statement {
            get {
                return ResourceManager.GetString("Location_IsMappedException_Statement", resourceCulture);
            }
        }
        
        public static string Location_IsMappedException_Title {
            get {
                return ResourceManager.GetString("Location_IsMappedException_Title", resourceCulture);
            }
        }
        
        public static string Location_Primary_Organization {
            get {
                return ResourceManager.GetString("Location_Primary_Organization", resourceCulture);
            }
        }
        
        public static string Location_Update_Error_Statement {
            get {
                return ResourceManager.GetString("Location_Update_Error_Statement", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_AddInformation_Header {
            get {
                return ResourceManager.GetString("LocationCustomKinds_AddInformation_Header", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_DeleteLocationCustomKind_Question {
            get {
                return ResourceManager.GetString("LocationCustomKinds_DeleteLocationCustomKind_Question", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_DeleteLocationCustomKind_Statement {
            get {
                return ResourceManager.GetString("LocationCustomKinds_DeleteLocationCustomKind_Statement", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_DeleteLocationCustomKind_Title {
            get {
                return ResourceManager.GetString("LocationCustomKinds_DeleteLocationCustomKind_Title", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_EditInformation_Header {
            get {
                return ResourceManager.GetString("LocationCustomKinds_EditInformation_Header", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_External_Removal {
            get {
                return ResourceManager.GetString("LocationCustomKinds_External_Removal", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_ExternalIdentifier_Header {
            get {
                return ResourceManager.GetString("LocationCustomKinds_ExternalIdentifier_Header", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_Global_Update_Warning {
            get {
                return ResourceManager.GetString("LocationCustomKinds_Global_Update_Warning", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_Inserted_New_Record_To_Top_Of_List {
            get {
                return ResourceManager.GetString("LocationCustomKinds_Inserted_New_Record_To_Top_Of_List", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_InUse_Header {
            get {
                return ResourceManager.GetString("LocationCustomKinds_InUse_Header", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_Name_Duplicate {
            get {
                return ResourceManager.GetString("LocationCustomKinds_Name_Duplicate", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_Name_Header {
            get {
                return ResourceManager.GetString("LocationCustomKinds_Name_Header", resourceCulture);
            }
        }
        
        public static string LocationCustomKinds_Name_IsInUse_Was_Not_Deleted {
            get {
                return ResourceManager.GetString("LocationCustomKinds_Name_IsInUse_Was_Not_Deleted", resourceCulture);
            }
        }
    }
}
