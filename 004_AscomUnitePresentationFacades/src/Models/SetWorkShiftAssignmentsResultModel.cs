/*
 * Holds the outcome of a work-shift assignment update: the updated assignments, the shift, and two
 * flags. The three scalar setters notify on every assignment, equal or not. The assignment list
 * keeps one collection instance for the object's lifetime and refills it, so listeners see its
 * collection-changed events rather than a property notification.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ascom.Unite.UtilityLibrary.Extensions;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SetWorkShiftAssignmentsResultModel : NotificationModel
  {
    #region Private Fields

    private readonly ObservableCollection<WorkShiftAssignmentModel> updatedAssignments = new ObservableCollection<WorkShiftAssignmentModel>();

    private WorkShiftModel workShift;

    private bool activeShiftChanged;

    private bool userAssignmentsWasChanged;

    #endregion

    #region Public Properties

    public ICollection<WorkShiftAssignmentModel> UpdatedAssignments
    {
      get { return this.updatedAssignments; }
      set
      {
        // Object.Equals on these collections compares references, so passing the same instance
        // back returns early; without this, Clear would empty the source before the copy loop read
        // it.
        if (Equals(value, this.updatedAssignments))
        {
          return;
        }

        this.updatedAssignments.Clear();
        value.ForEach(model => this.updatedAssignments.Add(model));
      }
    }

    public WorkShiftModel WorkShift
    {
      get
      {
        return this.workShift;
      }

      set
      {
        this.workShift = value;
        this.OnPropertyChanged(() => this.WorkShift);
      }
    }

    public bool ActiveShiftChanged
    {
      get
      {
        return this.activeShiftChanged;
      }
      set
      {
        this.activeShiftChanged = value;
        this.OnPropertyChanged(() => this.ActiveShiftChanged);
      }
    }

    public bool UserAssignmentsWasChanged
    {
      get
      {
        return this.userAssignmentsWasChanged;
      }
      set
      {
        this.userAssignmentsWasChanged = value;
        this.OnPropertyChanged(() => this.UserAssignmentsWasChanged);
      }
    }
    #endregion
  }
}
