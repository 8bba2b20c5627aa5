namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Represents the possible types of events that an Assignment Rule can work with.
  /// </summary>
  public enum EventKindAssignmentRuleEnumModel
  {
    /// <summary>
    /// Normal events.
    /// </summary>
    Normal,

    /// <summary>
    /// Assistance events.
    /// </summary>
    Assistance,
    /// <summary>
    /// Names callers use; they have no data-contract counterpart.
    /// </summary>
    FirstAssignmentWins,
    Prioritize_Leader
  }
}
