namespace Ascom.Unite.CriticalAlarm.Presentation.Common
{
  /// <summary>
  /// Helps with a few operations related to the Assign Application.
  /// </summary>
  public static class AssignApplication
  {
    /// <summary>
    /// Gets the name under which to store settings related to the default event for an assignment area in the registry.
    /// </summary>
    /// <param name="assignmentAreaId">Id of the assignment area to return the registry key for.</param>
    /// <returns>Path to the setting.</returns>
    public static string GetDefaultOverrideEventIdSettingsKey(int assignmentAreaId)
    {
      // Each area gets its own key, so a default event saved for one area does not apply to
      // another. Changing this literal orphans values saved under the old name.
      return GetAssignmentAreaSettingsKey(assignmentAreaId, "DefaultOverrideEventId");
    }

    /// <summary>
    /// Gets the name under which to store settings related to whether an assignment area is employing all event type assignments in the registry.
    /// </summary>
    /// <param name="assignmentAreaId">Id of the assignment area to return the registry key for.</param>
    /// <returns>Path to the setting.</returns>
    public static string GetUsesAllEventTypeAssignmentsSettingsKey(int assignmentAreaId)
    {
      // The literal is part of the stored key, so renaming it loses values already saved.
      return GetAssignmentAreaSettingsKey(assignmentAreaId, "UsesAllEventTypeAssignments");
    }

    /// <summary>
    /// Gets the name under which to store settings related to which direction the window showing alert types is docked in the registry.
    /// </summary>
    /// <param name="assignmentAreaId">Id of the assignment area to return the registry key for.</param>
    /// <returns>Path to the setting.</returns>
    public static string GetAlertTypeDockSettingsKey(int assignmentAreaId)
    {
      // The dock direction is kept per area rather than once for the whole application.
      return GetAssignmentAreaSettingsKey(assignmentAreaId, "AlertTypeDock");
    }

    /// <summary>
    /// Gets the name under which to store settings related to the assign by role and assignment area mode's expanded room set setting in the registry.
    /// </summary>
    /// <param name="assignmentAreaId">Id of the assignment area to return the registry key for.</param>
    /// <returns>Path to the setting.</returns>
    public static string GetExpandRoomsInRoleBasedAssignSettingsKey(int assignmentAreaId)
    {
      return GetAssignmentAreaSettingsKey(assignmentAreaId, "ExpandRoomsInRoleBasedAssign");
    }

    /// <summary>
    /// Gets the name under which to store settings related to an assignment area in the registry.
    /// </summary>
    /// <param name="assignmentAreaId">Id of the assignment area to return the registry key for.</param>
    /// <param name="valueName">Name of the setting of interest.</param>
    /// <returns>Path to the setting.</returns>
    public static string GetAssignmentAreaSettingsKey(int assignmentAreaId, string valueName)
    {
      // Keys take the form "Area={id}/{valueName}", so area 12 with "AlertTypeDock" gives
      // "Area=12/AlertTypeDock". The id is formatted with the current culture, and negative ids
      // keep their minus sign. A null valueName leaves the key ending in "/".
      return string.Format("Area={0}/{1}", assignmentAreaId, valueName);
    }
  }
}
