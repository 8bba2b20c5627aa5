/*
 * Enumerates the kinds of change a location tree update can report.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  public enum LocationTreeChangeKind
  {
    Self,
    SelfAndChildren,
    Reload,
    MultiAssignSelectionChanged,
    SelectedChanged,
    ClickedChanged,
  }
}
