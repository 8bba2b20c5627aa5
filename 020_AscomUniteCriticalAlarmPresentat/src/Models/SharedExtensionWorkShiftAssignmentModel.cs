/*
 * Adds the current user's full name to a device-only work shift assignment, and gives entries with
 * a current user SortId 0 against 1 for those without.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  public class SharedExtensionWorkShiftAssignmentModel : DeviceOnlyWorkShiftAssignmentModel
  {
    public SharedExtensionWorkShiftAssignmentModel(WorkShiftAssignmentModel workShiftAssignment)
      :base(workShiftAssignment)
    {
    }

    public string CurrentUserFullName => CurrentUser?.FullName();

    public override int SortId => CurrentUser != null ? 0 : 1;
  }
}
