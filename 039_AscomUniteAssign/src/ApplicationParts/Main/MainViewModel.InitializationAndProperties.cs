/*
 * Builds the main assignment view model. It loads the assignment area, settings, work shifts,
 * roles, devices, staff, location rows and assignments in a fixed order, because later steps read
 * AssignmentArea.Id and the chosen shift. A failing loader wraps its error in
 * InitializeViewModelException with a user-facing message. Initialize catches it, records it in
 * the shell history, shows an error dialog and navigates to a blank view. Shift changes pass
 * through a confirmation step that can save, discard or roll back pending edits before assignments
 * reload. Staff and device selection are mutually exclusive and feed SelectedCard, and the
 * subscriptions made by InitializeEventHandlers are removed in Unload.
 */
namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Assign.Common;
    using Ascom.Unite.Assign.Controls;
    using Ascom.Unite.Assign.Converters;
    using Ascom.Unite.Assign.Data;
    using Ascom.Unite.Assign.LocalizedResources;
    using Ascom.Unite.Assign.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.Common;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.Commands;
    using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
    using Ascom.Unite.Services.Commands.DataContracts;
    using Ascom.Unite.Services.Commands.Queries;
    using Ascom.Unite.Services.Commands.QueryResults;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Commands;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class MainViewModel : ViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets whether the user's role only allows him to view or modify its own assignments.
        /// </summary>
        public bool UserCanOnlyHandleItself
        {
            get
            {
                return userCanOnlyHandleItself;
            }
            set
            {
                userCanOnlyHandleItself = value;
                // Raised on every set, even when the value is unchanged, so bindings and anything
                // listening always re-read it.
                this.OnPropertyChanged(() => this.UserCanOnlyHandleItself);
            }
        }

        #region UserAssignmentsExistInDatabase
        /// <summary>
        /// This indicates whether the assignments exist in Assignment Subsystem Database.
        /// It is used to color the assignments red if there is no assignment in the database.
        /// </summary>
        public bool UserAssignmentsExistInDatabase
        {
            get
            {
                return userAssignmentsExistInDatabase;
            }
            set
            {
                SetProperty(ref userAssignmentsExistInDatabase, value);
            }
        }
        #endregion

        #region IsLoading
        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }
            set
            {
                // Set to true around the whole Initialize load sequence and around the assignment
                // refresh after a shift change.
                this.SetProperty(ref this.isLoading, value);
            }
        }
        #endregion

        #region Initialize/Unload
        /// <summary>
        /// Initialize the instance.
        /// </summary>
        /// <param name="svm">Parent view model.</param>
        /// <param name="facade">The interface to make interaction with the Platform possible.</param>
        public async override void Initialize(IShellViewModel svm, IUniteFacade facade)
        {
            // The method is async void, so the caller does not wait for the loads below, and any
            // exception must be handled inside this method or it escapes to the dispatcher.
            base.Initialize(svm, facade);

            try
            {
                IsLoading = true;
                // Must come first: the expand-rooms setting key and LoadWorkShifts both read
                // AssignmentArea.Id. If it throws, none of the later steps run.
                await LoadAssignmentArea();

                // The setting key is built from the area id, so each assignment area keeps its own
                // expand-rooms flag.
                ExpandRooms = await SystemSetupFacade.Instance.GetApplicationBoolSetting(Constants.PlatformApplicationIdentifierGuid, AssignApplication.GetExpandRoomsInRoleBasedAssignSettingsKey(this.AssignmentArea.Id), false,
                    this.UniteFacade.CurrentSite.ServerEndpoint);

                // Falls back to algorithm 1 when the query returns no items or the first item has
                // no IntValue.
                UserNameConverter.NameShorteningAlgorithm = (await CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(new ApplicationSettingLiteQuery(
                        Constants.PlatformApplicationIdentifierGuid, "uniteassign", "NameShorteningAlgorithm", false))).Items.FirstOrDefault()?.IntValue ?? 1;

                // Runs before devices and staff are loaded, so
                // DeviceWithUserModel.AllowDeviceLessAssignments is already decided when the
                // models are built.
                await CheckViewVersion();

                await LoadWorkShifts();

                await LoadAssignmentRoles();

                await LoadDevices();

                await LoadStaff();

                await LoadLocationsWithRoles();

                // Assignments are refreshed only after every lookup list above has been loaded and
                // the shift has been chosen by LoadWorkShifts.
                await RefreshAssignments(false);

                // Subscriptions are made only after all loads succeed. A failed initialization
                // leaves no handlers attached, so the catch paths have nothing to undo.
                InitializeEventHandlers();

                // For users limited to their own assignments, the edit command is told to
                // re-evaluate CanExecute now that the data is loaded.
                if (userCanOnlyHandleItself)
                {
                    this.EditStaffCommand.RaiseCanExecuteChanged();
                }

                IsLoading = false;
            }
            catch (InitializeViewModelException i)
            {
                // InitializeViewModelException carries the view and method name for the history
                // entry. The inner exception is logged only when present, while the dialog always
                // shows the localized message built by the loader.
                if (i.InnerException != null)
                {
                    ShellViewModel.History.AddException(i.InnerException, i.ViewName, i.MethodName);
                }

                ShellViewModel.ShowInformationDialog(Strings.MainView_LoadFail_Title, i.Message, FeedbackKind.Error);
                ShellViewModel.GoToBlankMainView();
            }
            catch (Exception e)
            {
                // Any other failure is logged under fixed names and shown with the generic
                // load-failure message.
                ShellViewModel.History.AddException(e, "MainView", "Initialize");
                ShellViewModel.ShowInformationDialog(Strings.MainView_LoadFail_Title, Strings.MainView_LoadFail_Message, FeedbackKind.Error);
                ShellViewModel.GoToBlankMainView();
            }
        }

        /// <summary>
        /// Unloads the Main viewmodel.
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            // Mirrors InitializeEventHandlers so the shell and the change listeners stop calling
            // into this view model after it is unloaded.
            this.ShellViewModel.ShellClicked -= OnShellClicked;

            this.StopListeningForPatientInfoChanges();
            this.StopListeningForModelChanges();
        }

        /// <summary>
        /// Initializes event handlers.
        /// </summary>
        public void InitializeEventHandlers()
        {
            this.StartListeningForPatientInfoChanges();
            this.StartListeningForModelChanges();
            // Any click on the shell clears the current staff or device selection through
            // OnShellClicked.
            this.ShellViewModel.ShellClicked += OnShellClicked;
        }
        #endregion

        #region BusyWaiter
        public BusyWaiter BusyWaiter { get; }
        #endregion

        #region Commands

        #region AssignCommand
        /// <summary>
        /// The command to assign the unit, staff or room to the assignment.
        /// </summary>
        public DelegateCommand<RoleAssignmentModel> AssignCommand { get; }
        #endregion

        #region AssignAllLocationsForRoleCommand
        /// <summary>
        /// The command to assign the first selected staff or device to all locations in one role.
        /// </summary>
        public DelegateCommand<AssignmentRoleModel> AssignAllLocationsForRoleCommand { get; }
        #endregion

        #region UnassignCommand
        /// <summary>
        /// The command to remove assignment from a staff or unit.
        /// </summary>
        public DelegateCommand<RoleAssignmentModel> UnassignCommand { get; }
        #endregion

        #region ClearAllLocationsForRoleCommand
        /// <summary>
        /// The command to clear all assignments in one role.
        /// </summary>
        public DelegateCommand<AssignmentRoleModel> ClearAllLocationsForRoleCommand { get; }
        #endregion

        #region ClearAllCommand
        /// <summary>
        /// The command to clear all without confirmation.
        /// </summary>
        public DelegateCommand ClearAllCommand { get; }
        #endregion

        #region EditStaffCommand
        /// <summary>
        /// The command to edit a staff.
        /// </summary>
        public DelegateCommand<DeviceWithUserModel> EditStaffCommand { get; }
        #endregion

        #region HelpCommand
        /// <summary>
        /// The command to describe partial activation.
        /// </summary>
        public DelegateCommand PartialActivationHelpCommand { get; }
        #endregion

        #region SaveCommand
        /// <summary>
        /// The command to save the assignments which have been made.
        /// </summary>
        public DelegateCommand SaveCommand { get; }
        #endregion

        #region CancelCommand
        /// <summary>
        /// The command to revert the assignments which have been made.
        /// </summary>
        public DelegateCommand CancelCommand { get; }
        #endregion

        #region ActivateCommand
        /// <summary>
        /// The command to activate the selected work shift.
        /// </summary>
        public DelegateCommand ActivateCommand { get; }
        #endregion

        #region OpenTransmitterOverviewCommand
        /// <summary>
        /// The command to open the transmitter overview.
        /// </summary>
        public DelegateCommand OpenStaffOverviewCommand { get; }
        #endregion

        #region RemoveStaffAssignmentsCommands
        /// <summary>
        /// Command to clear all responsibilities for a staff.
        /// </summary>
        public DelegateCommand<DeviceWithUserModel> ClearStaffAssignmentsCommand { get; }
        #endregion

        #region ReplaceStaffAssignmentsCommand
        /// <summary>
        /// Command to replace all responsibilities for a staff.
        /// </summary>
        public DelegateCommand<DeviceWithUserModel> ReplaceStaffAssignmentsCommand { get; }
        #endregion

        #region SelectStaffFromAssignmentCommand
        /// <summary>
        /// Command to select the staff corresponding to the assignment.
        /// </summary>
        public DelegateCommand<DeviceWithUserModel> SelectStaffFromAssignmentCommand { get; }
        #endregion

        #region DeselectStaffAndDeviceCommand
        /// <summary>
        /// Command to set selected staff and device to null.
        /// </summary>
        public DelegateCommand DeselectStaffAndDeviceCommand { get; }
        #endregion

        #region UndoCommand
        /// <summary>
        /// Command to revert last assignment, and mark its staff or device.
        /// </summary>
        public DelegateCommand UndoCommand { get; }
        #endregion

        #region CopyRowCommand
        /// <summary>
        /// Command to save the row in memory. It is to be pasted later.
        /// </summary>
        public DelegateCommand<LocationWithRolesModel> CopyRowCommand { get; }
        #endregion

        #region PasteRowCommand
        /// <summary>
        /// Command to clear the row belonging the this one and add assignment for each role that has assignments.
        /// </summary>
        public DelegateCommand<LocationWithRolesModel> PasteRowCommand { get; }
        #endregion

        #region AddRowCommand
        /// <summary>
        /// Command to add a row. Unlike earlier rows, this one may not be made by a default location.
        /// </summary>
        public DelegateCommand<LocationWithRolesModel> AddRowCommand { get; }
        #endregion

        #region DeleteRowCommand
        /// <summary>
        /// Command to delete a non-default row after asking.
        /// </summary>
        public DelegateCommand<LocationWithRolesModel> DeleteRowCommand { get; }
        #endregion

        #region PrintCommand
        /// <summary>
        /// Command to print the assignments.
        /// </summary>
        public DelegateCommand PrintCommand { get; }
        #endregion

        #region ToExcelCommand
        /// <summary>
        /// Command to export the assignments to Excel.
        /// </summary>
        public DelegateCommand ToExcelCommand { get; }
        #endregion
        #endregion

        #region ShellViewModel Event Handlers
        private void OnShellClicked(object sender, EventArgs e)
        {
            this.DeselectStaffAndDevice();
        }
        #endregion

        #region AssignmentArea
        public AssignmentAreaModel AssignmentArea { get; private set; }
        /// <summary>
        /// Takes the first area returned for the current unit. If the unit has none, First throws,
        /// and that is wrapped like a service error, so initialization ends with the
        /// configuration-error dialog.
        /// </summary>
        private async Task LoadAssignmentArea()
        {
            try
            {
                var assignmentAreas = await UniteFacade.AssignmentAreas.GetAssignmentAreasByOrganizations(new[] { ShellViewModel.CurrentUnit.Id });
                AssignmentArea = assignmentAreas.First();
            }
            catch (Exception e)
            {
                // The message combines the configuration-error text and the load-failure text,
                // formatted with the current unit's name.
                throw new InitializeViewModelException("MainView", "LoadAssignmentArea",
                    string.Format($"{Strings.Common_Dialog_Configuration_Error}{Environment.NewLine}{Strings.MainView_LoadAssignmentAreaFail_Message}", ShellViewModel.CurrentUnit.Name), e);
            }
        }
        #endregion

        #region WorkShifts
        /// <summary>
        /// Queries only while installedEventViewVersion is null or empty; once a version string, or
        /// the "Not installed" marker, is stored, later calls return at once.
        /// </summary>
        private async Task CheckViewVersion()
        {
            if (installedEventViewVersion.IsNullOrEmpty())
            {
                // Asks for exactly one application by a fixed id. The version of the first result
                // is cached, or "Not installed" when no result comes back.
                var viewResult = await CommandFacade.SendQuery<ApplicationLightQueryResult>(new ApplicationLightQuery(true, new[] { Guid.Parse("D75C774C-DD62-47C5-8174-5802460BC87A") }));

                installedEventViewVersion = viewResult.ApplicationLights?.FirstOrDefault()?.Version
                    ?? "Not installed";

                // Device-less assignments are allowed only when the query did not fault and no
                // returned application has a bad version. An empty result list passes, because Any
                // finds nothing.
                DeviceWithUserModel.AllowDeviceLessAssignments =
                    !viewResult.IsFaulted
                    && !viewResult.ApplicationLights.Any(item => BadViewVersion(item.Version));
            }
        }

        /// <summary>
        /// Parses the text before the first space as a Version; text that does not parse counts as
        /// bad. Example: "4.10.2 beta" gives 4.10.2, whose minor part 10 exceeds 8, so it is not
        /// bad. "4.7" is below 4.8 and is bad, and "abc" fails to parse and is bad.
        /// </summary>
        private bool BadViewVersion(string version)
        {
            if (!Version.TryParse(version.Split(' ')[0], out Version gotVersion))
            {
                return true;
            }
            return gotVersion < Version.Parse("4.8");
        }

        #region WorkShifts
        /// <summary>
        /// Gets the list of shift to present in the list of shifts.
        /// </summary>
        public ObservableCollection<WorkShiftModel> WorkShifts { get; }
        #endregion

        #region SelectedWorkShift
        /// <summary>
        /// Gets or sets the currently selected work shift.
        /// </summary>
        public WorkShiftModel SelectedWorkShift
        {
            get
            {
                return this.selectedWorkShift;
            }
            set
            {
                // The setter never assigns directly. ConfirmShiftChange may reject the value, or
                // assign it only after awaiting a save, so the field can lag behind the binding.
                ConfirmShiftChange(value);
            }
        }

        /// <summary>
        /// Being async void, it returns to the setter before any save or refresh finishes.
        /// Selecting the same shift does nothing. With pending edits, a dialog result that converts
        /// to false cancels the change; a true result uses Accepted to choose between saving first
        /// and discarding the edits. A failed save cancels the change as well.
        /// </summary>
        private async void ConfirmShiftChange(WorkShiftModel newShift)
        {
            if (selectedWorkShift == newShift)
            {
                return;
            }

            if (AssignmentsChanged)
            {
                var confirmation = ShellViewModel.ShowConfirmationDialog(Strings.ApplicationName, Strings.MainView_ConfirmShiftChange_Query, "",
                    FeedbackKind.Warning, Strings.Common_Dialog_Label_Yes, Strings.Common_Dialog_Label_Cancel, Strings.Common_Dialog_Label_No);

                if (confirmation)
                {
                    if (confirmation.Accepted)
                    {
                        if (! await Save())
                        {
                            CancelShiftChange(newShift);
                            return;
                        }
                    }
                    else
                    {
                        // Discards the pending edits by clearing the flag, so the reload below
                        // replaces them without another prompt.
                        AssignmentsChanged = false;
                    }
                }
                else
                {
                    CancelShiftChange(newShift);
                    return;
                }
            }

            selectedWorkShift = newShift;
            // Records whether the newly selected shift was already active; a missing shift counts
            // as not active.
            previouslyActivated = selectedWorkShift?.IsActive ?? false;

            // SaveCommandStartsShift depends on the selected shift, so both are notified together.
            this.OnPropertyChanged(() => this.SelectedWorkShift);
            this.OnPropertyChanged(() => this.SaveCommandStartsShift);
            IsLoading = true;
            // Reloads the assignments for the new shift, wrapped in IsLoading so the view shows it
            // as busy.
            await RefreshAssignments(false);
            IsLoading = false;
        }

        /// <summary>
        /// Sets the field to the rejected shift, then restores the old one in a queued dispatcher
        /// callback. The notifications are raised after the current binding update has finished, so
        /// the bound control re-reads and shows the old shift.
        /// </summary>
        private void CancelShiftChange(WorkShiftModel newShift)
        {
            var oldShift = selectedWorkShift;
            selectedWorkShift = newShift;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.selectedWorkShift = oldShift;
                this.OnPropertyChanged(() => this.SelectedWorkShift);
                this.OnPropertyChanged(() => this.SaveCommandStartsShift);
            }));
        }
        #endregion

        #region LoadWorkShifts
        /// <summary>
        /// First asks the facade to load and update the area's shifts, then reads them, skips base
        /// shifts and sorts them with NaturalSortComparer on Name.
        /// </summary>
        private async Task LoadWorkShifts()
        {
            try
            {
                await UniteFacade.WorkShifts.LoadAndUpdateShiftsForArea(this.AssignmentArea.Id);

                var workShifts = (await UniteFacade.WorkShifts.GetWorkShiftsByAssignmentArea(this.AssignmentArea.Id)).Where(ws => !ws.IsBase);
                // Captured before Clear so the previous selection can be restored if it is still
                // listed.
                var currentShift = this.selectedWorkShift;
                this.WorkShifts.Clear();

                this.WorkShifts.AddRange(workShifts.OrderBy(ws => ws.Name, new NaturalSortComparer()));

                // Selection rules: a single shift is always selected; otherwise the previous shift
                // is kept, matched by Id, if it is still in the list; otherwise the first active
                // shift; otherwise the first shift. The result is null only when the list is
                // empty.
                if (this.WorkShifts.Count == 1)
                {
                    this.selectedWorkShift = this.WorkShifts.Single();
                }
                else if (currentShift != null && this.WorkShifts.Contains(currentShift))
                {
                    this.selectedWorkShift = this.WorkShifts.First(ws => ws.Id == currentShift.Id);
                }
                else
                {
                    this.selectedWorkShift = this.WorkShifts.FirstOrDefault(ws => ws.IsActive);

                    if (this.selectedWorkShift == null && this.WorkShifts.Any())
                    {
                        this.selectedWorkShift = this.WorkShifts.First();
                    }
                }

                if (this.selectedWorkShift != null)
                {
                    // Example: with one inactive shift, WorkShiftChanged is true and
                    // NoShiftIsStarted is false. With two shifts that are both inactive,
                    // NoShiftIsStarted is true, and WorkShiftChanged follows only the selected
                    // shift's IsChanged.
                    this.WorkShiftChanged = this.selectedWorkShift.IsChanged || (this.WorkShifts.Count == 1 && !this.selectedWorkShift.IsActive);
                    this.NoShiftIsStarted = this.WorkShifts.Count > 1 && this.WorkShifts.All(ws => !ws.IsActive);
                    this.WorkShiftPartiallyActivated = this.selectedWorkShift.IsPartiallyActivated;
                    this.previouslyActivated = this.selectedWorkShift.IsActive;
                }

                // selectedWorkShift was set through the field, which bypasses ConfirmShiftChange
                // and its refresh, so the notifications are raised here by hand.
                this.OnPropertyChanged(() => this.SelectedWorkShift);
                this.OnPropertyChanged(() => this.SaveCommandStartsShift);
            }
            catch (Exception e)
            {
                throw new InitializeViewModelException("MainView", "LoadWorkShifts",
                    string.Format($"{Strings.Common_Dialog_Configuration_Error}{Environment.NewLine}{Strings.MainView_LoadWorkShiftsFail_Message}", ShellViewModel.CurrentUnit.Name), e);
            }

            // Checked after the try block, so this no-shifts message is not caught by the catch
            // above and replaced with the generic configuration message.
            if (!this.WorkShifts.Any())
            {
                throw new InitializeViewModelException("MainView", "LoadWorkShifts", string.Format(Strings.MainView_NoShifts_Warning_Message, ShellViewModel.CurrentUnit.Name));
            }
        }
        #endregion

        #region SaveCommandStartsShift
        /// <summary>
        /// With exactly one shift, saving always starts it. Otherwise it is true only when the
        /// selected shift is already active, and false when nothing is selected.
        /// </summary>
        public bool SaveCommandStartsShift
        {
            get
            {
                if (WorkShifts.Count == 1)
                {
                    return true;
                }
                else
                {
                    return SelectedWorkShift?.IsActive ?? false;
                }
            }
        }
        #endregion
        #endregion

        #region Devices
        /// <summary>
        /// Gets the list of devices to present in the list of staff.
        /// </summary>
        public ObservableCollection<DeviceWithUserModel> Devices { get; }
        #endregion

        #region SelectedStaff

        /// <summary>
        /// Gets or sets the currently selected staff.
        /// </summary>
        public DeviceWithUserModel SelectedStaff
        {
            get
            {
                return this.selectedStaff;
            }

            set
            {
                // Logs the old and new value to the shell history before the change is applied.
                this.ShellViewModel.History.AddInput("MainView", nameof(SelectedStaff), this.selectedStaff, value);
                this.SetProperty(ref this.selectedStaff, value);
                // Clears the device through its field, not its setter, so there is no second
                // history entry or highlight pass; SelectedDevice is notified by hand instead.
                // Setting staff to null still clears the device.
                this.selectedDevice = null;
                this.OnPropertyChanged(() => this.SelectedDevice);
                this.OnPropertyChanged(() => this.SelectedStaffHasAssignments);
                this.OnPropertyChanged(() => this.SelectedCard);
                this.OnPropertyChanged(() => this.MayAssignAllLocationsForRole);
                UpdateClickToSelectTooltip();
                // Highlights the assignments of the new staff, which may be null, after the
                // tooltip is updated.
                UpdateHiglightedAssignments(this.SelectedStaff);
            }
        }
        #endregion

        #region SelectedDevice

        /// <summary>
        /// Gets or sets the currently selected device.
        /// </summary>
        public DeviceWithUserModel SelectedDevice
        {
            get
            {
                return this.selectedDevice;
            }

            set
            {
                this.ShellViewModel.History.AddInput("MainView", nameof(SelectedDevice), this.selectedDevice, value);
                this.SetProperty(ref this.selectedDevice, value);
                // Clears the staff through its field for the same reason the staff setter clears
                // the device: one history entry and one highlight pass per selection.
                this.selectedStaff = null;
                this.OnPropertyChanged(() => this.SelectedStaff);
                this.OnPropertyChanged(() => this.SelectedDeviceHasAssignments);
                this.OnPropertyChanged(() => this.SelectedCard);
                this.OnPropertyChanged(() => this.MayAssignAllLocationsForRole);
                UpdateClickToSelectTooltip();
                UpdateHiglightedAssignments(this.SelectedDevice);
            }
        }
        #endregion

        #region SelectedCard
        public DeviceWithUserModel SelectedCard
        {
            get
            {
                // The two setters clear each other, so at most one of these is non-null. Staff is
                // checked first.
                return SelectedStaff ?? SelectedDevice;
            }
        }
        #endregion

        #region MayAssignAllLocationsForRole
        public bool MayAssignAllLocationsForRole
        {
            get
            {
                // Needs a selected staff or device and a user who is not limited to their own
                // assignments.
                return SelectedCard != null && !userCanOnlyHandleItself;
            }
        }
        #endregion

        #region LoadDevices
        /// <summary>
        /// Sorts by the user's CallId before dereferencing, treating a missing user or CallId as an
        /// empty string. It then wraps each device, resolves each one in turn and keeps only those
        /// with a resolved User. The Devices collection is cleared and refilled, not replaced.
        /// </summary>
        private async Task LoadDevices()
        {
            try
            {
                var devices = await UniteFacade.DeviceAddresses.GetFunctionalAndSharedWithDeviceExtensionDeviceAddressesByOrganization(this.ShellViewModel.CurrentUnit.Id);
                var sorted = devices
                    .OrderBy(device => device?.User?.CallId ?? "", new NaturalSortComparer())
                    .Select(device => new DeviceWithUserModel(device))
                    .ToList();

                foreach (var device in sorted)
                {
                    // Awaited one device at a time, so the facade calls run sequentially in the
                    // sorted order.
                    await DereferenceDevice(device, UniteFacade);
                }

                // Drops entries whose User is still null after dereferencing.
                sorted.RemoveWhere(deviceUser => deviceUser.User == null);
                this.Devices.Clear();
                this.Devices.AddRange(sorted);

                // The search-device button shows only while the search list is hidden and there is
                // either search text or no loaded device.
                ShowSearchHospitalDeviceButton = !showSearchDeviceList && (!string.IsNullOrEmpty(searchDevicesText) || !Devices.Any());
            }
            catch (Exception e)
            {
                // The message is formatted with the unit's Id, not its Name.
                throw new InitializeViewModelException("MainView", "LoadDevices",
                    string.Format(Strings.MainView_LoadDevicesFail_Message, ShellViewModel.CurrentUnit.Id), e);
            }
        }

        /// <summary>
        /// Swaps the device's user, device type and current user for the facade's instances, looked
        /// up by id. The user and device type are replaced only when both are present. A user
        /// missing from GetUser is refreshed by id without a refresh event and picked from the
        /// result, and it may stay null.
        /// </summary>
        private async Task DereferenceDevice(DeviceWithUserModel device, IUniteFacade facade)
        {
            var user = device.Device.User;
            var deviceType = device.Device.DeviceTypeWithCategory;

            if (user != null && deviceType != null)
            {
                device.User = await facade.Users.GetUser(user.Id);

                if (device.User == null)
                {
                    var users = await facade.Users.RefreshSomeWithoutRefreshEvent(new object[] { user.Id });
                    device.User = users.SingleOrDefault(u => u.Id == user.Id);
                }

                // Writes the resolved user back onto the device, so the model and its device refer
                // to the same user object, or both to null.
                device.Device.User = device.User;
                device.Device.DeviceTypeWithCategory = await facade.DeviceTypes.GetDeviceType(deviceType.Id);
            }

            // The current user is resolved on its own, even when the device has no assigned user
            // or type, using the same fallback.
            if (device.Device.CurrentUser != null)
            {
                var currentUser = device.Device.CurrentUser;
                device.Device.CurrentUser = await facade.Users.GetUser(currentUser.Id);

                if (device.Device.CurrentUser == null)
                {
                    var users = await facade.Users.RefreshSomeWithoutRefreshEvent(new object[] { currentUser.Id });
                    device.Device.CurrentUser = users.SingleOrDefault(u => u.Id == currentUser.Id);
                }
            }
        }
        #endregion
        #endregion

        #region Staff
        /// <summary>
        /// Gets the collection of staff.
        /// </summary>
        public ObservableCollection<DeviceWithUserModel> Staff { get; }
        #endregion

        #region PhoneChangeNames

        /// <summary>
        /// Gets or sets the current names in the entry field for changes OF PHONE numbers.
        /// </summary>
        public string PhoneChangeNames
        {
            get
            {
                return this.phoneChangeNames;
            }

            set
            {
                // SetProperty returns true only when the value actually changed, so
                // HandleCloseAction does not run for repeated identical input.
                if (this.SetProperty(ref this.phoneChangeNames, value))
                {
                    this.HandleCloseAction();
                }
            }
        }
        #endregion

        #region ClickToSelectTooltip

        /// <summary>
        /// Gets or sets whether the tooltip for the staff list entry.
        /// </summary>
        public string ClickToSelectTooltip
        {
            get
            {
                return this.clickToSelectTooltip;
            }

            set
            {
                this.SetProperty(ref this.clickToSelectTooltip, value);
            }
        }
        #endregion

        #region ChangePhoneHeaderText

        /// <summary>
        /// Gets or sets whether the tooltip header for the command SELECT CHANGE PHONE to selected staff from assignment.
        /// </summary>
        public string ChangePhoneHeaderText
        {
            get
            {
                return this.changePhoneHeaderText;
            }

            set
            {
                this.SetProperty(ref this.changePhoneHeaderText, value);
            }
        }
        #endregion

        #region ClearAssignmentsHeaderText

        /// <summary>
        /// Gets or sets whether the tooltip header for the command CLEAR ASSIGNMENTS of selected staff.
        /// </summary>
        public string ClearAssignmentsHeaderText
        {
            get
            {
                return this.clearAssignmentsHeaderText;
            }

            set
            {
                this.SetProperty(ref this.clearAssignmentsHeaderText, value);
            }
        }
        #endregion

        #region ReplaceAssignmentsHeaderText

        /// <summary>
        /// Gets or sets whether the tooltip header for the command CLEAR ASSIGNMENTS of selected staff and ADD THE ASSIGNMENTS OF SELECTED ASSIGNMENT.
        /// </summary>
        public string ReplaceAssignmentsHeaderText
        {
            get
            {
                return this.replaceAssignmentsHeaderText;
            }

            set
            {
                this.SetProperty(ref this.replaceAssignmentsHeaderText, value);
            }
        }
        #endregion

        #region ShowingNeededAssignments

        /// <summary>
        /// Gets or sets whether the selected staff needs assignments.
        /// </summary>
        public bool ShowingNeededAssignments
        {
            get
            {
                return this.showingNeededAssignments;
            }

            set
            {
                this.SetProperty(ref this.showingNeededAssignments, value);
            }
        }
        #region SelectedStaffHasAssignments
        /// <summary>
        /// Has no backing field; the SelectedStaff setter raises its change notification.
        /// </summary>
        public bool SelectedStaffHasAssignments => this.selectedStaff != null && UserHasAssignments(this.selectedStaff);
        #endregion

        #region SelectedDeviceHAsAssignments
        /// <summary>
        /// Notified from the SelectedDevice setter, like the staff variant.
        /// </summary>
        public bool SelectedDeviceHasAssignments => this.selectedDevice != null && DeviceWithUserHasAssignments(this.selectedDevice);
        #endregion

        #endregion

        #region DeselectStaff
        /// <summary>
        /// Each setter clears the other selection, writes a history entry and refreshes the tooltip
        /// and highlights, so this runs that work twice with null values.
        /// </summary>
        public void DeselectStaffAndDevice()
        {
            this.SelectedStaff = null;
            this.SelectedDevice = null;
        }
        #endregion
    }
}
