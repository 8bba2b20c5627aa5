/*
 * Holds the stored state of a partial view model: assignment roles and history, staff and device
 * selections, the selected work shift, search texts, header and tooltip strings, loading and
 * saving flags, two timers and a refresh manager. Only fields are declared here, and all of them
 * are private except the read-only LoggedInUserId.
 */
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Prism.Services;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Threading;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.CriticalAlarm.Presentation;
using Ascom.Unite.Services;
using Ascom.Unite.Services.DataContracts;
using System.Windows;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
  public partial class MainViewModel : ViewModelBase
  {
    private List<AssignmentRoleModel> assignmentRoles;

    private readonly AssignmentHistory assignmentHistory;

    private bool expandRooms;

    private bool waitingInOnShiftSelectorRefresh;

    private bool waitingInOnStaffAndDevicesRefresh;

    private bool waitingInOnAssignmentsAndLocationsRefresh;

    /// <summary>
    /// Timer resolves to System.Timers.Timer through the using directives, because System.Threading
    /// is not imported.
    /// </summary>
    private Timer saveShiftTimer;

    private int saveShiftElapsedTime;

    private bool userCanOnlyHandleItself = false;

    /// <summary>
    /// Being readonly, this can be assigned only in its declaration or in a constructor, so it
    /// stays fixed for the life of the instance.
    /// </summary>
    public readonly int LoggedInUserId;

    private LocationModel locationForUnitRoleAssignments;

    private bool userAssignmentsExistInDatabase;

    private bool isLoading;

    private WorkShiftModel selectedWorkShift;

    private bool previouslyActivated;

    private DeviceWithUserModel selectedStaff;

    private DeviceWithUserModel selectedDevice;

    private string phoneChangeNames;

    private string clickToSelectTooltip;

    private string changePhoneHeaderText;

    private string clearAssignmentsHeaderText;

    private string replaceAssignmentsHeaderText;

    private bool showingNeededAssignments;

    private bool hasInvalidAssignments;

    private LocationWithRolesModel currentLocationRoleCopy;

    /// <summary>
    /// This is fully qualified because it is a different timer type from saveShiftTimer, with its
    /// own API.
    /// </summary>
    private System.Threading.Timer justSavedTimer;

    private bool wasJustSaved;

    private bool assignmentsChanged;

    private bool noShiftIsStarted;

    private bool workShiftChanged;

    private bool workShiftPartiallyActivated;

    private bool isSavingShift;

    private int saveShiftCurrentCount;

    /// <summary>
    /// The staff and device searches use matching fields: current text, last text, a
    /// list-visibility flag and an empty-result flag, with the device side adding a button flag.
    /// </summary>
    private string searchStaffText;

    private string lastSearchStaffText;

    private bool showSearchStaffList;

    private bool isEmptySearch;

    private string searchDevicesText;

    private string lastSearchDevicesText;

    private bool showSearchDeviceList;

    private bool showSearchHospitalDeviceButton;

    private bool isEmptyDeviceSearch;    
    private MainViewRefreshManager refreshManager;
  }
}
