namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Defines what to do with Initials field during the Active Directory import
  /// </summary>
  /// <remarks>
  /// The values SHOULD be in this specific order, because this order is the one used as DisplayIndex inside PropertyMetadata
  /// </remarks>
  public enum ActiveDirectoryImportInitialsModeEnumModel
  {
    /// <summary>
    /// Import completely
    /// </summary>
    Import,

    /// <summary>
    /// Propose initials instead of first name and leave last name empty
    /// </summary>
    DoNotImportAndProposeInitials,

    /// <summary>
    /// Leave empty
    /// </summary>
    DoNotImportAndLeaveEmpty
  }
}
