using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  /// <summary>
  /// The level numbers pick a calendar level, and the staff object type is decided by the
  /// implementer.
  /// </summary>
  public interface IAssignmentTarget
  {
    /// <summary>
    /// Return true if any calendar level has an assignment
    /// </summary>
    bool HasAnyOverride { get; }

    /// <summary>
    /// The kind of event alarm the current assignment configuration will handle.
    /// The expected use would be to check if the selected assignment has an assignment; if not, get the inherited on.
    /// </summary>
    EventKindModel CurrentEventKind { get; }

    void Assign(object staff, int level);
    void AssignToGroup(object staff, int level);
    bool CanAssign(object staff, int level);
    bool CanAssignToGroup(object staff, int level);
    void Remove(int level);
    void RemoveFromGroup(object staff, int level);
    void SelectLevelForMultiAssign(int level, bool isSelected, bool notifyParent);
  }
}
