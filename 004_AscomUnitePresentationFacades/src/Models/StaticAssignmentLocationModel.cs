/*
 * Groups the static assignments of one location with its timestamp bytes and builds copies of that
 * group. The clone methods copy the location id and reuse the same timestamp array and assignment
 * objects; only the collection holding the assignments is new. The two override filters split the
 * assignments so that each one lands in exactly one of the two partial copies.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ascom.Unite.UtilityLibrary.Extensions;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class StaticAssignmentLocationModel : NotificationModel
  {
    #region Private Fields

    private int locationId;

    private ObservableCollection<StaticAssignmentModel> assignments = new ObservableCollection<StaticAssignmentModel>();

    private byte[] timestamp;

    #endregion Private Fields

    #region Public Properties

    public int LocationId
    {
      get
      {
        return this.locationId;
      }
      set
      {
        this.locationId = value;
        this.OnPropertyChanged(() => this.LocationId);
      }
    }

    public byte[] Timestamp
    {
      get
      {
        return this.timestamp;
      }
      set
      {
        this.timestamp = value;
        this.OnPropertyChanged(() => this.Timestamp);
      }
    }

    #endregion Public Properties

    #region Public Methods and Operators

    public ICollection<StaticAssignmentModel> Assignments
    {
      get { return this.assignments; }
      set
      {
        // This is a reference check: re-assigning the same collection returns before Clear, which
        // would otherwise empty it before the copy loop reads it.
        if (Equals(value, this.assignments))
        {
          return;
        }

        this.assignments.Clear();
        value.ForEach(model => this.assignments.Add(model));
      }
    }

    public StaticAssignmentLocationModel Clone()
    {
      // Timestamp passes the same array reference, so changing its bytes through either object
      // affects both.
      return new StaticAssignmentLocationModel()
      {
        Assignments = new List<StaticAssignmentModel>(this.Assignments),
        LocationId = this.LocationId,
        Timestamp = this.Timestamp
      };
    }

    public StaticAssignmentLocationModel CloneWithoutOverrideAssignments()
    {
      return new StaticAssignmentLocationModel()
      {
        Assignments = new List<StaticAssignmentModel>(this.Assignments.Where(sa => !sa.Override)),
        LocationId = this.LocationId,
        Timestamp = this.Timestamp
      };
    }

    /// <summary>
    /// Keeps only assignments with Override set: for A(false), B(true) and C(true) this copy holds
    /// B and C, and CloneWithoutOverrideAssignments holds A.
    /// </summary>
    public StaticAssignmentLocationModel CloneWithOnlyOverrideAssignments()
    {
      return new StaticAssignmentLocationModel()
      {
        Assignments = new List<StaticAssignmentModel>(this.Assignments.Where(sa => sa.Override)),
        LocationId = this.LocationId,
        Timestamp = this.Timestamp
      };
    }
    #endregion
  }
}
