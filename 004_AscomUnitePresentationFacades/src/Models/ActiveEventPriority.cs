namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Contains a value indicating the priority of an active event.
  /// </summary>
  public enum ActiveEventPriority
  {
    /// <summary>
    /// Alarm.
    /// </summary>
    Alarm,

    /// <summary>
    /// High.
    /// </summary>
    High,

    /// <summary>
    /// Medium.
    /// </summary>
    Medium,

    /// <summary>
    /// Low.
    /// </summary>
    Low,

    /// <summary>
    /// Info.
    /// </summary>
    Info,
  }
}
