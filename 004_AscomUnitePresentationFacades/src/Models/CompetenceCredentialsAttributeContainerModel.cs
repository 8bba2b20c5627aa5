namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// All the AD attributes that can contain the competence credentials.
  /// </summary>
  public enum CompetenceCredentialsAttributeContainerModel
  {
    /// <summary>
    /// None.
    /// </summary>
    None
  }
}
