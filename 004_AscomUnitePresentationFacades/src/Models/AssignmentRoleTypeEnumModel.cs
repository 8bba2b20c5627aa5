namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Represents the possible types of Assignment Role
  /// </summary>
  public enum AssignmentRoleTypeEnumModel
  {
    /// <summary>
    /// Default Assignment Role
    /// </summary>
    Location,

    /// <summary>
    /// Organization Assignment Role
    /// </summary>
    Organization,
    
    /// <summary>
    /// General Assignment role type.
    /// </summary>
    General,

    /// <summary>
    /// OnCall Assignment Role
    /// </summary>
    OnCall,
    /// <summary>
    /// Names callers use for the organization (unit) roles.
    /// </summary>
    Unit = Organization,
    UnitMemberRole = Organization,
    Site = Organization,
    ReplyTo = Organization,
    DualModeNotificationReceiver = Organization,

    /// <summary>
    /// A role type one screen tests for that this version has no role of: no role carries it
    /// and it is never sent.
    /// </summary>
    AllOnShift = 20
  }
}
