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
    /// Names the other parts use; they have no data-contract counterpart.
    /// </summary>
    AllOnShift,
    Assignees,
    DualModeNotificationReceiver,
    IndirectPrecedInThisVersionIs2,
    Individual,
    NotSet,
    OnCallRole,
    ReplyTo,
    Role,
    Site,
    Team,
    Unit,
    UnitMemberRole
  }
}
