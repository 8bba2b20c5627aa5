/*
 * Copies work-shift data between the facade WorkShiftModel and WorkShiftGuiModel. The two Convert
 * methods build a new object and copy the same eleven properties, including Id, IsBase,
 * AssignmentArea and WorkShiftKind. The two Populate overloads update an existing object of the
 * same type from another one and copy a narrower set of seven properties. Id, IsBase,
 * AssignmentArea and WorkShiftKind therefore stay as they were on the target. Changing the
 * property set of either model means checking all four methods.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Converters
{
  public static class WorkShiftGuiConverter
  {
    public static WorkShiftGuiModel Convert(this WorkShiftModel workShiftModel)
    {
      return new WorkShiftGuiModel
      {
        Id = workShiftModel.Id,
        Name = workShiftModel.Name,
        Start = workShiftModel.Start,
        Length = workShiftModel.Length,
        IsActive = workShiftModel.IsActive,
        IsChanged = workShiftModel.IsChanged,
        IsBase = workShiftModel.IsBase,
        UnavailableIntegrationIds = workShiftModel.UnavailableIntegrationIds,
        UserAssignmentsVersion = workShiftModel.UserAssignmentsVersion,
        AssignmentArea = workShiftModel.AssignmentArea,
        WorkShiftKind = workShiftModel.WorkShiftKind
      };
    }

    public static WorkShiftModel Convert(this WorkShiftGuiModel workShiftGuiModel)
    {
      return new WorkShiftModel
      {
        Id = workShiftGuiModel.Id,
        Name = workShiftGuiModel.Name,
        Start = workShiftGuiModel.Start,
        Length = workShiftGuiModel.Length,
        IsActive = workShiftGuiModel.IsActive,
        IsChanged = workShiftGuiModel.IsChanged,
        IsBase = workShiftGuiModel.IsBase,
        UnavailableIntegrationIds = workShiftGuiModel.UnavailableIntegrationIds,
        UserAssignmentsVersion = workShiftGuiModel.UserAssignmentsVersion,
        AssignmentArea = workShiftGuiModel.AssignmentArea,
        WorkShiftKind = workShiftGuiModel.WorkShiftKind
      };
    }

    /// <summary>
    /// The target comes first: shift.Populate(updated) writes updated's values into shift and
    /// leaves updated untouched.
    /// </summary>
    public static void Populate(this WorkShiftModel to, WorkShiftModel from)
    {
      to.Name = from.Name;
      to.Start = from.Start;
      to.Length = from.Length;
      to.IsActive = from.IsActive;
      to.IsChanged = from.IsChanged;
      // The value is assigned as is, not rebuilt, so both models refer to whatever object it
      // holds.
      to.UnavailableIntegrationIds = from.UnavailableIntegrationIds;
      to.UserAssignmentsVersion = from.UserAssignmentsVersion;
    }

    /// <summary>
    /// Copies the same seven properties as the facade overload above, with the target again first.
    /// </summary>
    public static void Populate(this WorkShiftGuiModel to, WorkShiftGuiModel from)
    {
      to.Name = from.Name;
      to.Start = from.Start;
      to.Length = from.Length;
      to.IsActive = from.IsActive;
      to.IsChanged = from.IsChanged;
      to.UnavailableIntegrationIds = from.UnavailableIntegrationIds;
      to.UserAssignmentsVersion = from.UserAssignmentsVersion;
    }
  }
}
