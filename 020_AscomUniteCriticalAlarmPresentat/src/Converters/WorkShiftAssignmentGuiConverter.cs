/*
 * Maps work-shift assignments between facade and GUI models field by field. The forward direction
 * passes User and DeviceAddress through ProtectUniteView46, which mutates those objects in place.
 * It also marks an assignment as device-only when it has no user or its user is hidden. The
 * reverse direction copies the fields back without that flag. Project updates only Team on an
 * existing GUI model.
 */
using System;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Converters
{
  public static class WorkShiftAssignmentGuiConverter
  {
    /// <summary>
    /// Both protect calls accept null, so a null User gives a null User and IsDeviceOnlyAssignment
    /// true.
    /// </summary>
    public static WorkShiftAssignmentGuiModel Convert(this WorkShiftAssignmentModel workShiftAssignmentModel)
    {
      return new WorkShiftAssignmentGuiModel
      {
        Id = workShiftAssignmentModel.Id,
        Timestamp = workShiftAssignmentModel.Timestamp,
        User = workShiftAssignmentModel.User.ProtectUniteView46(),
        Team = workShiftAssignmentModel.Team,
        DeviceAddress = workShiftAssignmentModel.DeviceAddress.ProtectUniteView46(),
        WorkShift = workShiftAssignmentModel.WorkShift,
        OwnerId = workShiftAssignmentModel.OwnerId,
        IsEnabled = workShiftAssignmentModel.IsEnabled,
        IsDeviceOnlyAssignment = workShiftAssignmentModel.User == null || workShiftAssignmentModel.User.IsHidden
      };
    }

    /// <summary>
    /// IsDeviceOnlyAssignment is not copied back, so the returned model holds its default.
    /// </summary>
    public static WorkShiftAssignmentModel Convert(this WorkShiftAssignmentGuiModel workShiftAssignmentGuiModel)
    {
      return new WorkShiftAssignmentModel()
      {
        Id = workShiftAssignmentGuiModel.Id,
        Timestamp = workShiftAssignmentGuiModel.Timestamp,
        User = workShiftAssignmentGuiModel.User,
        Team = workShiftAssignmentGuiModel.Team,
        DeviceAddress = workShiftAssignmentGuiModel.DeviceAddress,
        WorkShift = workShiftAssignmentGuiModel.WorkShift,
        IsEnabled = workShiftAssignmentGuiModel.IsEnabled,
        OwnerId = workShiftAssignmentGuiModel.OwnerId
      };
    }

    public static void Project(this WorkShiftAssignmentModel source, WorkShiftAssignmentGuiModel target)
    {
      target.Team = source.Team;
    }

  }
}
