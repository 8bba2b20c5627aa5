/*
 * View-name string constants, each equal to its own identifier, so code can refer to a view
 * through one shared compile-time name.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation
{
  public static class ViewNames
  {
    public const string ManageStaffShell = "ManageStaffShell";
    public const string ManageStaffView = "ManageStaffView";
    public const string PatientAssignmentShell = "PatientAssignmentShell";
    public const string PatientAssignment = "PatientAssignment";
    public const string ShiftSelector = "ShiftSelector";
    public const string WorkShiftSettingsShell = "WorkShiftSettingsShell";
  }
}
