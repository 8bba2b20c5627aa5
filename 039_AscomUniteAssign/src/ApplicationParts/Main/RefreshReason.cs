/*
 * Lists the kinds of change that can call for a refresh, covering users, devices, RTLS badges,
 * work shifts, assignments, locations, events and roles.
 */
namespace Ascom.Unite.Assign.ApplicationParts.Main
{
   public enum RefreshReason
   {
      UserChanges,

      AssignedUserChanges,

      DeviceChanges,

      AssignedDeviceChanges,

      RtlsBadgeChanges,

      AssignedRtlsBadgeChanges,

      WorkShiftChanges,

      WorkShiftActivation,

      AssignmentChanges,

      LocationChanges,

      EventChanges,

      EventLocationRelationChanges,

      RoleChanges
   }
}
