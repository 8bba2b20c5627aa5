namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources {
    /// <summary>
    ///   En klass med starkt typ för att söka efter lokaliserade strängar etc.
    /// </summary>
    // Den här klassen har genererats automatiskt av StronglyTypedResourceBuilder
    // -klass via ett verktyg som t.ex. ResGen eller Visual Studio.
    // För att lägga till eller ta bort en medlem ska du redigera .ResX-filen och sedan starta om ResGen
    // med parametern /str eller återskapa VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationResource() {
        }
        
        /// <summary>
        ///   Returnerar cachelagrad ResourceManager-instans som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources.LocalizationResource", typeof(LocalizationResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Skriver över aktuell tråds CurrentUICulture-egenskap för alla
        ///   resurshämtningar som använder den här starkt typade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AssignmentArea_of_Selected_Unit_Removed_Statement {
            get {
                return ResourceManager.GetString("AssignmentArea_of_Selected_Unit_Removed_Statement", resourceCulture);
            }
        }
        
        internal static string AssignmentArea_of_Selected_Unit_Removed_Title {
            get {
                return ResourceManager.GetString("AssignmentArea_of_Selected_Unit_Removed_Title", resourceCulture);
            }
        }
        
        internal static string Error_Title {
            get {
                return ResourceManager.GetString("Error_Title", resourceCulture);
            }
        }
        
        internal static string MessagingGroups_CallIdOccupiedByMessagingGroupServiceFault_Statement {
            get {
                return ResourceManager.GetString("MessagingGroups_CallIdOccupiedByMessagingGroupServiceFault_Statement", resourceCulture);
            }
        }
        
        internal static string MessagingGroups_CallIdOccupiedByUserServiceFault_Statement {
            get {
                return ResourceManager.GetString("MessagingGroups_CallIdOccupiedByUserServiceFault_Statement", resourceCulture);
            }
        }
        
        internal static string Navigation_To_Assignment_Header {
            get {
                return ResourceManager.GetString("Navigation_To_Assignment_Header", resourceCulture);
            }
        }
        
        internal static string Navigation_To_Scheduling_Header {
            get {
                return ResourceManager.GetString("Navigation_To_Scheduling_Header", resourceCulture);
            }
        }
        
        internal static string Organizations_ActivateOrganization {
            get {
                return ResourceManager.GetString("Organizations_ActivateOrganization", resourceCulture);
            }
        }
        
        internal static string Organizations_Apply {
            get {
                return ResourceManager.GetString("Organizations_Apply", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentRoles {
            get {
                return ResourceManager.GetString("Organizations.AssignmentRoles", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_Change_Question {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.Change.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_Change_Statement {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.Change.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_Change_Title {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.Change.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_EventBased {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.EventBased", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_NoClient {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.NoClient", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_RoleBased {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.RoleBased", resourceCulture);
            }
        }
        
        internal static string Organizations_AssignmentType_RoleBasedV2 {
            get {
                return ResourceManager.GetString("Organizations.AssignmentType.RoleBasedV2", resourceCulture);
            }
        }
        
        internal static string Organizations_Cancel {
            get {
                return ResourceManager.GetString("Organizations_Cancel", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_AddTemplate_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.AddTemplate.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_AddTemplate_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.AddTemplate.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_AddTemplate_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.AddTemplate.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_CopyTemplate_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.CopyTemplate.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_CopyTemplate_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.CopyTemplate.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_CopyTemplate_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.CopyTemplate.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeactivateDayOfRule_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeactivateDayOfRule.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteRule_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteRule.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteRule_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteRule.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteRule_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteRule.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTeam_Error_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTeam.Error.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTeam_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTeam.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTeam_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTeam.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTeam_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTeam.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Static_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Static.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Static_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Static.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Static_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Static.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_DeleteTemplate_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.DeleteTemplate.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_RemoveAlarm_ErrorMessage {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.RemoveAlarm.ErrorMessage", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_RemoveAlarm_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.RemoveAlarm.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_RemoveAlarm_RolesInUse_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.RemoveAlarm.RolesInUse.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_RemoveAlarm_Statement {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.RemoveAlarm.Statement", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_RemoveAlarm_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.RemoveAlarm.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_UpdateRule_Question {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.UpdateRule.Question", resourceCulture);
            }
        }
        
        internal static string Organizations_Confirmation_UpdateRule_Title {
            get {
                return ResourceManager.GetString("Organizations.Confirmation.UpdateRule.Title", resourceCulture);
            }
        }
        
        internal static string Organizations_EventAssignments {
            get {
                return ResourceManager.GetString("Organizations.EventAssignments", resourceCulture);
            }
        }
        
        internal static string Organizations_EventLevels {
            get {
                return ResourceManager.GetString("Organizations_EventLevels", resourceCulture);
            }
        }
        
        internal static string Organizations_FixedAssignments {
            get {
                return ResourceManager.GetString("Organizations.FixedAssignments", resourceCulture);
            }
        }
        
        internal static string Organizations_GeneralRoles {
            get {
                return ResourceManager.GetString("Organizations.GeneralRoles", resourceCulture);
            }
        }
        
        internal static string Organizations_GeneralSettings {
            get {
                return ResourceManager.GetString("Organizations.GeneralSettings", resourceCulture);
            }
        }
        
        internal static string Organizations_OtherSettings {
            get {
                return ResourceManager.GetString("Organizations.OtherSettings", resourceCulture);
            }
        }
        
        internal static string Organizations_RoleBasedTeams_Tab {
            get {
                return ResourceManager.GetString("Organizations_RoleBasedTeams_Tab", resourceCulture);
            }
        }
        
        internal static string Organizations_RoleBasedZones_Tab {
            get {
                return ResourceManager.GetString("Organizations_RoleBasedZones_Tab", resourceCulture);
            }
        }
        
        internal static string Organizations_SelectUnit {
            get {
                return ResourceManager.GetString("Organizations_SelectUnit", resourceCulture);
            }
        }
        
        internal static string Organizations_Shifts {
            get {
                return ResourceManager.GetString("Organizations.Shifts", resourceCulture);
            }
        }
        
        internal static string Organizations_StatusNotificationsSettings {
            get {
                return ResourceManager.GetString("Organizations.StatusNotificationsSettings", resourceCulture);
            }
        }
        
        internal static string OrganizationSelectorView_SelectedUnit {
            get {
                return ResourceManager.GetString("OrganizationSelectorView_SelectedUnit", resourceCulture);
            }
        }
        
        internal static string OrganizationSelectorView_SelectUnit {
            get {
                return ResourceManager.GetString("OrganizationSelectorView_SelectUnit", resourceCulture);
            }
        }
        
        internal static string PatientAssignment_Information_IntegrationEventsChanged_Statement {
            get {
                return ResourceManager.GetString("PatientAssignment_Information_IntegrationEventsChanged_Statement", resourceCulture);
            }
        }
        
        internal static string PatientAssignment_Information_IntegrationEventsChanged_Title {
            get {
                return ResourceManager.GetString("PatientAssignment_Information_IntegrationEventsChanged_Title", resourceCulture);
            }
        }
        
        internal static string Predefined_ShiftSelector_Active {
            get {
                return ResourceManager.GetString("Predefined_ShiftSelector_Active", resourceCulture);
            }
        }
        
        internal static string Settings_ActivateShift_Error_Text {
            get {
                return ResourceManager.GetString("Settings_ActivateShift_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_ActivateShift_Error_Title {
            get {
                return ResourceManager.GetString("Settings_ActivateShift_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_AutoActivateShift_Error_Text {
            get {
                return ResourceManager.GetString("Settings_AutoActivateShift_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_AutoShiftStartDisabled_Tooltip {
            get {
                return ResourceManager.GetString("Settings_AutoShiftStartDisabled_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_AutoShiftStartEnabled_Tooltip {
            get {
                return ResourceManager.GetString("Settings_AutoShiftStartEnabled_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Confirmation_Question {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Confirmation_Question", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Confirmation_Stmt {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Confirmation_Stmt", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Confirmation_Title {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Confirmation_Title", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Error_Message {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Error_Message", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Error_Title {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Success_Message {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Success_Message", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Success_Message_NoneFound {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Success_Message_NoneFound", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Success_Message_OneFound {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Success_Message_OneFound", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Success_Title {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Success_Title", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Text {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Text", resourceCulture);
            }
        }
        
        internal static string Settings_ClearPastShifts_Tooltip {
            get {
                return ResourceManager.GetString("Settings_ClearPastShifts_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_CopyRolesAndRedirectionChainsFromOtherUnit_Header {
            get {
                return ResourceManager.GetString("Settings_CopyRolesAndRedirectionChainsFromOtherUnit_Header", resourceCulture);
            }
        }
        
        internal static string Settings_CopyRolesAndRedirectionChainsFromOtherUnit_Tooltip {
            get {
                return ResourceManager.GetString("Settings_CopyRolesAndRedirectionChainsFromOtherUnit_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_CopyRolesFromOtherOrganization_Header {
            get {
                return ResourceManager.GetString("Settings_CopyRolesFromOtherOrganization_Header", resourceCulture);
            }
        }
        
        internal static string Settings_CopyRolesFromOtherOrganization_Tooltip {
            get {
                return ResourceManager.GetString("Settings_CopyRolesFromOtherOrganization_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_CopyShiftTemplatesFromOtherUnit_Header {
            get {
                return ResourceManager.GetString("Settings_CopyShiftTemplatesFromOtherUnit_Header", resourceCulture);
            }
        }
        
        internal static string Settings_CopyShiftTemplatesFromOtherUnit_Tooltip {
            get {
                return ResourceManager.GetString("Settings_CopyShiftTemplatesFromOtherUnit_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_LicenseError_Message {
            get {
                return ResourceManager.GetString("Settings_LicenseError_Message", resourceCulture);
            }
        }
        
        internal static string Settings_LicenseError_Title {
            get {
                return ResourceManager.GetString("Settings_LicenseError_Title", resourceCulture);
            }
        }
        
        internal static string Settings_LoadEvents_Error_Text {
            get {
                return ResourceManager.GetString("Settings_LoadEvents_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_LoadEvents_Error_Title {
            get {
                return ResourceManager.GetString("Settings_LoadEvents_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_ManualShiftTemplateCreation_Header {
            get {
                return ResourceManager.GetString("Settings_ManualShiftTemplateCreation_Header", resourceCulture);
            }
        }
        
        internal static string Settings_ManualShiftTemplateCreation_Tooltip {
            get {
                return ResourceManager.GetString("Settings_ManualShiftTemplateCreation_Tooltip", resourceCulture);
            }
        }
        
        internal static string Settings_Move_Role_Down {
            get {
                return ResourceManager.GetString("Settings_Move_Role_Down", resourceCulture);
            }
        }
        
        internal static string Settings_Move_Role_Up {
            get {
                return ResourceManager.GetString("Settings_Move_Role_Up", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Change_Order {
            get {
                return ResourceManager.GetString("Settings_Role_Change_Order", resourceCulture);
            }
        }
        
        internal static string Settings_Role_ConfirmDeleteRole_Question {
            get {
                return ResourceManager.GetString("Settings_Role_ConfirmDeleteRole_Question", resourceCulture);
            }
        }
        
        internal static string Settings_Role_ConfirmDeleteRole_Statement {
            get {
                return ResourceManager.GetString("Settings_Role_ConfirmDeleteRole_Statement", resourceCulture);
            }
        }
        
        internal static string Settings_Role_ConfirmDeleteRole_Title {
            get {
                return ResourceManager.GetString("Settings_Role_ConfirmDeleteRole_Title", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Escalation_Header {
            get {
                return ResourceManager.GetString("Settings_Role_Escalation_Header", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Header {
            get {
                return ResourceManager.GetString("Settings_Role_Header", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Header_General {
            get {
                return ResourceManager.GetString("Settings_Role_Header_General", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Header_Location {
            get {
                return ResourceManager.GetString("Settings_Role_Header_Location", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Header_OnCall {
            get {
                return ResourceManager.GetString("Settings_Role_Header_OnCall", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Header_Unit {
            get {
                return ResourceManager.GetString("Settings_Role_Header_Unit", resourceCulture);
            }
        }
        
        internal static string Settings_Role_Name_Length {
            get {
                return ResourceManager.GetString("Settings_Role_Name_Length", resourceCulture);
            }
        }
        
        internal static string Settings_Role_SaveEscalations_Question {
            get {
                return ResourceManager.GetString("Settings_Role_SaveEscalations_Question", resourceCulture);
            }
        }
        
        internal static string Settings_Role_SaveEscalations_Statement {
            get {
                return ResourceManager.GetString("Settings_Role_SaveEscalations_Statement", resourceCulture);
            }
        }
        
        internal static string Settings_Role_SaveEscalations_Title {
            get {
                return ResourceManager.GetString("Settings_Role_SaveEscalations_Title", resourceCulture);
            }
        }
        
        internal static string Settings_SaveOverrideEventId_Error_Text {
            get {
                return ResourceManager.GetString("Settings_SaveOverrideEventId_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_SaveOverrideEventId_Error_Title {
            get {
                return ResourceManager.GetString("Settings_SaveOverrideEventId_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_SaveUsesAllEventAssignments_Error_Text {
            get {
                return ResourceManager.GetString("Settings_SaveUsesAllEventAssignments_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_SaveUsesAllEventAssignments_Error_Title {
            get {
                return ResourceManager.GetString("Settings_SaveUsesAllEventAssignments_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_StartAutoScheduling_Error_Text {
            get {
                return ResourceManager.GetString("Settings_StartAutoScheduling_Error_Text", resourceCulture);
            }
        }
        
        internal static string Settings_StartAutoScheduling_Error_Title {
            get {
                return ResourceManager.GetString("Settings_StartAutoScheduling_Error_Title", resourceCulture);
            }
        }
        
        internal static string Settings_StartAutoShiftStart_Header {
            get {
                return ResourceManager.GetString("Settings_StartAutoShiftStart_Header", resourceCulture);
            }
        }
        
        internal static string Settings_StopAutoShiftStart_Header {
            get {
                return ResourceManager.GetString("Settings_StopAutoShiftStart_Header", resourceCulture);
            }
        }
        
        internal static string Settings_UnspecifiedActivationError_Message {
            get {
                return ResourceManager.GetString("Settings_UnspecifiedActivationError_Message", resourceCulture);
            }
        }
        
        internal static string Settings_UseAutoStartFeature_Header {
            get {
                return ResourceManager.GetString("Settings_UseAutoStartFeature_Header", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Discard_Header {
            get {
                return ResourceManager.GetString("Settings_Zones_Discard_Header", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Discard_Question {
            get {
                return ResourceManager.GetString("Settings_Zones_Discard_Question", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Discard_Statement {
            get {
                return ResourceManager.GetString("Settings_Zones_Discard_Statement", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Modified_Header {
            get {
                return ResourceManager.GetString("Settings_Zones_Modified_Header", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Modified_Message {
            get {
                return ResourceManager.GetString("Settings_Zones_Modified_Message", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Save_Error_Stmt {
            get {
                return ResourceManager.GetString("Settings_Zones_Save_Error_Stmt", resourceCulture);
            }
        }
        
        internal static string Settings_Zones_Save_Error_Title {
            get {
                return ResourceManager.GetString("Settings_Zones_Save_Error_Title", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_Calendar {
            get {
                return ResourceManager.GetString("ShiftSelector_Calendar", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Message_All {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Message_All", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Message_Shifts_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Message_Shifts_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Message_Shifts_Roles_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Message_Shifts_Roles_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Message_Shifts_Teams_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Message_Shifts_Teams_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Message_Teams_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Message_Teams_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingAssignType_Title {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingAssignType_Title", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingShiftType_Choice {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingShiftType_Choice", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingShiftType_Message_Shifts_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingShiftType_Message_Shifts_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingShiftType_Message_Shifts_Roles_Assignments {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingShiftType_Message_Shifts_Roles_Assignments", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ChangingShiftType_Title {
            get {
                return ResourceManager.GetString("ShiftSelector_ChangingShiftType_Title", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_FoundNoShifts_Statement {
            get {
                return ResourceManager.GetString("ShiftSelector_FoundNoShifts_Statement", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_Selected_Shift_Removed_Statement {
            get {
                return ResourceManager.GetString("ShiftSelector_Selected_Shift_Removed_Statement", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_Selected_Shift_Removed_Title {
            get {
                return ResourceManager.GetString("ShiftSelector_Selected_Shift_Removed_Title", resourceCulture);
            }
        }
        
        internal static string ShiftSelector_ToOngoingShift {
            get {
                return ResourceManager.GetString("ShiftSelector_ToOngoingShift", resourceCulture);
            }
        }
        
        internal static string Teams_UploadIconError_Title {
            get {
                return ResourceManager.GetString("Teams_UploadIconError_Title", resourceCulture);
            }
        }
        
        internal static string Teams_UploadIconFileSizeError_Stmt {
            get {
                return ResourceManager.GetString("Teams_UploadIconFileSizeError_Stmt", resourceCulture);
            }
        }
        
        internal static string Teams_UploadIconImageTypeError_Stmt {
            get {
                return ResourceManager.GetString("Teams_UploadIconImageTypeError_Stmt", resourceCulture);
            }
        }
        
        internal static string WorkShift_Settings_Widget_Title {
            get {
                return ResourceManager.GetString("WorkShift_Settings_Widget_Title", resourceCulture);
            }
        }
        
        internal static string WorkShiftSettingsShell_CommonSettings {
            get {
                return ResourceManager.GetString("WorkShiftSettingsShell_CommonSettings", resourceCulture);
            }
        }
    }
}
