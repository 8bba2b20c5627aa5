namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift
{
    /// <summary>
    /// Claim type and values of the work shift widgets (staff scheduling and patient assignment).
    /// </summary>
    public static class WorkShiftWidgetConstants
    {
        public const string ClaimType = "http://ascom.com/unite/claims/widget";

        public const string ManageStaffClaim = "ManageStaff";

        public const string PatientAssignmentClaim = "PatientAssignment";
    }
}
