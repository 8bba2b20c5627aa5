namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Indicates the reason why a device is in use.
  /// </summary>
  public enum DeviceAddressInUseReasonModel
  {
    /// <summary>
    /// Other reason.
    /// </summary>
    None,

    /// <summary>
    /// Is part of a messaging group.
    /// </summary>
    PartOfMessagingGroup,

    /// <summary>
    /// Is part of a workshift assignment.
    /// </summary>
    PartOfWorkShiftAssignment,

    /// <summary>
    /// Is part of an organization.
    /// </summary>
    PartOfOrganization,

    /// <summary>
    /// Is used for another userId.
    /// </summary>
    CallIdNotUnique,

    /// <summary>
    /// Is the main device address of a user.
    /// </summary>
    UserMainDevice,
    /// <summary>
    /// Names callers use for the reasons above.
    /// </summary>
    MessagingGroup = PartOfMessagingGroup,
    MessagingGroups = PartOfMessagingGroup,
    Assign = PartOfWorkShiftAssignment,
    WorkShiftsOrCatchNetProcedures = PartOfWorkShiftAssignment
  }
}
