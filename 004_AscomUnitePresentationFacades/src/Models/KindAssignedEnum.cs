namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Contains a value indicating what the origin of the assigned recipients are.
  /// </summary>
  public enum KindAssignedEnum
  {
    /// <summary>
    /// Use default resolution.
    /// </summary>
    Default,

    /// <summary>
    /// Assigned to all zones.
    /// </summary>
    ForAllAssigned,

    /// <summary>
    /// Assigned to event origin zone.
    /// </summary>
    ZoneAssigned,

    /// <summary>
    /// Assigned to all recipients in the previous level as the current one.
    /// </summary>
    PreviousLevelAssigned,

    /// <summary>
    /// Assigned to default event code.
    /// </summary>
    AllEventsAssigned,

    /// <summary>
    /// Assigned to a specific event code.
    /// </summary>
    EventAssigned,

    /// <summary>
    /// Assigned from assignment rule.
    /// </summary>
    FromIntegration,
    /// <summary>
    /// Names the other parts use; they have no data-contract counterpart.
    /// </summary>
    Adaptive,
    All,
    AllAssignedInOneRole,
    AllAssignedRoles,
    AllAssignedRolesByZone,
    AllInactive,
    CatchnetRecipient,
    CatchnetRecipientAllEvents,
    Inverted,
    MainProcedureUser,
    PreviousAssignees,
    PreviousLevel,
    Selected,
    SenderCatchnet,
    SpecificRole,
    Zones
  }
}
