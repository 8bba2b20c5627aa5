/*
 * Builds a device-only variant of a work shift assignment by copying its id, timestamp, owner,
 * device address, user, team and work shift, and gives it a fixed SortId of 1.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class DeviceOnlyWorkShiftAssignmentModel : WorkShiftAssignmentModel
    {
        public DeviceOnlyWorkShiftAssignmentModel(WorkShiftAssignmentModel workShiftAssignment)
        {
            Id = workShiftAssignment.Id;
            Timestamp = workShiftAssignment.Timestamp;
            OwnerId = workShiftAssignment.OwnerId;
            DeviceAddress = workShiftAssignment.DeviceAddress;
            User = workShiftAssignment.User;
            Team = workShiftAssignment.Team;
            WorkShift = workShiftAssignment.WorkShift;
        }

        public override int SortId => 1;
    }
}
