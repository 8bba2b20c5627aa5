namespace Ascom.Unite.Presentation.SystemSetup.Resources {
    public partial class LocalizationResource {
        
        /// <summary>
        ///   Looks up a localized string similar to The user is associated with more than 1 element of type {0}..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserDeviceTypeOnMultipleModules {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserDeviceTypeOnMultipleModules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user {0} contains a device already in use.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserDeviceUpdateDeviceAddressInUse {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserDeviceUpdateDeviceAddressInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reached the maximum number of accounts allowed by the license..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserImportLicenseError {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserImportLicenseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user with the same numerical ID already exists from a different domain..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserNumericalUserIdAlreadyInUse {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numerical ID is malformed..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserNumericalUserIdMalformed {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdMalformed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The User PIN has an incorrect format.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserPinMalformed {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserPinMalformed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Delete action failed..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserSyncDelete {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserSyncDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SysAdmin status is incompatible with the new Active Directory group .
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserSysAdminConflict {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserSysAdminConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark user as deleted.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_MarkedAsPendingDelete {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marked as pending delete and must fix the group..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_MarkedAsPendingGroupFix {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.MarkedAsPendingGroupFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending delete.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_PendingDelete {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.PendingDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready to import.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_ReadyToImport {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.ReadyToImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_Succeeded {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite AM is not required for licensing..
        /// </summary>
        public static string SystemConfiguration_UniteAMNotRequiredForLicensing {
            get {
                return ResourceManager.GetString("SystemConfiguration_UniteAMNotRequiredForLicensing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite AM is required for licensing, please set the license file..
        /// </summary>
        public static string SystemConfiguration_UniteAMRequiredForLicensing {
            get {
                return ResourceManager.GetString("SystemConfiguration_UniteAMRequiredForLicensing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite detected an external change..
        /// </summary>
        public static string SystemSetup_External_Change_Information {
            get {
                return ResourceManager.GetString("SystemSetup_External_Change_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite detected external changes..
        /// </summary>
        public static string SystemSetup_External_Changes_Information {
            get {
                return ResourceManager.GetString("SystemSetup_External_Changes_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite Admin is sync with ASCOM Admin..
        /// </summary>
        public static string UniteAdminIsSynchronizedWithAscomAdmin {
            get {
                return ResourceManager.GetString("UniteAdminIsSynchronizedWithAscomAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete already predefined message &apos;{0}&apos;?.
        /// </summary>
        public static string UniteMessagePredefined_Confirmation_Delete_StatementTemplate {
            get {
                return ResourceManager.GetString("UniteMessagePredefined.Confirmation.Delete.StatementTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete predefined message.
        /// </summary>
        public static string UniteMessagePredefined_Confirmation_Delete_Title {
            get {
                return ResourceManager.GetString("UniteMessagePredefined.Confirmation.Delete.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite call-in header.
        /// </summary>
        public static string UniteMessagePredefined_Header {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        public static string UniteMessagePredefined_Label {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label cannot be empty.
        /// </summary>
        public static string UniteMessagePredefined_Label_CannotBeEmpty {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Label_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite call-in message.
        /// </summary>
        public static string UniteMessagePredefined_Message {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite call-in organization.
        /// </summary>
        public static string UniteMessagePredefined_Organization {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Organization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unite call-in title.
        /// </summary>
        public static string UniteMessagePredefined_Title {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text must be specified. Remove unwanted elements..
        /// </summary>
        public static string UniteMessagePredefined_TitleMessage_CannotBeEmpty {
            get {
                return ResourceManager.GetString("UniteMessagePredefined_TitleMessage_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending Unite Message to Intercom.
        /// </summary>
        public static string UniteMessageSendingTestMessage {
            get {
                return ResourceManager.GetString("UniteMessageSendingTestMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sent.
        /// </summary>
        public static string UniteMessageStatus_200 {
            get {
                return ResourceManager.GetString("UniteMessageStatus_200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request was denied.
        /// </summary>
        public static string UniteMessageStatus_420 {
            get {
                return ResourceManager.GetString("UniteMessageStatus_420", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blacklisted Device.
        /// </summary>
        public static string UniteMessageStatus_421 {
            get {
                return ResourceManager.GetString("UniteMessageStatus_421", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Busy Destination unit.
        /// </summary>
        public static string UniteMessageStatus_423 {
            get {
                return ResourceManager.GetString("UniteMessageStatus_423", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Pager Device available.
        /// </summary>
        public static string UniteMessageStatus_426 {
            get {
                return ResourceManager.GetString("UniteMessageStatus_426", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An undefined Unite Message status is received.
        /// </summary>
        public static string UniteMessageStatus_Other {
            get {
                return ResourceManager.GetString("UniteMessageStatus_Other", resourceCulture);
            }
        }
        
        public static string UniteMessaging_Settings_Widget_Title {
            get {
                return ResourceManager.GetString("UniteMessaging_Settings_Widget_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Configuration.
        /// </summary>
        public static string WidgetItemTitle_SystemConfiguration {
            get {
                return ResourceManager.GetString("WidgetItemTitle_SystemConfiguration", resourceCulture);
            }
        }
    }
}
