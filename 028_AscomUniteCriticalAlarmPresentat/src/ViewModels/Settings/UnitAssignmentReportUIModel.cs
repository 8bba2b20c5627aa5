/*
 * Turns a location's unit-assignment report into bindable view models. FromModel sorts and groups
 * the flat assignment list into one AssignmentUIModel per level and person, each holding that
 * person's events. It then recurses through child locations to build a tree of
 * UnitAssignmentReportUIModel nodes, each coloured by its location kind. ShowAssignments and
 * ShowEvents are toggle flags that raise change notification for the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;
using Color = System.Windows.Media.Color;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings;
public class AssignmentUIModel : BindableBase
{
    public int Level { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string CallId { get; set; }

    /// <summary>
    /// Rebuilt from Events on every read, so events named A and B read as "A, B", and an empty
    /// collection gives an empty string.
    /// </summary>
    public string EventList => string.Join(", ", Events.Select(ev => ev.EventName));
    /// <summary>
    /// Starts false, so each person's event list begins hidden; the setter raises change
    /// notification even when the value is unchanged.
    /// </summary>
    private bool showEvents = false;

    public bool ShowEvents
    {
        get => showEvents;
        set
        {
            showEvents = value;
            OnPropertyChanged(() => ShowEvents);
        }
    }
    public ObservableCollection<EventUIModel> Events { get; set; }
}

public class EventUIModel
{
    public string EventName { get; set; }
}

public class UnitAssignmentReportUIModel : BindableBase
{
    public WorkShiftModel WorkShift { get; private set; }
    public string Name { get; private set; }

    public string Kind { get; private set; }

    public SolidColorBrush Background { get; private set; }

    /// <summary>
    /// Starts true, so each location's assignments are shown until toggled off.
    /// </summary>
    private bool showAssignments = true;

    public bool IsExpanded { get; private set; }

    public bool ShowAssignments 
    { 
        get => showAssignments;
        set
        {
            showAssignments = value;
            OnPropertyChanged(() => ShowAssignments);
        }
    }
    public ObservableCollection<AssignmentUIModel> Assignments { get; private set; }

    public ObservableCollection<UnitAssignmentReportUIModel> Children { get; private set; }

    /// <summary>
    /// Builds the node for one location and, through the Children mapping, for every descendant; a
    /// location kind without a colour anywhere in the tree makes the whole call throw.
    /// </summary>
    public static UnitAssignmentReportUIModel FromModel(UnitAssignmentReportModel model)
    {
        // Sorting before grouping fixes the output order: groups appear by level, then last name,
        // and events within a group follow the text of their kind. The key joins level and full
        // name as text, so level 1 with Ann Lee becomes "1Ann Lee". Name, level and call id come
        // from the group's first assignment. The shown level is one above the stored one, so
        // stored level 0 displays as 1.
        var ats = model.Assignments
            .OrderBy(a => a.Level)
            .ThenBy(a => a.User.LastName)
            .ThenBy(a => a.Event.Kind.ToString())
            .GroupBy(a => a.Level + a.User.FirstName + " " + a.User.LastName)
            .Select(a => new { x = a, firstName = a.First().User.FirstName })
            .Select(a => new { a, lastName = a.x.First().User.LastName })
            .Select(a => new { a, userName = a.a.firstName + " " + a.lastName })
            .Select(a => new { a, level = a.a.a.x.First().Level+1 })
            .Select(a => new { a, callId = a.a.a.a.x.First().Device.CallId })
            .Select(a => new AssignmentUIModel
            {
                Level = a.a.level,
                CallId = a.callId,
                FirstName = a.a.a.a.a.firstName,
                LastName = a.a.a.a.lastName,
                UserName = a.a.a.userName,
                Events = new ObservableCollection<EventUIModel>(a.a.a.a.a.x.Select(g => new EventUIModel { EventName = g.Event.Name }))
            });

        // Every node starts expanded. Sites and hospital groups share one opaque colour, each
        // other listed kind has its own, and any unlisted kind throws ArgumentOutOfRangeException.
        return new UnitAssignmentReportUIModel()
        {
            WorkShift = model.WorkShift,
            Name = model.LocationName,
            Kind = model.LocationKind.ToString(),
            IsExpanded = true,
            Assignments = new ObservableCollection<AssignmentUIModel>(ats),
            Children = new ObservableCollection<UnitAssignmentReportUIModel>(model.Children.Select(FromModel)),
            Background = model.LocationKind switch
            {
                LocationKindModel.Site or LocationKindModel.HospitalGroup => new SolidColorBrush(new Color() { R = 170, G = 56, B = 153, A = 255 }),
                LocationKindModel.Building => new SolidColorBrush(new Color() { R = 170, G = 85, B = 85, A = 255 }),
                LocationKindModel.Unit => new SolidColorBrush(new Color() { R = 34, G = 170, B = 34, A = 255 }),
                LocationKindModel.DepartmentGroup => new SolidColorBrush(new Color() { R = 34, G = 170, B = 204, A = 255 }),
                LocationKindModel.Department => new SolidColorBrush(new Color() { R = 204, G = 170, B = 34, A = 255 }),
                _ => throw new ArgumentOutOfRangeException()
            },
        };
    }
}
