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
    /// Names callers use for the kinds above.
    /// </summary>
    SpecificRole = Default,
    AllAssignedInOneRole = ForAllAssigned,
    AllAssignedRoles = ForAllAssigned,
    MainProcedureUser = ForAllAssigned,
    All = ForAllAssigned,
    Inverted = ForAllAssigned,
    Zones = ZoneAssigned,
    AllAssignedRolesByZone = ZoneAssigned,
    PreviousAssignees = PreviousLevelAssigned,
    PreviousLevel = PreviousLevelAssigned,
    CatchnetRecipientAllEvents = AllEventsAssigned,
    CatchnetRecipient = EventAssigned,
    SenderCatchnet = FromIntegration,

    /// <summary>
    /// Group headers a selection box tests for that this version has no kind of: no level
    /// carries them and they are never sent.
    /// </summary>
    Adaptive = 7,
    AllInactive = 12,
    Selected = 19
  }
}
