/*
 * Extension methods whose behaviour depends on the static AllowDeviceLessAssignments switch. When
 * the switch is off, the ProtectUniteView46 overloads mutate the passed objects in place: they
 * empty a user's SharedDeviceAddresses and clear a device address's CurrentUser. The shared-device
 * helpers then return null, false or an empty string. When the switch is on, the protect methods
 * do nothing, and DisconnectUserFromSharedExtensionAssignments and TemporaryCallId can swap in
 * device users or the offline text. Both static properties are process-wide and must be set before
 * the converters, which call these methods on every mapping, run.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Extensions
{
  public static class WorkShiftFix
  {
    /// <summary>
    /// Read on every call, so changing it alters all later conversions and checks.
    /// </summary>
    public static bool AllowDeviceLessAssignments { get; set; }

    /// <summary>
    /// Returned by TemporaryCallId for a user with no call id who has shared-device categories;
    /// null until assigned.
    /// </summary>
    public static string PatientAssignment_StaffStatusOffline { get; set; }

    /// <summary>
    /// Does nothing when device-less assignments are allowed; otherwise strips the address's
    /// CurrentUser and the user's shared addresses.
    /// </summary>
    public static void ProtectUniteView46(this WorkShiftAssignmentModel wsa)
    {
      if (!AllowDeviceLessAssignments)
      {
        wsa.DeviceAddress.ProtectUniteView46();
        wsa.User.ProtectUniteView46();
      }
    }

    public static UserModel ProtectUniteView46(this UserModel user)
    {
      // Only a non-empty list is replaced, so a null list stays null.
      if (!AllowDeviceLessAssignments && user != null &&
          user.SharedDeviceAddresses.NullAsEmpty().Any())
      {
        user.SharedDeviceAddresses = new List<DeviceAddressModel>();
      }

      return user;
    }

    public static DeviceAddressModel ProtectUniteView46(this DeviceAddressModel deviceAddress)
    {
      if (!AllowDeviceLessAssignments)
      {
        if (deviceAddress?.CurrentUser != null)
        {
          deviceAddress.CurrentUser = null;
        }
      }

      return deviceAddress;
    }

    /// <summary>
    /// Remove user for address, so it becomes an invisible user (service monitor, service replacement)
    /// True if we changed one or more addresses
    /// </summary>
    public static bool DisconnectUserFromSharedExtensionAssignments(this IEnumerable<WorkShiftAssignmentModel> wsas)
    {
      var changed = false;
      if (AllowDeviceLessAssignments)
      {
        foreach (var wsa in wsas)
        {
          // User?.IsHidden == false is false for a null user, so assignments without a user are
          // skipped.
          if (wsa.DeviceAddress?.Kind == DeviceAddressKindModel.SharedWithDeviceExtension && wsa.User?.IsHidden == false)
          {
            // The visible user is replaced by the address's own user, e.g. a staff member on a
            // shared-extension address gives way to that address's user.
            wsa.User = wsa.DeviceAddress.User;
            changed = true;
          }
        }
      }

      return changed;
    }

    /// <summary>
    /// True only when the switch is on, the assignment is device-only and its address kind is
    /// SharedWithDeviceExtension; a null address gives false.
    /// </summary>
    public static bool IsSharedExtensionAssignment(this WorkShiftAssignmentModel wsa)
    {
      if (AllowDeviceLessAssignments && wsa.IsDeviceOnlyAssignment)
        return wsa.DeviceAddress?.Kind == DeviceAddressKindModel.SharedWithDeviceExtension;

      return false;
    }

    /// <summary>
    /// Null name parts concatenate as empty, e.g. FirstName "Ann" with null LastName gives "Ann ".
    /// </summary>
    public static string FullName(this UserModel user) => user == null ? string.Empty : user.FirstName + " " + user.LastName;
    public static string SortName(this UserModel user) => user == null ? string.Empty : user.LastName + " " + user.FirstName;

    public static DeviceAddressModel SharedDeviceAddress(this UserModel user)
    {
      if (!AllowDeviceLessAssignments)
        return null;

      if (user == null)
        return null;

      return user.SharedDeviceAddresses.NullAsEmpty().FirstOrDefault();
    }

    /// <summary>
    /// Short-circuits: when the switch is off, the categories are never read.
    /// </summary>
    public static bool MayUseSharedDevice(this UserModel user) =>
        AllowDeviceLessAssignments && user.SharedDeviceTypeWithCategories.NullAsEmpty().Any();

    /// <summary>
    /// A user with a non-empty CallId, or a null user, always yields an empty string.
    /// </summary>
    public static string TemporaryCallId(this UserModel user)
    {
      if (user != null && user.CallId.IsNullOrEmpty())
      {
        // SharedDeviceAddress returns null when the switch is off, so this branch runs only when
        // device-less assignments are allowed.
        if (user.SharedDeviceAddress() != null)
        {
          return user.SharedDeviceAddress().User.CallId;
        }

        if (user.SharedDeviceTypeWithCategories.Any() && AllowDeviceLessAssignments)
        {
          return PatientAssignment_StaffStatusOffline;
        }
      }

      return string.Empty;
    }
  }
}
