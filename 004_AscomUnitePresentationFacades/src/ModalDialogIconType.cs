namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// Icons indicating the severity of an alert.
  /// </summary>
  public enum ModalDialogIconType
  {
    /// <summary>
    /// No icon should be shown.
    /// </summary>
    None,

    /// <summary>
    /// A warning icon should be shown.
    /// </summary>
    Warning,

    /// <summary>
    /// An information icon should be shown.
    /// </summary>
    Information,

    /// <summary>
    /// An error icon should be shown.
    /// </summary>
    Error,
    /// <summary>
    /// Other names callers use for the icons above.
    /// </summary>
    About = Information,
    Alert = Warning,
    Attention = Warning,
    Exclamation = Warning,
    ExclamationMark = Warning,
    Info = Information,
    Informational = Information,
    OkCircle = Information,
    Stop = Error,
    Success = Information,
    UserError = Error
  }
}
