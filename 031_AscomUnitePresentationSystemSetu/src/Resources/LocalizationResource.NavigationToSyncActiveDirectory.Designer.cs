namespace Ascom.Unite.Presentation.SystemSetup.Resources {
    using System;
    
    
    public partial class LocalizationResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Pin Menu.
        /// </summary>
        public static string Navigation_Pin_Menu {
            get {
                return ResourceManager.GetString("Navigation_Pin_Menu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Address.
        /// </summary>
        public static string NewAddress {
            get {
                return ResourceManager.GetString("NewAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Local Address.
        /// </summary>
        public static string NewLocalAddress {
            get {
                return ResourceManager.GetString("NewLocalAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Name.
        /// </summary>
        public static string NewName {
            get {
                return ResourceManager.GetString("NewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Password.
        /// </summary>
        public static string NewPassword {
            get {
                return ResourceManager.GetString("NewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Site.
        /// </summary>
        public static string NewSite {
            get {
                return ResourceManager.GetString("NewSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New User Name.
        /// </summary>
        public static string NewUserName {
            get {
                return ResourceManager.GetString("NewUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Department.
        /// </summary>
        public static string Organization_AddDepartmentText {
            get {
                return ResourceManager.GetString("Organization_AddDepartmentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Custom Organization.
        /// </summary>
        public static string Organization_AddTextForCustomKind {
            get {
                return ResourceManager.GetString("Organization_AddTextForCustomKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Department.
        /// </summary>
        public static string Organization_AddTextForDepartment {
            get {
                return ResourceManager.GetString("Organization_AddTextForDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An Error Was Encountered While Creating The Selected Organization.
        /// </summary>
        public static string Organization_Creation_Error {
            get {
                return ResourceManager.GetString("Organization_Creation_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could Not Create The Selected Organization. If This Problem Persists, Please Contact Your System Administrator.
        /// </summary>
        public static string Organization_Creation_Error_Statement {
            get {
                return ResourceManager.GetString("Organization_Creation_Error_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Organization Kind Already In Use..
        /// </summary>
        public static string Organization_IsMappedException_Statement {
            get {
                return ResourceManager.GetString("Organization_IsMappedException_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Not Saved.
        /// </summary>
        public static string Organization_IsMappedException_Title {
            get {
                return ResourceManager.GetString("Organization_IsMappedException_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For.
        /// </summary>
        public static string Organization_Rounds_Header_For {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_For", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval.
        /// </summary>
        public static string Organization_Rounds_Header_Interval {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Organization_Rounds_Header_Name {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prio.
        /// </summary>
        public static string Organization_Rounds_Header_Prio {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_Prio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reason.
        /// </summary>
        public static string Organization_Rounds_Header_Reason {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_Reason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset On Presence.
        /// </summary>
        public static string Organization_Rounds_Header_ResetOnPresence {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_ResetOnPresence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round For.
        /// </summary>
        public static string Organization_Rounds_Header_RoundFor {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_RoundFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round Interval.
        /// </summary>
        public static string Organization_Rounds_Header_RoundInterval {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_RoundInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round Name.
        /// </summary>
        public static string Organization_Rounds_Header_RoundName {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_RoundName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round Reason.
        /// </summary>
        public static string Organization_Rounds_Header_RoundReason {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_RoundReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round Role.
        /// </summary>
        public static string Organization_Rounds_Header_RoundRole {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_RoundRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Staff.
        /// </summary>
        public static string Organization_Rounds_Header_Staff {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_Staff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string Organization_Rounds_Header_State {
            get {
                return ResourceManager.GetString("Organization_Rounds_Header_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This organization already exists..
        /// </summary>
        public static string Organization_Units_Exists_Warning {
            get {
                return ResourceManager.GetString("Organization_Units_Exists_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could Not Save Your Changes. If This Problem Persists, Please Contact Your System Administrator.
        /// </summary>
        public static string Organization_Update_Error_Statement {
            get {
                return ResourceManager.GetString("Organization_Update_Error_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Information.
        /// </summary>
        public static string OrganizationCustomKinds_AddInformation_Header {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_AddInformation_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are You Sure You Want To Delete The Selected Custom Organization Kind?.
        /// </summary>
        public static string OrganizationCustomKinds_DeleteOrganizationCustomKind_Question {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_DeleteOrganizationCustomKind_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If Custom Organization Kind Is In Use By Any Organizations Then This Action Will Also Remove This x Custom Organization Kind From All In Use Organizations..
        /// </summary>
        public static string OrganizationCustomKinds_DeleteOrganizationCustomKind_Statement {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_DeleteOrganizationCustomKind_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Custom Organization Kind.
        /// </summary>
        public static string OrganizationCustomKinds_DeleteOrganizationCustomKind_Title {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_DeleteOrganizationCustomKind_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Information.
        /// </summary>
        public static string OrganizationCustomKinds_EditInformation_Header {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_EditInformation_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Custom Organization Kind To Be Deleted Is No Longer Available. It May Have Been Removed By Another User. Please Refresh The Search Results And Try Again..
        /// </summary>
        public static string OrganizationCustomKinds_External_Removal {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_External_Removal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Changes Have Been Saved Successfully. The Selected Organization Components Will Be Updated At The Next System Restart. Until Then, Some Changes May Not Be Visible In The Application..
        /// </summary>
        public static string OrganizationCustomKinds_Global_Update_Warning {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Global_Update_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item x Was Created Successfully..
        /// </summary>
        public static string OrganizationCustomKinds_Inserted_New_Record_To_Top_Of_List {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Inserted_New_Record_To_Top_Of_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Use.
        /// </summary>
        public static string OrganizationCustomKinds_InUse_Header {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_InUse_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Organization Kind Already Exists..
        /// </summary>
        public static string OrganizationCustomKinds_Name_Duplicate {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Name_Duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OrganizationCustomKinds_Name_Header {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Name_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Custom Organization Kind Is In Use By Organizations And Cannot Be Deleted. You Must Remove The Custom Organization Kind From All Organizations Before Deleting It..
        /// </summary>
        public static string OrganizationCustomKinds_Name_IsInUse_Was_Not_Deleted {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Name_IsInUse_Was_Not_Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name Must Not Exceed 50 Characters..
        /// </summary>
        public static string OrganizationCustomKinds_Name_Length_Error {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Name_Length_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name Is Required..
        /// </summary>
        public static string OrganizationCustomKinds_Name_Required {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Name_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected item was refreshed.
        /// </summary>
        public static string OrganizationCustomKinds_Search_Refresh {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Search_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string OrganizationCustomKinds_Search_RefreshButton {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_Search_RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Information.
        /// </summary>
        public static string OrganizationCustomKinds_View_Header {
            get {
                return ResourceManager.GetString("OrganizationCustomKinds_View_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizations.
        /// </summary>
        public static string Organizations {
            get {
                return ResourceManager.GetString("Organizations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device address for {departmentList} {(Department(s).}The organization cannot be deleted while this device is still in use..
        /// </summary>
        public static string Organizations_Add_DepartmentInUse_Statement {
            get {
                return ResourceManager.GetString("Organizations.Add.DepartmentInUse.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Department(s) Already In Use..
        /// </summary>
        public static string Organizations_Add_DepartmentInUse_Title {
            get {
                return ResourceManager.GetString("Organizations.Add.DepartmentInUse.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You Cannot Rename The Organization Kind On This Type Of Organization..
        /// </summary>
        public static string Organizations_Add_OrganizationKindMismatch_Statement {
            get {
                return ResourceManager.GetString("Organizations.Add.OrganizationKindMismatch.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Kind Mismatch..
        /// </summary>
        public static string Organizations_Add_OrganizationKindMismatch_Title {
            get {
                return ResourceManager.GetString("Organizations.Add.OrganizationKindMismatch.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alerts.
        /// </summary>
        public static string Organizations_Alerts {
            get {
                return ResourceManager.GetString("Organizations_Alerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comments.
        /// </summary>
        public static string Organizations_Comments {
            get {
                return ResourceManager.GetString("Organizations.Comments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In order to configure a module form you must select a module on this site and select which module you wish to configure form..
        /// </summary>
        public static string Organizations_ConfigureText {
            get {
                return ResourceManager.GetString("Organizations.ConfigureText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to delete the {selectedText}?.
        /// </summary>
        public static string Organizations_Confirmation_Delete_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.Delete.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the selected {selectedText} can result in irreversible data loss..
        /// </summary>
        public static string Organizations_Confirmation_Delete_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.Delete.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site or Organization Not Selected.
        /// </summary>
        public static string Organizations_Confirmation_Delete_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.Delete.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot Rename {selectedText}..
        /// </summary>
        public static string Organizations_Confirmation_NoRename_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.NoRename.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name Not Changed..
        /// </summary>
        public static string Organizations_Confirmation_NoRename_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.NoRename.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {selectedText} already exists. Would you like to overwrite the existing {selectedText} with the contence of the clipboard?.
        /// </summary>
        public static string Organizations_Confirmation_PasteRename_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.PasteRename.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the existing{selectedText} could result in irreversible data loss..
        /// </summary>
        public static string Organizations_Confirmation_PasteRename_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.PasteRename.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Name Detected..
        /// </summary>
        public static string Organizations_Confirmation_PasteRename_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.PasteRename.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Organization.
        /// </summary>
        public static string Organizations_CustomKind {
            get {
                return ResourceManager.GetString("Organizations.CustomKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device address for {departmentList} {(Department(s).}The organization cannot be deleted while this device is still in use..
        /// </summary>
        public static string Organizations_Delete_DeviceAddressInUse_Statement {
            get {
                return ResourceManager.GetString("Organizations.Delete.DeviceAddressInUse.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Department(s) Already In Use..
        /// </summary>
        public static string Organizations_Delete_DeviceAddressInUse_Title {
            get {
                return ResourceManager.GetString("Organizations.Delete.DeviceAddressInUse.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Departments.
        /// </summary>
        public static string Organizations_Departments {
            get {
                return ResourceManager.GetString("Organizations.Departments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Name And Kind.
        /// </summary>
        public static string Organizations_Information {
            get {
                return ResourceManager.GetString("Organizations.Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Organizations_Name {
            get {
                return ResourceManager.GetString("Organizations.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Name.
        /// </summary>
        public static string Organizations_Name_Watermark {
            get {
                return ResourceManager.GetString("Organizations.Name.Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string Organizations_Number {
            get {
                return ResourceManager.GetString("Organizations.Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string Organizations_Properties {
            get {
                return ResourceManager.GetString("Organizations.Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rounds.
        /// </summary>
        public static string Organizations_Rounds {
            get {
                return ResourceManager.GetString("Organizations_Rounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select an application from the left navigation pane.
        /// </summary>
        public static string Organizations_SelectAnApplicationText {
            get {
                return ResourceManager.GetString("Organizations.SelectAnApplicationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Kind.
        /// </summary>
        public static string Organizations_Type {
            get {
                return ResourceManager.GetString("Organizations.Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string Organizations_Units {
            get {
                return ResourceManager.GetString("Organizations.Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allowed.
        /// </summary>
        public static string PasswordPolicy_Allowed {
            get {
                return ResourceManager.GetString("PasswordPolicy_Allowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block User.
        /// </summary>
        public static string PasswordPolicy_BlockUser {
            get {
                return ResourceManager.GetString("PasswordPolicy_BlockUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After x Failed Attempts.
        /// </summary>
        public static string PasswordPolicy_BlockUserRow2 {
            get {
                return ResourceManager.GetString("PasswordPolicy_BlockUserRow2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Block.
        /// </summary>
        public static string PasswordPolicy_BlockUserTitle {
            get {
                return ResourceManager.GetString("PasswordPolicy_BlockUserTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do Not Block User.
        /// </summary>
        public static string PasswordPolicy_DoNotBlockUser {
            get {
                return ResourceManager.GetString("PasswordPolicy_DoNotBlockUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy.
        /// </summary>
        public static string PasswordPolicy_Header {
            get {
                return ResourceManager.GetString("PasswordPolicy_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower-Case Characters.
        /// </summary>
        public static string PasswordPolicy_LowercaseCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_LowercaseCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Length Of x.
        /// </summary>
        public static string PasswordPolicy_MinimumLength {
            get {
                return ResourceManager.GetString("PasswordPolicy_MinimumLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Allowed.
        /// </summary>
        public static string PasswordPolicy_NotAllowed {
            get {
                return ResourceManager.GetString("PasswordPolicy_NotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numeric Characters.
        /// </summary>
        public static string PasswordPolicy_NumericCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_NumericCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consecutive Character Occurences Of x Or Fewer.
        /// </summary>
        public static string PasswordPolicy_RepeatedCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_RepeatedCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required Character Types Of x.
        /// </summary>
        public static string PasswordPolicy_RequiredTypes {
            get {
                return ResourceManager.GetString("PasswordPolicy_RequiredTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequential Character Occurences  Of X Or Fewer.
        /// </summary>
        public static string PasswordPolicy_SequentialCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_SequentialCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Characters.
        /// </summary>
        public static string PasswordPolicy_SpecialCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_SpecialCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper-Case Characters.
        /// </summary>
        public static string PasswordPolicy_UppercaseCharacters {
            get {
                return ResourceManager.GetString("PasswordPolicy_UppercaseCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block Count.
        /// </summary>
        public static string PasswordPolicy_UserBlockTitle {
            get {
                return ResourceManager.GetString("PasswordPolicy_UserBlockTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: .
        /// </summary>
        public static string PopulateError {
            get {
                return ResourceManager.GetString("PopulateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result: .
        /// </summary>
        public static string PopulateResult {
            get {
                return ResourceManager.GetString("PopulateResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No result has occurred yet.
        /// </summary>
        public static string PopulateResultNone {
            get {
                return ResourceManager.GetString("PopulateResultNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populating database....
        /// </summary>
        public static string PopulateRunning {
            get {
                return ResourceManager.GetString("PopulateRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rounding Timer Cannot Be Started Until Staff Are Configured..
        /// </summary>
        public static string Rounding_Timer_No_Staff_Set {
            get {
                return ResourceManager.GetString("Rounding_Timer_No_Staff_Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rounding Timer Is Not Started..
        /// </summary>
        public static string Rounding_Timer_Not_Started {
            get {
                return ResourceManager.GetString("Rounding_Timer_Not_Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rounding Timer Started..
        /// </summary>
        public static string Rounding_Timer_Started {
            get {
                return ResourceManager.GetString("Rounding_Timer_Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badges Per Page.
        /// </summary>
        public static string RtlsBadge_BadgesPerPage {
            get {
                return ResourceManager.GetString("RtlsBadge.BadgesPerPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Numbers.
        /// </summary>
        public static string RtlsBadges_AddNumbers {
            get {
                return ResourceManager.GetString("RtlsBadges.AddNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string RtlsBadges_BadgeId {
            get {
                return ResourceManager.GetString("RtlsBadges.BadgeId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The badge number is the unique identifier of the badge..
        /// </summary>
        public static string RtlsBadges_BadgeId_Tooltip {
            get {
                return ResourceManager.GetString("RtlsBadges_BadgeId_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge number {number} is already in use, please select a different number..
        /// </summary>
        public static string RtlsBadges_BadgeNumberNotUniqueFault_Template {
            get {
                return ResourceManager.GetString("RtlsBadges.BadgeNumberNotUniqueFault_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized badge type label.
        /// </summary>
        public static string RtlsBadges_BadgeType {
            get {
                return ResourceManager.GetString("RtlsBadges.BadgeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The badge type describes the hardware model type. (Badges have different capabilities due to the hardware constraints).
        /// </summary>
        public static string RtlsBadges_BadgeType_Tooltip {
            get {
                return ResourceManager.GetString("RtlsBadges_BadgeType_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to delete the selected RTLS badge?.
        /// </summary>
        public static string RtlsBadges_DeleteBadge_Question {
            get {
                return ResourceManager.GetString("RtlsBadges.DeleteBadge.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your data will be removed completely from the database..
        /// </summary>
        public static string RtlsBadges_DeleteBadge_Statement {
            get {
                return ResourceManager.GetString("RtlsBadges.DeleteBadge.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Badge.
        /// </summary>
        public static string RtlsBadges_DeleteBadge_Title {
            get {
                return ResourceManager.GetString("RtlsBadges.DeleteBadge.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge/Person.
        /// </summary>
        public static string RtlsBadges_FirstName {
            get {
                return ResourceManager.GetString("RtlsBadges.FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTLS.
        /// </summary>
        public static string RtlsBadges_Header {
            get {
                return ResourceManager.GetString("RtlsBadges.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        public static string RtlsBadges_LastName {
            get {
                return ResourceManager.GetString("RtlsBadges.LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules.
        /// </summary>
        public static string RtlsBadges_Modules {
            get {
                return ResourceManager.GetString("RtlsBadges.Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 127.0.0.1.
        /// </summary>
        public static string Server_AddressWatermark {
            get {
                return ResourceManager.GetString("Server.AddressWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Server.
        /// </summary>
        public static string Server_AddServer {
            get {
                return ResourceManager.GetString("Server.AddServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Server_Cancel {
            get {
                return ResourceManager.GetString("Server.Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are You Sure You Want To Disconnect From This Database?.
        /// </summary>
        public static string Server_Confirmation_Disconnect_Question {
            get {
                return ResourceManager.GetString("Server_Confirmation_Disconnect_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You Will Be Returned To The Site Registration Page..
        /// </summary>
        public static string Server_Confirmation_Disconnect_Statement {
            get {
                return ResourceManager.GetString("Server_Confirmation_Disconnect_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect From Database.
        /// </summary>
        public static string Server_Confirmation_Disconnect_Title {
            get {
                return ResourceManager.GetString("Server_Confirmation_Disconnect_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect.
        /// </summary>
        public static string Server_Connect {
            get {
                return ResourceManager.GetString("Server.Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cores:.
        /// </summary>
        public static string Server_Cores {
            get {
                return ResourceManager.GetString("Server.Cores", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPU:.
        /// </summary>
        public static string Server_CPU {
            get {
                return ResourceManager.GetString("Server.CPU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string Server_Disconnect {
            get {
                return ResourceManager.GetString("Server.Disconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logical:.
        /// </summary>
        public static string Server_Logical {
            get {
                return ResourceManager.GetString("Server.Logical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OS:.
        /// </summary>
        public static string Server_OS {
            get {
                return ResourceManager.GetString("Server.OS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Physical Memory:.
        /// </summary>
        public static string Server_PhysicalMemory {
            get {
                return ResourceManager.GetString("Server.PhysicalMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1433.
        /// </summary>
        public static string Server_PortWatermark {
            get {
                return ResourceManager.GetString("Server.PortWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version:.
        /// </summary>
        public static string Server_Version {
            get {
                return ResourceManager.GetString("Server.Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show All.
        /// </summary>
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Information.
        /// </summary>
        public static string SimCardInformations_AddInformation_Header {
            get {
                return ResourceManager.GetString("SimCardInformations_AddInformation_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are You Sure You Want To Delete The Selected Sim Card Information?.
        /// </summary>
        public static string SimCardInformations_DeleteSimCardInformation_Question {
            get {
                return ResourceManager.GetString("SimCardInformations_DeleteSimCardInformation_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You Will Lose Any Changes You Have Made To This Sim Card Information. This Action Is Irreversible..
        /// </summary>
        public static string SimCardInformations_DeleteSimCardInformation_Statement {
            get {
                return ResourceManager.GetString("SimCardInformations_DeleteSimCardInformation_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Sim Card Information.
        /// </summary>
        public static string SimCardInformations_DeleteSimCardInformation_Title {
            get {
                return ResourceManager.GetString("SimCardInformations_DeleteSimCardInformation_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Sim Card Information Data Has Sufficiently Changed Since It Was Last Loaded To Warrant A Reload. All Changes To The Sim Card Information Data In This Current Editing Window Have Been Discarded. Please Open The Window Again To Modify The Refreshed Sim Card Information Data..
        /// </summary>
        public static string SimCardInformations_External_Changes {
            get {
                return ResourceManager.GetString("SimCardInformations_External_Changes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Sim Card Information To Be Deleted Is No Longer Available. It May Have Been Removed By Another User. Please Refresh The Sim Card Information List And Try Again..
        /// </summary>
        public static string SimCardInformations_External_Removal {
            get {
                return ResourceManager.GetString("SimCardInformations_External_Removal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sim Card Information With This Sim Card Identifier Already Exists..
        /// </summary>
        public static string SimCardInformations_Identifier_Duplicate {
            get {
                return ResourceManager.GetString("SimCardInformations_Identifier_Duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sim Card Identifier Must Be A Valid String..
        /// </summary>
        public static string SimCardInformations_Identifier_Format_Error {
            get {
                return ResourceManager.GetString("SimCardInformations_Identifier_Format_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sim Card Identifier.
        /// </summary>
        public static string SimCardInformations_Identifier_Header {
            get {
                return ResourceManager.GetString("SimCardInformations_Identifier_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sim Card Identifier Is Required..
        /// </summary>
        public static string SimCardInformations_Identifier_Required {
            get {
                return ResourceManager.GetString("SimCardInformations_Identifier_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item x Was Created Successfully..
        /// </summary>
        public static string SimCardInformations_Inserted_New_Record_To_Top_Of_List {
            get {
                return ResourceManager.GetString("SimCardInformations_Inserted_New_Record_To_Top_Of_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sim Card Information With This Phone Number Already Exists..
        /// </summary>
        public static string SimCardInformations_PhoneNumber_Duplicate {
            get {
                return ResourceManager.GetString("SimCardInformations_PhoneNumber_Duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Phone Number Does Not Match The Required Format. Allowed Characters Include Digits (0-9), Plus Sign (+), Hyphen (-), And Parentheses ()..
        /// </summary>
        public static string SimCardInformations_PhoneNumber_Format_Error {
            get {
                return ResourceManager.GetString("SimCardInformations_PhoneNumber_Format_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string SimCardInformations_PhoneNumber_Header {
            get {
                return ResourceManager.GetString("SimCardInformations_PhoneNumber_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number Is Required..
        /// </summary>
        public static string SimCardInformations_PhoneNumber_Required {
            get {
                return ResourceManager.GetString("SimCardInformations_PhoneNumber_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieved The First Page Ordered By Descending Creation Order..
        /// </summary>
        public static string SimCardInformations_Retrieved_The_First_Page_Ordered_By_Descending_Creation_Order {
            get {
                return ResourceManager.GetString("SimCardInformations_Retrieved_The_First_Page_Ordered_By_Descending_Creation_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected item was refreshed.
        /// </summary>
        public static string SimCardInformations_Search_Refresh {
            get {
                return ResourceManager.GetString("SimCardInformations_Search_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string SimCardInformations_Search_RefreshButton {
            get {
                return ResourceManager.GetString("SimCardInformations_Search_RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Information.
        /// </summary>
        public static string SimCardInformations_View_Header {
            get {
                return ResourceManager.GetString("SimCardInformations_View_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Site.
        /// </summary>
        public static string Site_AddSite {
            get {
                return ResourceManager.GetString("Site.AddSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Site_Cancel {
            get {
                return ResourceManager.GetString("Site.Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string Site_Comment {
            get {
                return ResourceManager.GetString("Site.Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string Site_Create {
            get {
                return ResourceManager.GetString("Site.Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Site_Name {
            get {
                return ResourceManager.GetString("Site.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm Server.
        /// </summary>
        public static string Site_Server {
            get {
                return ResourceManager.GetString("Site.Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Active Directory Connection.
        /// </summary>
        public static string Site_TestActiveDirectoryConnection {
            get {
                return ResourceManager.GetString("Site.TestActiveDirectoryConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string Site_Watermark {
            get {
                return ResourceManager.GetString("Site.Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Information.
        /// </summary>
        public static string SourceTopologyImport_Additional_Information {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Additional.Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Departments Have Units. No Additional Units Are Available..
        /// </summary>
        public static string SourceTopologyImport_All_Departments_Have_Units {
            get {
                return ResourceManager.GetString("SourceTopologyImport_All_Departments_Have_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belongs To Organization.
        /// </summary>
        public static string SourceTopologyImport_Belongs_To_Organization {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Belongs.To.Organization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Retrieving Locations From Generic External System..
        /// </summary>
        public static string SourceTopologyImport_Generic_Locations_Error_Statement {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Generic_Locations_Error_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generic External System Not Available.
        /// </summary>
        public static string SourceTopologyImport_Generic_Locations_Error_Title {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Generic_Locations_Error_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Locations Were Retrieved From The Generic External System..
        /// </summary>
        public static string SourceTopologyImport_Generic_Locations_Warning_Statement {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Generic_Locations_Warning_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Generic External System Locations To Import.
        /// </summary>
        public static string SourceTopologyImport_Generic_Locations_Warning_Title {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Generic_Locations_Warning_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services.
        /// </summary>
        public static string SourceTopologyImport_Header {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Locations.
        /// </summary>
        public static string SourceTopologyImport_Import_Locations_Button {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Import.Locations.Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import New Locations.
        /// </summary>
        public static string SourceTopologyImport_Import_Locations_Question {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Import.Locations.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///
        ///When Importing New Locations From External Systems It Is Important To Note That If Any Imported Locations Have Not Been Resolved With A Location Type, The Location Type For Those Locations Will Be Reset To The Application Wide Default Location Type Throughout All Units And The Application Will Automatically Attempt To Resolve Them Again..
        /// </summary>
        public static string SourceTopologyImport_Import_Locations_Statement {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Import.Locations.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import External System Locations.
        /// </summary>
        public static string SourceTopologyImport_Import_Locations_Title {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Import.Locations.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External System Or Sources That Have Already Had One Or More Imports..
        /// </summary>
        public static string SourceTopologyImport_Imported_Locations_In_Grey {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Imported.Locations.In.Grey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Locations Will Not Be Assigned A Unit Until The Import Tool Is Scheduled To Run. The Import Tool Normally Runs Hourly..
        /// </summary>
        public static string SourceTopologyImport_Location_Import_Note {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Location.Import.Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Locations From External System.
        /// </summary>
        public static string SourceTopologyImport_Location_Import_Title {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Location.Import.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previously Imported.
        /// </summary>
        public static string SourceTopologyImport_Location_Imported {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Location.Imported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {organizationNames} Already Contain The Selected External System Locations..
        /// </summary>
        public static string SourceTopologyImport_Organization_Contains_Imported_Locations_Warning {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Organization.Contains.Imported.Locations.Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization With This Name Does Not Exist..
        /// </summary>
        public static string SourceTopologyImport_Organizations_Not_Created_Warning {
            get {
                return ResourceManager.GetString("SourceTopologyImport.Organizations.Not.Created.Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Application Will Automatically Resolve Any Location That Don&apos;t Already Have A Location Type With The Default Location Type. You Can Change Or Add Location Types For Each Unit By Going To The Location Tab During Unit Maintenance, After The Import Has Completed..
        /// </summary>
        public static string SourceTopologyImport_TeleCare_Location_Import_Statement {
            get {
                return ResourceManager.GetString("SourceTopologyImport_TeleCare_Location_Import_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must first select at least one unit before setting a location type for a unit. You Can Change Or Add Location Types For Each Unit By Going To The Location Tab During Unit Maintenance, After The Import Has Completed..
        /// </summary>
        public static string SourceTopologyImport_Telligence_Location_Import_Statement {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Telligence_Location_Import_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External System Locations With An Unresolved Location Type When Imported Are Assigned The Unit&apos;s Default Location Type..
        /// </summary>
        public static string SourceTopologyImport_Yellow_Background_When_Location_Type_Is_Undefined {
            get {
                return ResourceManager.GetString("SourceTopologyImport_Yellow_Background_When_Location_Type_Is_Undefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users with the call id {CallId} already exist.
        /// </summary>
        public static string SyncActiveDirectoryUserImport_DeviceWithCallIdAlreadyExistInDatabase {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImport.DeviceWithCallIdAlreadyExistInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more assigned devices are already registered to a user..
        /// </summary>
        public static string SyncActiveDirectoryUserImport_ExtraDeviceAlreadyExistInDatabase {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImport.ExtraDeviceAlreadyExistInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user with the SID: {Sid} already exist.
        /// </summary>
        public static string SyncActiveDirectoryUserImport_SidAlreadyExistInDatabase {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImport.SidAlreadyExistInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user with the username: {Username} already exist.
        /// </summary>
        public static string SyncActiveDirectoryUserImport_UsernameAlreadyExistInDatabase {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImport.UsernameAlreadyExistInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user with the telephone number {CallId} already exist.
        /// </summary>
        public static string SyncActiveDirectoryUserImport_UserWithCallIdAlreadyExistInDatabase {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImport.UserWithCallIdAlreadyExistInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_Failed {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum number of licenses reached for type: {0}.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedDeviceTypeLicenseCountReached {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedDeviceTypeLicenseCountReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone number already in use.
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserCallIdAlreadyInUse {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserCallIdAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone number is reserved..
        /// </summary>
        public static string SyncActiveDirectoryUserImportStateModel_FailedUserCallIdCollideWithModulePrefix {
            get {
                return ResourceManager.GetString("SyncActiveDirectoryUserImportStateModel.FailedUserCallIdCollideWithModulePrefix", resourceCulture);
            }
        }
    }
}
