/*
 * Route node model for a group filter with two restart flags, a time limit, a text row count and a
 * list of filter entries. Each property raises a change notification when it changes. The
 * constructor selects the group filter content template.
 */
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
public class GroupFilterModel : RouteNodeModel
{
    private bool restartOnAlarmTextChange;
    private bool restartOnHigherPriority;
    private int numberOfTextRowsInAlarm;
    private int groupFilterTimeLimit;
    /// <summary>
    /// Readonly, so the collection instance never changes; the FilterEntries setter copies items
    /// into it instead of replacing it.
    /// </summary>
    private readonly ObservableCollection<FilterEntryModel> filterEntries = new ObservableCollection<FilterEntryModel>();

    public GroupFilterModel()
    {
        // The base constructor runs first and sets the unspecified template name; this assignment
        // replaces it.
        ContentTemplateName = "GroupFilterTemplate";
    }

    public bool RestartOnAlarmTextChange
    {
        get { return restartOnAlarmTextChange; }
        set
        {
            // Static Equals compares the boxed values, so setting the same value again raises no
            // notification.
            if (!Equals(restartOnAlarmTextChange, value))
            {
                restartOnAlarmTextChange = value;
                OnPropertyChanged(() => RestartOnAlarmTextChange);
            }
        }
    }

    public bool RestartOnHigherPriority
    {
        get { return restartOnHigherPriority; }
        set
        {
            if (!Equals(restartOnHigherPriority, value))
            {
                restartOnHigherPriority = value;
                OnPropertyChanged(() => RestartOnHigherPriority);
            }
        }
    }

    public int GroupFilterTimeLimit
    {
        get { return groupFilterTimeLimit; }
        set
        {
            if (!Equals(groupFilterTimeLimit, value))
            {
                groupFilterTimeLimit = value;
                OnPropertyChanged(() => GroupFilterTimeLimit);
            }
        }
    }

    public int NumberOfTextRowsInAlarm
    {
        get { return numberOfTextRowsInAlarm; }
        set
        {
            if (!Equals(numberOfTextRowsInAlarm, value))
            {
                numberOfTextRowsInAlarm = value;
                OnPropertyChanged(() => NumberOfTextRowsInAlarm);
            }
        }
    }

    public ObservableCollection<FilterEntryModel> FilterEntries
    {
        get { return filterEntries; }
        set
        {
            // Equals is reference equality here. Without this check, assigning the collection to
            // itself would clear it first and then copy nothing, leaving it empty. value must not
            // be null, since it is enumerated.
            if (Equals(value, filterEntries)) return;
            filterEntries.Clear();
            foreach (var item in value)
            {
                filterEntries.Add(item);
            }
            // Raised after every copy, even when the new entries equal the old ones; Clear and Add
            // raise their own collection change events as well.
            OnPropertyChanged(() => FilterEntries);
        }
    }
        
    /// <summary>
    /// Returns a new GroupFilterModel with default values and the group filter template.
    /// </summary>
    public RouteNodeModel GetNewModel()
    {
        return new GroupFilterModel();
    }
}
}
