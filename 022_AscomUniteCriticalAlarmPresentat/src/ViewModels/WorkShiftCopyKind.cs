namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels
{
    /// <summary>
    /// What a work shift copy takes along: the staff with their assignments, or the staff only.
    /// </summary>
    public enum WorkShiftCopyKind
    {
        StaffAndAssignments,
        Staff
    }
}
