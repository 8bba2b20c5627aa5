/*
 * Runs a repeatable stress test of work-shift activation over organization units, and shows
 * timings for each unit and for the whole run. After Initialize, the view model loads the units
 * the current user may assign in, pairs each unit with its assignment area (skipping work-schedule
 * areas) and finds each area's active shift, which gives one OrganizationWithSelectionAndStatus
 * row per unit. Start resets every timing, then for the chosen number of passes activates the
 * active shift of each included row, either one row after another or all at once. It times each
 * activation and, optionally, the RTLS badge update that follows it. The min and max properties on
 * both classes keep their own extremes, and the private Status decides which of the start, stop
 * and close commands can run; a partially activated shift or any activation error switches Status
 * to Stopping so the loops end early.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using EnumerableExtensions = Ascom.Unite.UtilityLibrary.Extensions.EnumerableExtensions;

namespace Ascom.Unite.Assign.ApplicationParts.ActivationStressTest
{
  /// <summary>
  /// One row of the test grid: a unit, its assignment area and shifts, whether it takes part, a
  /// status text, and min, max and running-average timings for activation and for RTLS badge
  /// updates.
  /// </summary>
  public class OrganizationWithSelectionAndStatus : NotificationModel
  {
    #region Private variables

    private string parentName;
    private string name;
    private bool isSelected;
    private string status;
    /// <summary>
    /// These hold TimeSpan.MaxValue until the first sample arrives, and the max fields hold
    /// TimeSpan.MinValue the same way. The string properties show empty text for these sentinels.
    /// </summary>
    private TimeSpan minTime;
    private TimeSpan maxTime;
    private TimeSpan averageTime;
    private TimeSpan minTimeBadges;
    private TimeSpan maxTimeBadges;
    private TimeSpan averageTimeBadges;

    #endregion

    #region Public properties

    public string ParentName
    {
      get
      {
        return parentName;
      }

      set
      {
        parentName = value;
        OnPropertyChanged(() => ParentName);
      }
    }

    public string Name
    {
      get
      {
        return name;
      }

      set
      {
        name = value;
        OnPropertyChanged(() => Name);
      }
    }

    public int Id { get; set; }

    /// <summary>
    /// Id of the assignment area paired with this unit; every shift refresh and lookup during the
    /// test uses it.
    /// </summary>
    public int AssignmentAreadId { get; set; }

    /// <summary>
    /// Shift that Activate re-fetches and activates. GetActiveShifts chooses it, and it stays null
    /// when the area has no shifts.
    /// </summary>
    public WorkShiftModel ActiveWorkShift { get; set; }

    public WorkShiftModel BaseWorkShift { get; set; }

    /// <summary>
    /// Count of successful activations since the last Reset. ReportTiming uses it as the number of
    /// earlier samples in the running average.
    /// </summary>
    public int NumberOfIterations { get; set; }

    /// <summary>
    /// Backed by isSelected. Activate skips rows that are not included and marks them with a dash.
    /// </summary>
    public bool IsIncluded
    {
      get
      {
        return isSelected;
      }

      set
      {
        isSelected = value;
        OnPropertyChanged(() => IsIncluded);
      }
    }

    /// <summary>
    /// Free text for the row: the initial shift state, progress, the result with its pass count, or
    /// an exception message.
    /// </summary>
    public string Status
    {
      get
      {
        return status;
      }

      set
      {
        status = value;
        OnPropertyChanged(() => Status);
      }
    }
    #endregion

    #region Helpers
    public string MinTimeString
    {
      get
      {
        if (minTime == TimeSpan.MaxValue) return string.Empty;
        return TimeSpanString(minTime);
      }
    }

    /// <summary>
    /// Cuts the default TimeSpan text to 12 characters. For 17.345 seconds, 00:00:17.3450000
    /// becomes 00:00:17.345.
    /// </summary>
    private static string TimeSpanString(TimeSpan ts)
    {
      var s = ts.ToString();
      return s.Substring(0, Math.Min(s.Length, 12));
    }

    public TimeSpan MinTime
    {
      get
      {
        return minTime;
      }
      // Keeps the running minimum: a sample replaces the stored value only when it is lower, and
      // MaxValue always gets through so Reset can clear it. Change notices are raised even when
      // the sample is ignored.
      set
      {
        if (value == TimeSpan.MaxValue || value < minTime)
        {
          minTime = value;
        }
        OnPropertyChanged(() => MinTime);
        OnPropertyChanged(() => MinTimeString);
      }
    }

    public string MaxTimeString
    {
      get
      {
        if (maxTime == TimeSpan.MinValue) return string.Empty;
        return TimeSpanString(maxTime);
      }
    }

    public TimeSpan MaxTime
    {
      get
      {
        return maxTime;
      }
      // Mirror of MinTime: it keeps the largest sample, and MinValue resets it.
      set
      {
        if (value == TimeSpan.MinValue || value > maxTime)
        {
          maxTime = value;
        }
        OnPropertyChanged(() => MaxTime);
        OnPropertyChanged(() => MaxTimeString);
      }
    }

    /// <summary>
    /// Zero doubles as the no-sample state, so an average of exactly zero also shows as empty.
    /// </summary>
    public string AverageTimeString
    {
      get
      {
        if (AverageTime == TimeSpan.Zero) return string.Empty;
        return TimeSpanString(AverageTime);
      }
    }

    public TimeSpan AverageTime
    {
      get
      {
        return averageTime;
      }
      // Plain assignment, unlike the min and max setters; only AverageTimeString is notified.
      set
      {
        averageTime = value;
        OnPropertyChanged(() => AverageTimeString);
      }
    }


    public string MinTimeBadgesString
    {
      get
      {
        if (minTimeBadges == TimeSpan.MaxValue) return string.Empty;
        return TimeSpanString(minTimeBadges);
      }
    }

    /// <summary>
    /// Same running-minimum rule as MinTime, applied to the RTLS badge update time.
    /// </summary>
    public TimeSpan MinTimeBadges
    {
      get
      {
        return minTimeBadges;
      }
      set
      {
        if (value == TimeSpan.MaxValue || value < minTimeBadges)
        {
          minTimeBadges = value;
        }
        OnPropertyChanged(() => MinTimeBadges);
        OnPropertyChanged(() => MinTimeBadgesString);
      }
    }

    public string MaxTimeBadgesString
    {
      get
      {
        if (maxTimeBadges == TimeSpan.MinValue) return string.Empty;
        return TimeSpanString(maxTimeBadges);
      }
    }

    /// <summary>
    /// Same running-maximum rule as MaxTime, applied to the RTLS badge update time.
    /// </summary>
    public TimeSpan MaxTimeBadges
    {
      get
      {
        return maxTimeBadges;
      }
      set
      {
        if (value == TimeSpan.MinValue || value > maxTimeBadges)
        {
          maxTimeBadges = value;
        }
        OnPropertyChanged(() => MaxTimeBadges);
        OnPropertyChanged(() => MaxTimeBadgesString);
      }
    }

    public string AverageTimeBadgesString
    {
      get
      {
        if (AverageTimeBadges == TimeSpan.Zero) return string.Empty;
        return TimeSpanString(AverageTimeBadges);
      }
    }

    public TimeSpan AverageTimeBadges
    {
      get
      {
        return averageTimeBadges;
      }
      set
      {
        averageTimeBadges = value;
        OnPropertyChanged(() => AverageTimeBadgesString);
      }
    }
    #endregion

  }

  /// <summary>
  /// Dialog view model that drives the test. Its own MinTime, MaxTime and AverageTime describe
  /// whole passes across all rows, not single activations.
  /// </summary>
  public class ActivationStressTestViewModel : ViewModelBase
  {
    #region Private Properties

    private bool isBusy;
    private TimeSpan minTime;
    private TimeSpan maxTime;
    private TimeSpan averageTime;

    #endregion

    #region Public properties

    /// <summary>
    /// Choices for the number of passes; Start parses the selected one.
    /// </summary>
    public List<string> Iterations { get
      {
        return iterations;
      }
      set
      {
        iterations = value;
        OnPropertyChanged(() => Iterations);
      }
    }

    private ObservableCollection<OrganizationWithSelectionAndStatus> organizationsWithSelectionAndStatus = new ObservableCollection<OrganizationWithSelectionAndStatus>();
    private List<string> iterations = new List<string>();

    /// <summary>
    /// True runs the rows one after another within a pass; false starts them all at once and waits
    /// for every one.
    /// </summary>
    public bool Sequential { get; set; } = true;

    #endregion

    #region Constructor
    public ActivationStressTestViewModel()
    {
      // Design-time sample values, so the designer shows filled-in timings.
      if (InDesignMode)
      {
        MaxTime = MinTime = AverageTime = new TimeSpan(0, 0, 0, 5, 12345);
      }

      // Start and Close are blocked while a run is active or stopping, and Stop is allowed only
      // while running. The Status setter also asks each command to check again.
      StartCommand = new DelegateCommand(Start, () => status != StatusEnum.Running && status != StatusEnum.Stopping)
        .ObservesProperty(() => Status);

      StopCommand = new DelegateCommand(Stop, () => status == StatusEnum.Running)
        .ObservesProperty(() => Status);

      CloseCommand = new DelegateCommand(Cancel, () => status != StatusEnum.Running && status != StatusEnum.Stopping)
        .ObservesProperty(() => Status);

      // Offers 1 to 10 passes and preselects one.
      iterations.AddRange(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" });
      SelectedIteration = "1";

      // Puts the overall timings into their no-sample state before any run.
      Status = StatusEnum.Ready;
      AverageTime = TimeSpan.Zero;
      MinTime = TimeSpan.MaxValue;
      MaxTime = TimeSpan.MinValue;
    }

    /// <summary>
    /// Loads the rows after base initialization, because the queries need UniteFacade and its
    /// current user. The load is started and not awaited.
    /// </summary>
    public override void Initialize(IShellViewModel svm, IUniteFacade facade)
    {
      base.Initialize(svm, facade);

      GetOrganizationsWithSelectionAndStatuses();

    }

    #endregion
    public ObservableCollection<OrganizationWithSelectionAndStatus> OrganizationsWithSelectionAndStatus
    {
      get
      {
        return organizationsWithSelectionAndStatus;
      }
      set
      {
        organizationsWithSelectionAndStatus = value;
        OnPropertyChanged(() => OrganizationsWithSelectionAndStatus);
      }
    }


    public bool IsBusy
    {
      get
      {
        return isBusy;
      }

      set
      {
        isBusy = value;
        OnPropertyChanged("IsBusy");
      }
    }

    /// <summary>
    /// Builds the row list; IsBusy stays true while the data loads.
    /// </summary>
    private async void GetOrganizationsWithSelectionAndStatuses()
    {
      Application.Current.Dispatcher.Invoke(() => IsBusy = true);
      var units = await UniteFacade.Organizations.GetUnitsWithAssignRightsForUser(UniteFacade.CurrentUser);

      var assignmentAreas = await UniteFacade.AssignmentAreas.GetAll();
      // Pairs each unit with the assignment area whose organization id matches the unit id, then
      // drops areas that use the work-schedule strategy.
      var pairs = EnumerableExtensions.PairOnIdWith(units, assignmentAreas, org => org.Id, area => area.Organization.Id)
        .Where(pair => pair.Item2.WorkShiftStrategy != WorkShiftStrategy.WorkSchedule);
      // Natural ordering by parent name and then by name, so for example Ward 2 sorts before Ward
      // 10. Every row starts included, with its timings in the no-sample state.
      var orga =
        pairs.OrderBy(pair => pair.Item1.ParentName, new NaturalSortComparer()).ThenBy(pair => pair.Item1.Name, new NaturalSortComparer())
          .Select(pair => new OrganizationWithSelectionAndStatus
          {
            Id = pair.Item1.Id,
            Name = pair.Item1.Name,
            ParentName = pair.Item1.ParentName,
            AssignmentAreadId = pair.Item2.Id,
            IsIncluded = true,
            AverageTime = TimeSpan.Zero,
            MinTime = TimeSpan.MaxValue,
            MaxTime = TimeSpan.MinValue,
            AverageTimeBadges = TimeSpan.Zero,
            MinTimeBadges = TimeSpan.MaxValue,
            MaxTimeBadges = TimeSpan.MinValue,
          }).ToList();


      // Shifts are looked up one area at a time. The rows are added to the collection only after
      // all of them are filled in.
      foreach (var organization in orga)
      {
         await GetActiveShifts(organization);
      }
      OrganizationsWithSelectionAndStatus.AddRange(orga);


      Application.Current.Dispatcher.Invoke(() => IsBusy = false);

    }

    /// <summary>
    /// Refreshes the area's shifts, then picks the first active shift that is not the base shift,
    /// or else the first shift of any kind. The status text flags partially activated, never
    /// activated or changed shifts; otherwise it stays as it was.
    /// </summary>
    private async Task GetActiveShifts(OrganizationWithSelectionAndStatus organizationWithSelectionAndStatus)
    {
      await UniteFacade.WorkShifts.LoadAndUpdateShiftsForArea(organizationWithSelectionAndStatus.AssignmentAreadId, true);

      var workShifts = await UniteFacade.WorkShifts.GetWorkShiftsByAssignmentArea(organizationWithSelectionAndStatus.AssignmentAreadId);
      organizationWithSelectionAndStatus.ActiveWorkShift = workShifts.FirstOrDefault(ws => ws.IsActive && !ws.IsBase) ?? workShifts.FirstOrDefault();
      if (organizationWithSelectionAndStatus.ActiveWorkShift != null)
      {
        if (organizationWithSelectionAndStatus.ActiveWorkShift.IsPartiallyActivated)
        {
          organizationWithSelectionAndStatus.Status = "Partially activated";
        }
        else if (!organizationWithSelectionAndStatus.ActiveWorkShift.IsActive)
        {
          organizationWithSelectionAndStatus.Status = "Never activated";
        }
        else if (organizationWithSelectionAndStatus.ActiveWorkShift.IsChanged)
        {
          organizationWithSelectionAndStatus.Status = "Changed";
        }
      }
      organizationWithSelectionAndStatus.BaseWorkShift = workShifts.FirstOrDefault(ws => ws.IsBase);
    }

    /// <summary>
    /// Setting DialogResult on a window opened with ShowDialog closes it with a false result;
    /// without a View nothing happens.
    /// </summary>
    private void Cancel()
    {
      if (View != null) View.DialogResult = false;
    }

    /// <summary>
    /// Only requests a stop. The running loops see Stopping between activations or passes, and
    /// Start turns it into Stopped at the end.
    /// </summary>
    private void Stop()
    {
      if (status == StatusEnum.Running)
      {
        Application.Current.Dispatcher.Invoke(() => Status = StatusEnum.Stopping);
      }
    }

    /// <summary>
    /// Run by StartCommand. Status switches to Running at once, which disables Start and Close and
    /// enables Stop until the run ends.
    /// </summary>
    private async void Start()
    {
      // Clears the overall and per-row statistics, so numbers from an earlier run do not mix in.
      Application.Current.Dispatcher.Invoke(() => {
        Status = StatusEnum.Running;
        AverageTime = TimeSpan.Zero;
        MinTime = TimeSpan.MaxValue;
        MaxTime = TimeSpan.MinValue;
        foreach (var organizationWithSelectionAndStatus in organizationsWithSelectionAndStatus)
        {
          Reset(organizationWithSelectionAndStatus);
        }
      });


      // An unparsable or zero choice runs one pass, and a negative number runs none and ends as
      // Done.
      int.TryParse(SelectedIteration, out var max);
      if (max == 0) max = 1;

      if (Sequential)
      {
        // Each pass is timed as a whole, including the shift refreshes inside Activate.
        for (var i = 0; i < max; ++i)
        {
          var watch = new Stopwatch();
          watch.Start();

          // A stop request, an error or a partially activated shift ends the pass after the
          // current row.
          foreach (var team in organizationsWithSelectionAndStatus)
          {
            await Activate(team);

            // Abort test on error
            if (Status == StatusEnum.Stopping)
              break;
          }

          var index = i;
          watch.Stop();
          var elapsed = watch.Elapsed;
          Application.Current.Dispatcher.Invoke(() => {
            // Running average over passes: with index 2, a previous average of 4000 ms and a pass
            // of 5500 ms, (5500 + 4000 × 2) / 3 = 4500 ms. The min and max setters keep the
            // extremes of the raw pass times.
            AverageTime = TimeSpan.FromMilliseconds((elapsed.TotalMilliseconds + AverageTime.TotalMilliseconds * index) / (index + 1));
            MinTime = TimeSpan.FromMilliseconds(watch.ElapsedMilliseconds);
            MaxTime = TimeSpan.FromMilliseconds(watch.ElapsedMilliseconds);

          });
          // Abort test on error
          if (Status == StatusEnum.Stopping)
            break;
        }
      }
      else
      {
        for (var i = 0; i < max; ++i)
        {
          var watch = new Stopwatch();
          watch.Start();

          // All rows activate at once, and excluded rows return immediately. A stop is seen only
          // after the whole pass finishes.
          await Task.WhenAll(organizationsWithSelectionAndStatus.Select(Activate));
          watch.Stop();
          var elapsed = watch.Elapsed;
          var index = i;
          Application.Current.Dispatcher.Invoke(() => {
            AverageTime =
                TimeSpan.FromMilliseconds((elapsed.TotalMilliseconds + AverageTime.TotalMilliseconds * index) / (index + 1));
            MinTime = TimeSpan.FromMilliseconds(watch.ElapsedMilliseconds);
            MaxTime = TimeSpan.FromMilliseconds(watch.ElapsedMilliseconds);
          });

          // Abort test on error
          if (Status == StatusEnum.Stopping)
            break;
        }
      }

      // A run that never entered Stopping ends as Done. A run stopped by the user, by an error or
      // by a partial activation ends as Stopped.
      Application.Current.Dispatcher.Invoke(() => Status = Status == StatusEnum.Running ? StatusEnum.Done : StatusEnum.Stopped);
    }

    /// <summary>
    /// Returns a row to its no-sample state. The sentinels pass the checks in the min and max
    /// setters, so they always take effect.
    /// </summary>
    private static void Reset(OrganizationWithSelectionAndStatus organizationsWithSelectionAndStatus)
    {
      organizationsWithSelectionAndStatus.NumberOfIterations = 0;
      organizationsWithSelectionAndStatus.MinTime = TimeSpan.MaxValue;
      organizationsWithSelectionAndStatus.MaxTime = TimeSpan.MinValue;
      organizationsWithSelectionAndStatus.AverageTime = TimeSpan.Zero;
      organizationsWithSelectionAndStatus.MinTimeBadges = TimeSpan.MaxValue;
      organizationsWithSelectionAndStatus.MaxTimeBadges = TimeSpan.MinValue;
      organizationsWithSelectionAndStatus.AverageTimeBadges = TimeSpan.Zero;
    }

    private async Task Activate(OrganizationWithSelectionAndStatus organizationWithSelectionAndStatus)
    {
      if (!organizationWithSelectionAndStatus.IsIncluded)
      {
        // Excluded rows get a dash and no timing.
        organizationWithSelectionAndStatus.Status = "-";
        return;
      }

      // Refreshes the area before timing starts, so the activation works on current data.
      await UniteFacade.WorkShifts.LoadAndUpdateShiftsForArea(organizationWithSelectionAndStatus.AssignmentAreadId, true);

      // The timed span covers fetching the shift and activating its assignments, not the refreshes
      // around them.
      var watch = new Stopwatch();
      watch.Start();
      long elapsed = 0;
      try
      {
        organizationWithSelectionAndStatus.Status = "Activating " + (organizationWithSelectionAndStatus.NumberOfIterations + 1);
        // Re-fetches the shift so the activation passes its current UserAssignmentsVersion. A null
        // ActiveWorkShift throws here and ends up in the catch.
        var workShift = await UniteFacade.WorkShifts.GetWorkShift(organizationWithSelectionAndStatus.ActiveWorkShift.Id);
        await UserAssignmentFacade.Instance.ActivateAssignments(workShift.Id, workShift.UserAssignmentsVersion, null);
        watch.Stop();
        elapsed = watch.ElapsedMilliseconds;

        // Reloads after activation so that IsPartiallyActivated and the shift given to the badge
        // update reflect the result.
        await UniteFacade.WorkShifts.LoadAndUpdateShiftsForArea(organizationWithSelectionAndStatus.AssignmentAreadId, true);
        workShift = await UniteFacade.WorkShifts.GetWorkShift(organizationWithSelectionAndStatus.ActiveWorkShift.Id);

        var rtlsBadgesElapsed = 0L;
        // The badge update is timed on its own by restarting the same stopwatch.
        if (ActivateRTLSBadges)
        {
          watch.Restart();
          await SystemSetupFacade.Instance.SetWorkshiftRtlsBadges(workShift, UniteFacade.CurrentSite);
          watch.Stop();
          rtlsBadgesElapsed = watch.ElapsedMilliseconds;
        }

        // ReportTiming runs before the increment because it treats NumberOfIterations as the count
        // of earlier samples.
        Application.Current.Dispatcher.Invoke(() => {
          ReportTiming(organizationWithSelectionAndStatus, elapsed);
          if (ActivateRTLSBadges)
            ReportRtlsBadgesTiming(organizationWithSelectionAndStatus, rtlsBadgesElapsed);
          organizationWithSelectionAndStatus.NumberOfIterations++;
          // A partial activation stops the whole test, not just this row.
          if (workShift.IsPartiallyActivated)
          {
            Status = StatusEnum.Stopping;
            organizationWithSelectionAndStatus.Status = "Partially activated " + organizationWithSelectionAndStatus.NumberOfIterations;
          }
          else
          {
            organizationWithSelectionAndStatus.Status = "Done " + organizationWithSelectionAndStatus.NumberOfIterations;
          }
        });
      }
      catch (Exception e)
      {
        // When the failure comes before activation finishes, the time up to the error is recorded
        // as the activation time. NumberOfIterations is not increased, the exception message
        // replaces the row status, and the test stops.
        watch.Stop();
        ReportTiming(organizationWithSelectionAndStatus, (elapsed > 0 ? elapsed : watch.ElapsedMilliseconds));
        if (elapsed > 0 && ActivateRTLSBadges)
          ReportRtlsBadgesTiming(organizationWithSelectionAndStatus, watch.ElapsedMilliseconds);
        Application.Current.Dispatcher.Invoke(() => {
          Status = StatusEnum.Stopping;
          organizationWithSelectionAndStatus.Status = e.Message;
        });
      }
    }

    /// <summary>
    /// Running average from the previous count: with NumberOfIterations 2, an average of 100 ms and
    /// a new 130 ms sample, (130 + 100 × 2) / 3 = 110 ms. Min and max receive the raw sample and
    /// keep it only if it is a new extreme.
    /// </summary>
    private static void ReportTiming(OrganizationWithSelectionAndStatus organizationWithSelectionAndStatus, long elapsed)
    {
      organizationWithSelectionAndStatus.AverageTime =
    TimeSpan.FromMilliseconds((elapsed + organizationWithSelectionAndStatus.AverageTime.TotalMilliseconds
                               * organizationWithSelectionAndStatus.NumberOfIterations)
                              / (organizationWithSelectionAndStatus.NumberOfIterations + 1));
      organizationWithSelectionAndStatus.MinTime = TimeSpan.FromMilliseconds(elapsed);
      organizationWithSelectionAndStatus.MaxTime = TimeSpan.FromMilliseconds(elapsed);
    }

    /// <summary>
    /// Same computation for the RTLS badge update, sharing NumberOfIterations with the activation
    /// timing.
    /// </summary>
    private static void ReportRtlsBadgesTiming(OrganizationWithSelectionAndStatus organizationWithSelectionAndStatus, long elapsed)
    {
      organizationWithSelectionAndStatus.AverageTimeBadges =
TimeSpan.FromMilliseconds((elapsed + organizationWithSelectionAndStatus.AverageTimeBadges.TotalMilliseconds
                           * organizationWithSelectionAndStatus.NumberOfIterations)
                          / (organizationWithSelectionAndStatus.NumberOfIterations + 1));
      organizationWithSelectionAndStatus.MinTimeBadges = TimeSpan.FromMilliseconds(elapsed);
      organizationWithSelectionAndStatus.MaxTimeBadges = TimeSpan.FromMilliseconds(elapsed);
    }

    #region enum StatusEnum
    /// <summary>
    /// Run lifecycle: Ready, then Running, ending as Done, or going through Stopping to Stopped.
    /// </summary>
    enum StatusEnum
    {
      Ready, Running, Stopping, Stopped, Done
    }
    #endregion

    #region Final Properties
    /// <summary>
    /// When true, each successful activation is followed by a timed RTLS badge update for the shift
    /// at the current site.
    /// </summary>
    public bool ActivateRTLSBadges { get; set; }

    /// <summary>
    /// Window that hosts this view model; Cancel closes it through DialogResult.
    /// </summary>
    public Window View { get; set; }

    public DelegateCommand StartCommand { get; }

    public DelegateCommand StopCommand { get; }

    public DelegateCommand CloseCommand { get; }

    /// <summary>
    /// Text of the chosen pass count from Iterations.
    /// </summary>
    public string SelectedIteration { get; set; }

    #endregion

    public string MinTimeString
    {
      get
      {
        if (minTime == TimeSpan.MaxValue) return string.Empty;
        return TimeSpanString(minTime);
      }
    }

    private static string TimeSpanString(TimeSpan ts)
    {
      var s = ts.ToString();
      return s.Substring(0, Math.Min(s.Length, 12));
    }

    public TimeSpan MinTime
    {
      get
      {
        return minTime;
      }
      // Same running-minimum rule as in the row class, applied to whole-pass times.
      set
      {
        if (value == TimeSpan.MaxValue || value < minTime)
        {
          minTime = value;
        }
        OnPropertyChanged(() => MinTime);
        OnPropertyChanged(() => MinTimeString);
      }
    }

    public string MaxTimeString
    {
      get
      {
        if (maxTime == TimeSpan.MinValue) return string.Empty;
        return TimeSpanString(maxTime);
      }
    }

    public TimeSpan MaxTime
    {
      get
      {
        return maxTime;
      }
      // Same running-maximum rule as in the row class, applied to whole-pass times.
      set
      {
        if (value == TimeSpan.MinValue || value > maxTime)
        {
          maxTime = value;
        }
        OnPropertyChanged(() => MaxTime);
        OnPropertyChanged(() => MaxTimeString);
      }
    }

    public string AverageTimeString
    {
      get
      {
        if (AverageTime == TimeSpan.Zero) return string.Empty;
        return TimeSpanString(AverageTime);
      }
    }

    public TimeSpan AverageTime
    {
      get
      {
        return averageTime;
      }
      set
      {
        averageTime = value;
        OnPropertyChanged(() => AverageTimeString);
      }
    }

    private StatusEnum status;
    /// <summary>
    /// Each change updates the StatusString text and makes the three commands check again whether
    /// they can run.
    /// </summary>
    private StatusEnum Status
    {
      get
      {
        return status;
      }
      set
      {
        status = value;
        StatusString = status.ToString();
        StartCommand.RaiseCanExecuteChanged();
        StopCommand.RaiseCanExecuteChanged();
        CloseCommand.RaiseCanExecuteChanged();
      }
    }

    private string statusString;

    /// <summary>
    /// Name of the current StatusEnum value, for example Running.
    /// </summary>
    public string StatusString
    {
      get
      {
        return statusString;
      }
      set
      {
        statusString = value;
        OnPropertyChanged(() => StatusString);
      }
    }
  }
}
