/*
 * Wraps a team model with an observable list of the team's staff assignments that a view can bind
 * to. The list instance is created once and filled from the constructor arguments.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Extensions;
using Prism.Mvvm;


namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  public class TeamGuiModel : BindableBase
  {
    public TeamGuiModel(TeamModel team, params WorkShiftAssignmentGuiModel[] staff)
    {
      this.team = team;
      // This works because the field initializer creates the collection before the constructor
      // body runs.
      WorkShiftAssignments.AddRange(staff);
    }


    public TeamModel Team
    {
      get
      {
        return team;
      }
    }


    public ObservableCollection<WorkShiftAssignmentGuiModel> WorkShiftAssignments
    {
      get
      {
        return workShiftAssignments;
      }
    }


    /// <summary>
    /// Returns "TEAM" + team kind + number of staff in the team
    /// </summary>
    public override string ToString()
    {
      return $"TEAM: {Team.Kind}, {WorkShiftAssignments.Count} staff";
    }


    /// <summary>
    /// Calls to this method are kept only in DEBUG builds. It counts, by reference, how often each
    /// entry of one snapshot occurs in a second snapshot of the same list.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    private void ValidateAssignments()
    {
      var assignmentsForCheck = WorkShiftAssignments.ToList();
      var assignments = WorkShiftAssignments.ToList();
      foreach (var item in assignmentsForCheck)
      {
        var count = assignments.Count(obj => obj == item);
      }
    }


    private         TeamModel team;
    private readonly ObservableCollection<WorkShiftAssignmentGuiModel>    workShiftAssignments = new ObservableCollection<WorkShiftAssignmentGuiModel>();
  }
}
