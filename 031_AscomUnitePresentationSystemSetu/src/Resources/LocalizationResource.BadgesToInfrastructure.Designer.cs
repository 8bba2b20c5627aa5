namespace Ascom.Unite.Presentation.SystemSetup.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class LocalizationResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Cannot open input file..
        /// </summary>
        public static string Badges_Import_Cannot_Open_Input_File {
            get {
                return ResourceManager.GetString("Badges_Import_Cannot_Open_Input_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are errors in the result file. Some records could not be imported..
        /// </summary>
        public static string Badges_Import_Errors_In_Result_File {
            get {
                return ResourceManager.GetString("Badges_Import_Errors_In_Result_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to importResult.
        /// </summary>
        public static string Badges_Import_Header {
            get {
                return ResourceManager.GetString("Badges_Import_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import took pto long, please check result file.
        /// </summary>
        public static string Badges_Import_Server_Timeout {
            get {
                return ResourceManager.GetString("Badges_Import_Server_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badges were imported successfully..
        /// </summary>
        public static string Badges_Import_Success {
            get {
                return ResourceManager.GetString("Badges_Import_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh List.
        /// </summary>
        public static string Badges_Search_Refresh {
            get {
                return ResourceManager.GetString("Badges_Search_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Badges_Search_RefreshButton {
            get {
                return ResourceManager.GetString("Badges_Search_RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Button_Add {
            get {
                return ResourceManager.GetString("Button.Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Button_AddDepartment {
            get {
                return ResourceManager.GetString("Button.AddDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add multiple.
        /// </summary>
        public static string Button_AddMultiple {
            get {
                return ResourceManager.GetString("Button.AddMultiple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add single.
        /// </summary>
        public static string Button_AddSingle {
            get {
                return ResourceManager.GetString("Button.AddSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button.Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel edit.
        /// </summary>
        public static string Button_CancelEdit {
            get {
                return ResourceManager.GetString("Button.CancelEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string Button_Copy {
            get {
                return ResourceManager.GetString("Button.Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        public static string Button_Cut {
            get {
                return ResourceManager.GetString("Button.Cut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Button_Delete {
            get {
                return ResourceManager.GetString("Button.Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device manager.
        /// </summary>
        public static string Button_DeviceManager {
            get {
                return ResourceManager.GetString("Button.DeviceManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string Button_Edit {
            get {
                return ResourceManager.GetString("Button.Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Button_Export {
            get {
                return ResourceManager.GetString("Button.Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string Button_Import {
            get {
                return ResourceManager.GetString("Button.Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        public static string Button_Paste {
            get {
                return ResourceManager.GetString("Button.Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Button_Refresh {
            get {
                return ResourceManager.GetString("Button.Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh all.
        /// </summary>
        public static string Button_RefreshAll {
            get {
                return ResourceManager.GetString("Button.RefreshAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolve.
        /// </summary>
        public static string Button_Resolve {
            get {
                return ResourceManager.GetString("Button.Resolve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Button_Save {
            get {
                return ResourceManager.GetString("Button.Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save all.
        /// </summary>
        public static string Button_SaveAll {
            get {
                return ResourceManager.GetString("Button.SaveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send test message.
        /// </summary>
        public static string Button_SendTestMessage {
            get {
                return ResourceManager.GetString("Button.SendTestMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize.
        /// </summary>
        public static string Button_Synchronize {
            get {
                return ResourceManager.GetString("Button.Synchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category cannot be deleted or client IP updated because IP address is not allowed by IP filter list..
        /// </summary>
        public static string Categories_CategoryIpAddressNotAllowedServiceFault_Message {
            get {
                return ResourceManager.GetString("Categories.CategoryIpAddressNotAllowedServiceFault.Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Statement.
        /// </summary>
        public static string Categories_Information_MaxNoCompositeParts_Statement {
            get {
                return ResourceManager.GetString("Categories.Information.MaxNoCompositeParts.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string Categories_Information_MaxNoCompositeParts_Title {
            get {
                return ResourceManager.GetString("Categories.Information.MaxNoCompositeParts.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP.
        /// </summary>
        public static string Categories_IP {
            get {
                return ResourceManager.GetString("Categories.IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Categories_Name {
            get {
                return ResourceManager.GetString("Categories.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service.
        /// </summary>
        public static string Categories_Service {
            get {
                return ResourceManager.GetString("Categories.Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service extension.
        /// </summary>
        public static string Categories_ServiceExtention {
            get {
                return ResourceManager.GetString("Categories.ServiceExtention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete?
        /// </summary>
        public static string Category_Confirmation_Delete_Question {
            get {
                return ResourceManager.GetString("Category.Confirmation.Delete.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the category &apos;{0}&apos;?.
        /// </summary>
        public static string Category_Confirmation_Delete_StatementTemplate {
            get {
                return ResourceManager.GetString("Category.Confirmation.Delete.StatementTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm deletion.
        /// </summary>
        public static string Category_Confirmation_Delete_Title {
            get {
                return ResourceManager.GetString("Category.Confirmation.Delete.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string Confirmation_No {
            get {
                return ResourceManager.GetString("Confirmation.No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Confirmation_OK {
            get {
                return ResourceManager.GetString("Confirmation.OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Confirmation_Yes {
            get {
                return ResourceManager.GetString("Confirmation.Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete?.
        /// </summary>
        public static string DeviceAddress_Confirmation_DeleteNumber_Question {
            get {
                return ResourceManager.GetString("DeviceAddress.Confirmation.DeleteNumber.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;?.
        /// </summary>
        public static string DeviceAddress_Confirmation_DeleteNumber_StatementEnd {
            get {
                return ResourceManager.GetString("DeviceAddress.Confirmation.DeleteNumber.StatementEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the number &apos;.
        /// </summary>
        public static string DeviceAddress_Confirmation_DeleteNumber_StatementStart {
            get {
                return ResourceManager.GetString("DeviceAddress.Confirmation.DeleteNumber.StatementStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm devices number addition.
        /// </summary>
        public static string DeviceAddress_Confirmation_DeleteNumber_Title {
            get {
                return ResourceManager.GetString("DeviceAddress.Confirmation.DeleteNumber.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , and {0} more ....
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_AndXMore_Template {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.AndXMore_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , number already exists..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DeviceAddressNotUniqueFault_Template {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.DeviceAddressNotUniqueFault_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID pattern not valid. Some number pattern only allow one device ID..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdCountError {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdCountError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID numbers like 123 or X123 or M51. Letter is allowed only if one is specified as a placeholder in the number pattern..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdDescription {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , Device ID already exists..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdentifiersNotUniqueFault_Template {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdentifiersNotUniqueFault_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID pattern cannot be empty. Some number pattern only allow one device ID..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdPatternEmptyError {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_AddDeviceAddress_DeviceIdPatternEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicates found in specified devices IDs, devices IDs must be unique..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_DuplicatesFound {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.DuplicatesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Number pattern not valid, see tooltip..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_InvalidPattern {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.InvalidPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specified number pattern results in more than 100 numbers to be created. Please try pattern with less numbers in total..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_MaxNumbersExceeded {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.MaxNumbersExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication between system and module failed..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_ModuleCommunicationServiceFault {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.ModuleCommunicationServiceFault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern must be a Dect number. Ex: X1001, M5001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionDectField {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.NumberDescriptionDectField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern must be a Myco number. Ex: X1001, M5001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionMycoField {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionMycoField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern must be a OAP number. Ex: X1001, M5001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionOapField {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.NumberDescriptionOapField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern must be a S900 number. Ex: X1001, M5001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionS900Field {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.NumberDescriptionS900Field", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern must be a Wlan number. Ex: X1001, M5001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberDescriptionWlanField {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.NumberDescriptionWlanField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern cannot be empty..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_NumberPatternEmptyError {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.NumberPatternEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It was not possible to create the requested device addresses..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_Unknown_Error {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.Unknown_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Number pattern cannot contain more than 19 placeholder digits for a number..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_XHasMoreThan19Digits {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.XHasMoreThan19Digits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Number pattern not valid. From number cannot be greater than to number..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_XIsLargerThanY {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.XIsLargerThanY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Number pattern not valid. From and to numbers must be of equal length..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_XIsLongerThanY {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.XIsLongerThanY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}Number pattern is not valid. Ex: X1001, 17001  etc..
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddDeviceAddress_XIsNotANumber {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddDeviceAddress.XIsNotANumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add numbers.
        /// </summary>
        public static string DeviceAddress_NumberPlan_AddNumbers {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.AddNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belongs to.
        /// </summary>
        public static string DeviceAddress_NumberPlan_BelongsTo {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.BelongsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belongs to section.
        /// </summary>
        public static string DeviceAddress_NumberPlan_BelongsToTitle {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.BelongsToTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device base type.
        /// </summary>
        public static string DeviceAddress_NumberPlan_DeviceBaseType {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.DeviceBaseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID.
        /// </summary>
        public static string DeviceAddress_NumberPlan_DeviceId {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.DeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID pattern.
        /// </summary>
        public static string DeviceAddress_NumberPlan_DeviceIds {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.DeviceIds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Used for selecting Device ID index, ex: Enter 1001 or X1001 to replace X by numbers form 1001 to 1099..
        /// </summary>
        public static string DeviceAddress_NumberPlan_DeviceIdsTooltip {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.DeviceIdsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device type.
        /// </summary>
        public static string DeviceAddress_NumberPlan_DeviceType {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.DeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed.
        /// </summary>
        public static string DeviceAddress_NumberPlan_Fixed {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_Fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Functional number.
        /// </summary>
        public static string DeviceAddress_NumberPlan_FunctionalNumber {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.FunctionalNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number plan.
        /// </summary>
        public static string DeviceAddress_NumberPlan_Header {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messaging number.
        /// </summary>
        public static string DeviceAddress_NumberPlan_MessagingNumber {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.MessagingNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module.
        /// </summary>
        public static string DeviceAddress_NumberPlan_Module {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string DeviceAddress_NumberPlan_Number {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number address.
        /// </summary>
        public static string DeviceAddress_NumberPlan_NumberAddress {
            get {
                return ResourceManager.GetString("DeviceAddress_NumberPlan_NumberAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number pattern.
        /// </summary>
        public static string DeviceAddress_NumberPlan_Numbers {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.Numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbers per page.
        /// </summary>
        public static string DeviceAddress_NumberPlan_NumbersPerPage {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.NumbersPerPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X denotes a placeholder for digits. M denotes a placeholder for digits in the messaging number pattern, it can only be entered once!.
        /// </summary>
        public static string DeviceAddress_NumberPlan_NumbersTooltip {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.NumbersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number type.
        /// </summary>
        public static string DeviceAddress_NumberPlan_NumberType {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.NumberType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Personal number.
        /// </summary>
        public static string DeviceAddress_NumberPlan_PersonalNumber {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.PersonalNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared number.
        /// </summary>
        public static string DeviceAddress_NumberPlan_SharedNumber {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.SharedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared phone.
        /// </summary>
        public static string DeviceAddress_NumberPlan_SharedPhone {
            get {
                return ResourceManager.GetString("DeviceAddress.NumberPlan.SharedPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} numbers created..
        /// </summary>
        public static string DeviceAddress_Numbers_Created_Message {
            get {
                return ResourceManager.GetString("DeviceAddress_Numbers_Created_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh List.
        /// </summary>
        public static string DeviceAddress_Search_Refresh {
            get {
                return ResourceManager.GetString("DeviceAddress_Search_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string DeviceAddress_Search_RefreshButton {
            get {
                return ResourceManager.GetString("DeviceAddress_Search_RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Showing matching numbers for number pattern &apos;.
        /// </summary>
        public static string DeviceAddress_Show_Matching_Filters_Message {
            get {
                return ResourceManager.GetString("DeviceAddress_Show_Matching_Filters_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total number of matching numbers.
        /// </summary>
        public static string DeviceAddress_Show_Matching_Message {
            get {
                return ResourceManager.GetString("DeviceAddress_Show_Matching_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to start device manager application, cannot find application in the system. Please contact your system administrator..
        /// </summary>
        public static string DeviceAddressViewModel_CannotStartDeviceManager_Statement {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_CannotStartDeviceManager_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot find device manager application.
        /// </summary>
        public static string DeviceAddressViewModel_CannotStartDeviceManager_Title {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_CannotStartDeviceManager_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number &apos;{0}&apos; cannot be deleted because it is in use by a connector..
        /// </summary>
        public static string DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number &apos;{0}&apos; is already used by messaging groups and cannot be deleted..
        /// </summary>
        public static string DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messaging groups used by &apos;{0}&apos;: &apos;{1}&apos;.
        /// </summary>
        public static string DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup_WithDetails {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup_WithDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number &apos;{0}&apos; is set as main device for user &apos;{1}, {2}&apos; and cannot be deleted..
        /// </summary>
        public static string DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_UserMainDevice {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_UserMainDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events are not sent to the server. Setting &apos;Active server node&apos; is missing..
        /// </summary>
        public static string DeviceAddressViewModel_DeviceManager_ActiveServerNode_Setting_Missing_Tooltip {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeviceManager_ActiveServerNode_Setting_Missing_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No host assigned yet..
        /// </summary>
        public static string DeviceAddressViewModel_DeviceManager_No_Host_Tooltip {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeviceManager_No_Host_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UCX devices do not support events.
        /// </summary>
        public static string DeviceAddressViewModel_DeviceManager_UCX_Tooltip {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeviceManager_UCX_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPS devices do not support events.
        /// </summary>
        public static string DeviceAddressViewModel_DeviceManager_UPS_Tooltip {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_DeviceManager_UPS_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System has reached maximum registered device count (e.g. badge count problem). To solve the problem, unused devices are to be disabled or deleted from database..
        /// </summary>
        public static string DeviceAddressViewModel_LicenseValidationFault_Count {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_LicenseValidationFault_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System has reached maximum registered device count. To solve the problem, unused devices are to be disabled or deleted from database.
        ///If you do this and the problem persists, it is likely that your license is either outdated or defective..
        /// </summary>
        public static string DeviceAddressViewModel_LicenseValidationFault_General {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_LicenseValidationFault_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number could not be saved. Communication with the module was not successful..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleCommunicationServiceFault {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleCommunicationServiceFault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of licensed location devices Badges has been reached.
        ///Please contact Unite vendor to get information how to increase the limit of badges in the license..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleOperationServiceFault_CapacityLimitReached {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleOperationServiceFault_CapacityLimitReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during storage of badges..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleOperationServiceFault_Generic {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleOperationServiceFault_Generic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An internal error occurred when validating integrity. Please contact the support..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleOperationServiceFault_InternalError {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleOperationServiceFault_InternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The badge exists already..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleOperationServiceFault_ItemExists {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleOperationServiceFault_ItemExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badges are only to be stored in one module..
        /// </summary>
        public static string DeviceAddressViewModel_ModuleOperationServiceFault_OtherConnected {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_ModuleOperationServiceFault_OtherConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number could not be saved. This phone number is not linked to your organization..
        /// </summary>
        public static string DeviceAddressViewModel_OrganizationScopeServiceFault_General {
            get {
                return ResourceManager.GetString("DeviceAddressViewModel_OrganizationScopeServiceFault_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cellular numbers.
        /// </summary>
        public static string DeviceNavigation_Cellular_Numbers {
            get {
                return ResourceManager.GetString("DeviceNavigation_Cellular_Numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device information.
        /// </summary>
        public static string DeviceNavigation_Device_Information {
            get {
                return ResourceManager.GetString("DeviceNavigation_Device_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device types.
        /// </summary>
        public static string DeviceNavigation_DeviceTypes {
            get {
                return ResourceManager.GetString("DeviceNavigation.DeviceTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate numbers.
        /// </summary>
        public static string DeviceNavigation_MigrateNumbers {
            get {
                return ResourceManager.GetString("DeviceNavigation.MigrateNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number plan.
        /// </summary>
        public static string DeviceNavigation_NumberPlan {
            get {
                return ResourceManager.GetString("DeviceNavigation.NumberPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTLS badges.
        /// </summary>
        public static string DeviceNavigation_RtlsBadges {
            get {
                return ResourceManager.GetString("DeviceNavigation.RtlsBadges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete?.
        /// </summary>
        public static string DeviceType_Confirmation_Delete_Question {
            get {
                return ResourceManager.GetString("DeviceType.Confirmation.Delete.Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the DeviceType &apos;{0}&apos;?.
        /// </summary>
        public static string DeviceType_Confirmation_Delete_StatementTemplate {
            get {
                return ResourceManager.GetString("DeviceType.Confirmation.Delete.StatementTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm deletion.
        /// </summary>
        public static string DeviceType_Confirmation_Delete_Title {
            get {
                return ResourceManager.GetString("DeviceType.Confirmation.Delete.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device type cannot be deleted. That device type is currently in use..
        /// </summary>
        public static string DeviceType_Delete_Error_DeviceInUse {
            get {
                return ResourceManager.GetString("DeviceType.Delete.Error.DeviceInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device type.
        /// </summary>
        public static string DeviceTypeWithCategories_Title {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategories.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This device type does not have a category assigned.
        ///In order to create a device, it needs to have at least one.
        ///In the &apos;Service assignment&apos; view you can assign a category..
        /// </summary>
        public static string DeviceTypeWithCategoriesEmpty {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoriesEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no module that is capable and installed that presents all the categories of device type &apos;{0}&apos;. Please check which modules presents these categories..
        /// </summary>
        public static string DeviceTypeWithCategoriesNoSuitableServiceError {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoriesNoSuitableServiceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all categories for device type &apos;{0}&apos; are presented by the same module, therefore it is not possible to create a device of this type..
        /// </summary>
        public static string DeviceTypeWithCategoriesNoSuitableServicesError {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoriesNoSuitableServicesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please check the DeviceType, none of the presenting modules support SharedWithDeviceExtensions..
        /// </summary>
        public static string DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Statement {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module does not support SharedWithDeviceExtensions.
        /// </summary>
        public static string DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Title {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create device types.
        /// </summary>
        public static string DeviceTypeWithCategoryUnableToCreateErrorTitle {
            get {
                return ResourceManager.GetString("DeviceTypeWithCategoryUnableToCreateErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number is not allocated..
        /// </summary>
        public static string DisconnectedDeviceAddress {
            get {
                return ResourceManager.GetString("DisconnectedDeviceAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Directory.
        /// </summary>
        public static string DomainType_ActiveDirectory {
            get {
                return ResourceManager.GetString("DomainType_ActiveDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Directory LightweightDirectoryServices.
        /// </summary>
        public static string DomainType_ActiveDirectoryLightweightDirectoryServices {
            get {
                return ResourceManager.GetString("DomainType_ActiveDirectoryLightweightDirectoryServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Directory on machine.
        /// </summary>
        public static string DomainType_ActiveDirectoryMachine {
            get {
                return ResourceManager.GetString("DomainType_ActiveDirectoryMachine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SCIM.
        /// </summary>
        public static string DomainType_SCIM {
            get {
                return ResourceManager.GetString("DomainType_SCIM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error_Title {
            get {
                return ResourceManager.GetString("Error_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string FileImport_Button_Export {
            get {
                return ResourceManager.GetString("FileImport.Button.Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string FileImport_Button_Import {
            get {
                return ResourceManager.GetString("FileImport.Button.Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable get all imported badges because the amount has exceeded the limit that allows a view to handle. The badges has been imported, but they will first be shown in the view after you have refreshed its content further down..
        /// </summary>
        public static string Information_NoPaging_Statement {
            get {
                return ResourceManager.GetString("Information.NoPaging.Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        public static string Information_NoPaging_Title {
            get {
                return ResourceManager.GetString("Information.NoPaging.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Directory.
        /// </summary>
        public static string Infrastructure_ActiveDirectory {
            get {
                return ResourceManager.GetString("Infrastructure_ActiveDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity viewer.
        /// </summary>
        public static string Infrastructure_ActivityViewer {
            get {
                return ResourceManager.GetString("Infrastructure.ActivityViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Infrastructure_AddCompositeCategoryButton {
            get {
                return ResourceManager.GetString("Infrastructure_AddCompositeCategoryButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add from list.
        /// </summary>
        public static string Infrastructure_AddFromList {
            get {
                return ResourceManager.GetString("Infrastructure.AddFromList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click Browse to locate the module .Zip file and follow the instructions in the Setup Wizard..
        /// </summary>
        public static string Infrastructure_AddModuleLeft {
            get {
                return ResourceManager.GetString("Infrastructure.AddModuleLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add module manually.
        /// </summary>
        public static string Infrastructure_AddModuleManually {
            get {
                return ResourceManager.GetString("Infrastructure.AddModuleManually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is possible to manually add a module , in case for ex. that the Unite Module Städ can&apos;t be located..
        /// </summary>
        public static string Infrastructure_AddModuleWatermark {
            get {
                return ResourceManager.GetString("Infrastructure.AddModuleWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API.
        /// </summary>
        public static string Infrastructure_APIs {
            get {
                return ResourceManager.GetString("Infrastructure.APIs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module is not Digitally Signed.
        /// </summary>
        public static string Infrastructure_BadModuleKeyFile_Title {
            get {
                return ResourceManager.GetString("Infrastructure_BadModuleKeyFile_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content in Public Key-File is not correct..
        /// </summary>
        public static string Infrastructure_BadModuleKeyFileContect_Statement {
            get {
                return ResourceManager.GetString("Infrastructure_BadModuleKeyFileContect_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The module binaries are not Digitally Signed correctly. You can&apos;t install this module..
        /// </summary>
        public static string Infrastructure_BadModuleKeySignature_Statement {
            get {
                return ResourceManager.GetString("Infrastructure_BadModuleKeySignature_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Broadcast.
        /// </summary>
        public static string Infrastructure_BroadCast {
            get {
                return ResourceManager.GetString("Infrastructure.BroadCast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category in use.
        /// </summary>
        public static string Infrastructure_CategoryInUseErrorMessage {
            get {
                return ResourceManager.GetString("Infrastructure_CategoryInUseErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Infrastructure_CategoryInUseErrorTitle {
            get {
                return ResourceManager.GetString("Infrastructure_CategoryInUseErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category name.
        /// </summary>
        public static string Infrastructure_CategoryName {
            get {
                return ResourceManager.GetString("Infrastructure.CategoryName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category name cannot be empty..
        /// </summary>
        public static string Infrastructure_CategoryName_CannotBeEmpty {
            get {
                return ResourceManager.GetString("Infrastructure_CategoryName_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category name cannot be longer than 255 characters..
        /// </summary>
        public static string Infrastructure_CategoryName_CannotBeLongerThan255 {
            get {
                return ResourceManager.GetString("Infrastructure_CategoryName_CannotBeLongerThan255", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category name must be unique..
        /// </summary>
        public static string Infrastructure_CategoryName_IsNotUnique {
            get {
                return ResourceManager.GetString("Infrastructure_CategoryName_IsNotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        public static string Infrastructure_CustomerName {
            get {
                return ResourceManager.GetString("Infrastructure.CustomerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string Infrastructure_DataSyncConfiguration {
            get {
                return ResourceManager.GetString("Infrastructure.DataSyncConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string Infrastructure_Details {
            get {
                return ResourceManager.GetString("Infrastructure.Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static string Infrastructure_Domain {
            get {
                return ResourceManager.GetString("Infrastructure_Domain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain-container.
        /// </summary>
        public static string Infrastructure_DomainContainer {
            get {
                return ResourceManager.GetString("Infrastructure_DomainContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain type.
        /// </summary>
        public static string Infrastructure_DomainType {
            get {
                return ResourceManager.GetString("Infrastructure_DomainType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapped user can be impersonated.
        /// </summary>
        public static string Infrastructure_EnableImpersonation {
            get {
                return ResourceManager.GetString("Infrastructure_EnableImpersonation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forwarding address.
        /// </summary>
        public static string Infrastructure_ForwardingAddress {
            get {
                return ResourceManager.GetString("Infrastructure_ForwardingAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hostname.
        /// </summary>
        public static string Infrastructure_HostName {
            get {
                return ResourceManager.GetString("Infrastructure.HostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import failed - CallId was empty or whitespace..
        /// </summary>
        public static string Infrastructure_Import_CallIdIsWhitespaceOrEmptyServiceFault_Message {
            get {
                return ResourceManager.GetString("Infrastructure.Import.CallIdIsWhitespaceOrEmptyServiceFault.Message", resourceCulture);
            }
        }
    }
}
