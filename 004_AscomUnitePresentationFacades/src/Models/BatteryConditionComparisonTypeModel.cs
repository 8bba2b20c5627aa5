namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Comparison type to evaluate the selected property.
  /// </summary>
  public enum BatteryConditionComparisonTypeModel
  {
    /// <summary>
    /// String Equals.
    /// </summary>
    StringEquals = 1,

    /// <summary>
    /// String Contains.
    /// </summary>
    StringContains = 2,

    /// <summary>
    /// Number is less than or equals.
    /// </summary>
    IntegerIsLessThanOrEquals = 3,
    /// <summary>
    /// Names callers use; they have no data-contract counterpart.
    /// </summary>
    Missing = 4,
    None = 5
  }
}
