namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Every model that can be modified will have a timestamp that describes the last time it was modified.
  /// </summary>
  public interface ITimestampModel
  {
    /// <summary>
    /// Last time the model was persisted.
    /// </summary>
    byte[] Timestamp { set; get; }
  }
}
