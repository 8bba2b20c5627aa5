/*
 * Saves, activates and cancels the role assignments of the selected work shift, and filters the
 * staff and device lists shown beside them. The change flags (AssignmentsChanged,
 * WorkShiftChanged, WorkShiftPartiallyActivated) and pending phone changes feed HandleCloseAction,
 * which registers a save with the shell to run when the application closes. Save and Activate both
 * run ConfirmAndValidateAssignments and may also run ConfirmNotLoggedInStatus. They then call
 * DoSave and/or DoActivation under a wait cursor while a timer drives a progress count toward
 * SaveShiftCompleteCount. On success, SetJustSavedState resets the flags and starts a three-second
 * "just saved" indication. Typing search text filters either the local list or a search list, and
 * DoSearchAllStaff fills the search list with the local staff plus every non-hidden user from the
 * facade.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Ascom.Unite.Assign.ApplicationParts.InformationDialog;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using LanguageResources = Ascom.Unite.Assign.LocalizedResources;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Matches on the assigned user's id; roles with no assignment or no user never match, and
        /// a null id returns an empty list without scanning UnitRoles.
        /// </summary>
        private IReadOnlyList<RoleAssignmentModel> FindUnitAssignmentsByUser(int? userId)
        {
            if (!userId.HasValue)
            {
                return new List<RoleAssignmentModel>();
            }

            return UnitRoles.Where(r => r.Assigned?.User?.Id == userId.Value).ToList();
        }

        /// <summary>
        /// Same lookup as FindUnitAssignmentsByUser, keyed on the assigned device's id instead of
        /// the user's.
        /// </summary>
        private IReadOnlyList<RoleAssignmentModel> FindUnitAssignmentsByDevice(int? deviceAddressId)
        {
            if (!deviceAddressId.HasValue)
            {
                return new List<RoleAssignmentModel>();
            }

            return UnitRoles.Where(r => r.Assigned?.Device?.Id == deviceAddressId.Value).ToList();
        }

        /// <summary>
        /// Set to true by StartWasJustSavedIndication and reset to false by its timer three seconds
        /// later.
        /// </summary>
        public bool WasJustSaved
        {
            get => wasJustSaved;
            set => SetProperty(ref wasJustSaved, value);
        }

        /// <summary>
        /// HandleCloseAction runs only when the value really changes, because SetProperty returns
        /// false for an equal value.
        /// </summary>
        public bool AssignmentsChanged
        {
            get => assignmentsChanged;
            set
            {
                if (SetProperty(ref assignmentsChanged, value))
                {
                    HandleCloseAction();
                }
            }
        }

        /// <summary>
        /// Clears every registered close action and then re-adds a single save if any change is
        /// still pending, so once all flags are false, closing no longer saves. The Boolean result
        /// of Save is discarded by the close action. In design mode the shell is not touched.
        /// </summary>
        private void HandleCloseAction()
        {
            if (!InDesignMode)
            {
                ShellViewModel.ClearCloseActions();
                // Reads the backing fields directly; a null or empty phoneChangeNames counts as no
                // pending phone change.
                if (assignmentsChanged || workShiftChanged || workShiftPartiallyActivated || !phoneChangeNames.IsNullOrEmpty())
                {
                    ShellViewModel.AddCloseAction(async () => await Save());
                }
            }
        }

        public bool NoShiftIsStarted
        {
            get => noShiftIsStarted;
            set => SetProperty(ref noShiftIsStarted, value);
        }

        public bool WorkShiftChanged
        {
            get => workShiftChanged;
            set
            {
                if (SetProperty(ref workShiftChanged, value))
                {
                    HandleCloseAction();
                }
            }
        }

        /// <summary>
        /// Like AssignmentsChanged, a real change re-evaluates whether a save must run on close.
        /// </summary>
        public bool WorkShiftPartiallyActivated
        {
            get => workShiftPartiallyActivated;
            set
            {
                if (SetProperty(ref workShiftPartiallyActivated, value))
                {
                    HandleCloseAction();
                }
            }
        }

        public bool WarnOnInvalidAssignment
        {
            get => warnOnInvalidAssignment;
            set => SetProperty(ref warnOnInvalidAssignment, value);
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even for an unchanged value, unlike the
        /// SetProperty-based properties above.
        /// </summary>
        public bool IsSavingShift
        {
            get => isSavingShift;
            set
            {
                isSavingShift = value;
                OnPropertyChanged(nameof(IsSavingShift));
            }
        }

        /// <summary>
        /// Progress value written by the save timer, running from 0 up to SaveShiftCompleteCount.
        /// </summary>
        public int SaveShiftCurrentCount
        {
            get => saveShiftCurrentCount;
            set
            {
                saveShiftCurrentCount = value;
                OnPropertyChanged(nameof(SaveShiftCurrentCount));
            }
        }

        /// <summary>
        /// Fixed end of the progress range; StopSaveShiftTimer jumps the count straight to this
        /// value.
        /// </summary>
        public int SaveShiftCompleteCount => 500;

        #region Save

        /// <summary>
        /// Returns true only when the save, and the activation if SaveCommandStartsShift, both
        /// completed. It returns false when a check blocks, the user declines or an exception
        /// occurs. All checks run before the progress timer starts, so a declined dialog never
        /// shows progress.
        /// </summary>
        private async Task<bool> Save()
        {
            ShellViewModel.History.AddAction("MainView", nameof(Save));

            // Assignments without a device block the save outright, with no option to save anyway.
            if (CheckForAssignmentsWithoutDevice())
            {
                ShellViewModel.ShowInformationDialog(
                    "Save forbidden",
                    "There are one or more assignments to a user without phone!",
                    FeedbackKind.Error);
                return false;
            }

            if (!await ConfirmAndValidateAssignments())
            {
                return false;
            }

            // The logged-on check applies only when saving also starts the shift and device-less
            // assignments are allowed.
            if (SaveCommandStartsShift && DeviceWithUserModel.AllowDeviceLessAssignments && !ConfirmNotLoggedInStatus())
            {
                return false;
            }

            try
            {
                StartSaveShiftTimer();
                // Marshalled to the UI thread so the bound progress indicator updates even if the
                // continuation runs elsewhere.
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = true);

                using (new WaitCursor(BusyWaiter, nameof(Save)))
                {
                    await DoSave();

                    // An exception from either DoSave or DoActivation lands in the same catch,
                    // which picks its dialog from SaveCommandStartsShift rather than from which
                    // step threw.
                    if (SaveCommandStartsShift)
                    {
                        await DoActivation(SelectedWorkShift);
                    }

                    // The just-saved reset runs inside the wait cursor and before the finally
                    // block stops the timer.
                    SetJustSavedState();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = false);
                ShellViewModel.History.AddException(ex, "MainView", nameof(Save));
                if (SaveCommandStartsShift)
                {
                    ShellViewModel.ShowInformationDialog(
                        InformationDialog.InformationDialog.DialogStyle.Enhanced,
                        Strings.MainView_Activate_Failed_Title,
                        Strings.MainView_Activate_Failed_Message,
                        FeedbackKind.Error);
                }
                else
                {
                    ShellViewModel.ShowInformationDialog(
                        Strings.MainView_SaveButton_Title,
                        Strings.MainView_Save_Failed_Message,
                        FeedbackKind.Error);
                }
            }
            finally
            {
                // Runs on success, on failure and on early return alike: the count jumps to
                // complete before the indicator is hidden.
                StopSaveShiftTimer();
                await Task.Delay(100); // Otherwise the <Working...> condition is exiting to fast
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = false);
            }

            return false;
        }

        #endregion

        #region Cancel

        /// <summary>
        /// Asks for confirmation and only logs the choice when it is declined. On confirmation it
        /// reloads the assignments through RefreshAssignments(false), clears every pending-change
        /// flag and the undo history, and recomputes whether invalid assignments remain.
        /// </summary>
        private async void Cancel()
        {
            ShellViewModel.History.AddAction("MainView", nameof(Cancel));
            if (!ShellViewModel.ShowConfirmationDialog(
                LanguageResources.Strings.MainView_RevertWarning_Title,
                LanguageResources.Strings.MainView_RevertWarning_Message,
                LanguageResources.Strings.MainView_RevertWarning_Question,
                FeedbackKind.Warning))
            {
                ShellViewModel.History.AddAction("MainView", nameof(Cancel), "Canceled");
                return;
            }

            ShellViewModel.History.AddAction("MainView", nameof(Cancel), "Confirmed");
            using (new WaitCursor(BusyWaiter, nameof(Cancel)))
            {
                IsLoading = true;
                await RefreshAssignments(false);
                IsLoading = false;

                AssignmentsChanged = false;
                // && binds tighter than ||, so the flag stays true when the shift reports its own
                // changes, or when it is the only shift and is not active. For example, a single
                // inactive, unchanged shift still gives true.
                WorkShiftChanged = selectedWorkShift.IsChanged || WorkShifts.Count == 1 && !selectedWorkShift.IsActive;
                WorkShiftPartiallyActivated = selectedWorkShift.IsPartiallyActivated;
                DeselectStaffAndDevice();
                assignmentHistory.Clear();
                UndoCommand.RaiseCanExecuteChanged();
                HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            }
        }

        #endregion

        #region Activate

        /// <summary>
        /// Unlike Save, the timer and IsSavingShift start before validation, so progress shows
        /// while the dialogs are open; the early returns still pass through the finally block. A
        /// save runs only for pending changes, then the shift is activated and marked active
        /// through the facade.
        /// </summary>
        private async void Activate()
        {
            try
            {
                ShellViewModel.History.AddAction("MainView", nameof(Activate));

                StartSaveShiftTimer();
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = true);

                using (new WaitCursor(BusyWaiter, nameof(Activate)))
                {
                    if (!await ConfirmAndValidateAssignments())
                    {
                        return;
                    }

                    if (DeviceWithUserModel.AllowDeviceLessAssignments && !ConfirmNotLoggedInStatus())
                    {
                        return;
                    }

                    if (AssignmentsChanged || WorkShiftChanged || !phoneChangeNames.IsNullOrEmpty())
                    {
                        await DoSave();
                    }

                    await DoActivation(SelectedWorkShift);

                    await UniteFacade.WorkShifts.SetActive(SelectedWorkShift.Id);

                    // Partial activation is part of this test but not of the save test above, so
                    // an activation of a partially activated shift with no other change skips
                    // DoSave and still does the full just-saved reset.
                    if (AssignmentsChanged || WorkShiftChanged || WorkShiftPartiallyActivated || !phoneChangeNames.IsNullOrEmpty())
                    {
                        SetJustSavedState();
                    }
                    else
                    {
                        // Nothing was pending, so only the selection is cleared and the
                        // database-assignment flag is refreshed.
                        DeselectStaffAndDevice();
                        UserAssignmentsExistInDatabase = GetUserAssignments().Any();
                    }
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = false);
                ShellViewModel.History.AddException(ex, "MainView", nameof(Activate));
                ShellViewModel.ShowInformationDialog(
                    InformationDialog.InformationDialog.DialogStyle.Enhanced,
                    LanguageResources.Strings.MainView_Activate_Failed_Title,
                    LanguageResources.Strings.MainView_Activate_Failed_Message,
                    FeedbackKind.Error);
            }
            finally
            {
                StopSaveShiftTimer();
                await Task.Delay(100); // Otherwise the <Working...> condition is exiting to fast
                Application.Current.Dispatcher.Invoke(() => IsSavingShift = false);
            }
        }

        /// <summary>
        /// Shows the indication immediately. The System.Threading.Timer fires once after three
        /// seconds, because a period of -1 ms disables repetition, and runs on a thread-pool
        /// thread. It then recomputes UserAssignmentsExistInDatabase and clears WasJustSaved. Each
        /// call replaces the justSavedTimer reference.
        /// </summary>
        private void StartWasJustSavedIndication()
        {
            WasJustSaved = true;
            UserAssignmentsExistInDatabase = true;
            justSavedTimer = new Timer(o =>
            {
                UserAssignmentsExistInDatabase = GetUserAssignments().Any();
                WasJustSaved = false;
            }, null, TimeSpan.FromSeconds(3), TimeSpan.FromMilliseconds(-1));
        }

        /// <summary>
        /// Each flag setter re-runs HandleCloseAction, so a close-time save stays registered only
        /// if a pending change survives the reset, such as a lone inactive shift keeping
        /// WorkShiftChanged true.
        /// </summary>
        private void SetJustSavedState()
        {
            WarnOnInvalidAssignment = true;
            AssignmentsChanged = false;
            WorkShiftChanged = WorkShifts.Count == 1 && !selectedWorkShift.IsActive;
            // True only with more than one shift and none active: three inactive shifts give true,
            // while a single shift always gives false.
            NoShiftIsStarted = WorkShifts.Count > 1 && WorkShifts.All(ws => !ws.IsActive);
            WorkShiftPartiallyActivated = false;
            PhoneChangeNames = null;
            DeselectStaffAndDevice();
            assignmentHistory.Clear();
            UndoCommand.RaiseCanExecuteChanged();
            StartWasJustSavedIndication();
        }

        #endregion

        #region Common Activate/Save Methods

        /// <summary>
        /// Validates the unit roles together with the roles of every location. If problems exist,
        /// the user chooses "Save anyway" or "Show me"; choosing "Show me" hands the problems to
        /// UpdateAssignmentsNeeded for display and returns false. Otherwise the displayed list is
        /// cleared with an empty array and true is returned.
        /// </summary>
        private async Task<bool> ConfirmAndValidateAssignments()
        {
            var assignmentsToUpdate = await ValidateAssignments(
              UnitRoles, LocationsWithRoles.SelectMany(lwr => lwr.Roles).ToList());
            if (assignmentsToUpdate.Any())
            {
                if (!ShellViewModel.ShowConfirmationDialog(
                  LanguageResources.Strings.ApplicationName,
                  LanguageResources.Strings.Shell_ConfirmCloseOrLogout_Message,
                  "",
                  FeedbackKind.Warning,
                  LanguageResources.Strings.CommonDialog_SaveAnyway,
                  LanguageResources.Strings.CommonDialog_ShowMe))
                {
                    UpdateAssignmentsNeeded(assignmentsToUpdate);
                    return false;
                }
            }

            UpdateAssignmentsNeeded(Array.Empty<AssignmentValidationModel>());
            return true;
        }

        /// <summary>
        /// The "all" case is tested first, so when both flags are true only the all-offline message
        /// appears. Either dialog returns whether the user accepted, and with nobody offline the
        /// method returns true without a dialog.
        /// </summary>
        private bool ConfirmNotLoggedInStatus()
        {
            var (someNeedLogOn, allNeedLogOn) = ValidateLoggedInUsers(
              UnitRoles, LocationsWithRoles.SelectMany(lwr => lwr.Roles).ToList());

            if (allNeedLogOn)
            {
                return ShellViewModel.ShowConfirmationDialog(
                    LanguageResources.Strings.ApplicationName,
                    LanguageResources.Strings.MainView_All_UsersOffline_Statement,
                    "",
                    FeedbackKind.Warning,
                    LanguageResources.Strings.CommonDialog_SaveAnyway).Accepted;
            }

            if (someNeedLogOn)
            {
                return ShellViewModel.ShowConfirmationDialog(
                    LanguageResources.Strings.ApplicationName,
                    LanguageResources.Strings.MainView_UsersOffline_Statement,
                    "",
                    FeedbackKind.Warning,
                    LanguageResources.Strings.CommonDialog_SaveAnyway).Accepted;
            }

            return true;
        }

        /// <summary>
        /// Re-runs the same validation as ConfirmAndValidateAssignments and publishes the result,
        /// without asking the user anything.
        /// </summary>
        private async void UpdateNeededAssignments()
        {
            var assignmentsToUpdate = await ValidateAssignments(
              UnitRoles,
              LocationsWithRoles.SelectMany(lwr => lwr.Roles).ToList());

            UpdateAssignmentsNeeded(assignmentsToUpdate);
        }

        #endregion

        #region Save Shift

        /// <summary>
        /// Resets the tick counter and count before starting, so every run begins from zero.
        /// </summary>
        private void StartSaveShiftTimer()
        {
            saveShiftElapsedTime = 0;
            SaveShiftCurrentCount = 0;
            saveShiftTimer.Start();
        }

        private void StopSaveShiftTimer()
        {
            saveShiftTimer.Stop();
            SaveShiftCurrentCount = SaveShiftCompleteCount;
        }

        /// <summary>
        /// Computes count = 500 × (1 − e^(−t/20)), where t is the tick counter incremented before
        /// use. The first tick gives about 24, tick 20 gives 316 and tick 60 gives 475. The curve
        /// approaches 500 but never reaches it, which is why StopSaveShiftTimer sets it explicitly.
        /// </summary>
        private void OnSaveShiftTimerEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            var complete = (double)SaveShiftCompleteCount;
            var when_infinity = 1;
            var decay_pr_second = 20d;
            SaveShiftCurrentCount = Convert.ToInt32(complete * (when_infinity - Math.Exp(-(++saveShiftElapsedTime) / decay_pr_second)));
        }

        #endregion

        #region Search Staff

        public DelegateCommand SearchStaffCommand { get; }

        /// <summary>
        /// Emptying the text leaves search mode first, so the following filter applies to the local
        /// Staff list; every change refilters.
        /// </summary>
        public string SearchStaffText
        {
            get => searchStaffText;
            set
            {
                SetProperty(ref searchStaffText, value);
                if (searchStaffText.IsNullOrEmpty())
                {
                    ShowSearchStaffList = false;
                    IsEmptySearch = false;
                }

                FilterActiveStaffList();
            }
        }

        public string LastSearchStaffText
        {
            get => lastSearchStaffText;
            set => SetProperty(ref lastSearchStaffText, value);
        }

        public bool ShowSearchStaffList
        {
            get => showSearchStaffList;
            set => SetProperty(ref showSearchStaffList, value);
        }

        public bool IsEmptySearch
        {
            get => isEmptySearch;
            set => SetProperty(ref isEmptySearch, value);
        }

        public ObservableCollection<DeviceWithUserModel> SearchStaff { get; }

        /// <summary>
        /// Filters whichever list is active. A queued dispatcher callback then inspects its default
        /// view: a single match is auto-selected, otherwise the current selection is re-assigned.
        /// Because the callback runs later, it reads showSearchStaffList and searchStaffText as
        /// they are at that time, not at the call.
        /// </summary>
        private void FilterActiveStaffList()
        {
            FilterList(searchStaffText, showSearchStaffList ? SearchStaff : Staff);

            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(
                  showSearchStaffList ? SearchStaff : Staff);
                if (collectionView != null)
                {
                    if (collectionView.Count == 1)
                    {
                        collectionView.MoveCurrentToFirst();
                        SelectedStaff = collectionView.CurrentItem as DeviceWithUserModel;
                    }
                    else if (SelectedStaff != null)
                    {
                        // Clearing and then restoring the same item makes the setter see two
                        // changes, so a setter that skips unchanged values still runs.
                        var currentStaff = SelectedStaff;
                        SelectedStaff = null;
                        SelectedStaff = currentStaff;
                    }

                    LastSearchStaffText = searchStaffText;
                    // Only reports an empty result in search mode; an empty local list never sets
                    // this flag.
                    IsEmptySearch = showSearchStaffList && collectionView.IsEmpty;
                }
            });
        }

        /// <summary>
        /// Does nothing when the user can only handle itself or the text is empty. Otherwise it
        /// rebuilds SearchStaff as the current Staff followed by every other non-hidden user, in
        /// natural display-name order. The parameter only gates the search; the later filter uses
        /// the searchStaffText field.
        /// </summary>
        private async Task DoSearchAllStaff(string searchText)
        {
            using (new WaitCursor(BusyWaiter, nameof(DoSearchAllStaff)))
            {
                if (UserCanOnlyHandleItself || searchText.IsNullOrEmpty())
                {
                    return;
                }

                // Start with a copy of the assigned users
                SearchStaff.Clear();
                IsEmptySearch = false;
                SearchStaff.AddRange(Staff);

                // Then add the other users
                var allUsers = await UniteFacade.Users.GetAll();
                // Users already in Staff are excluded by id, so each user appears once in
                // SearchStaff.
                var others = (from user in allUsers
                              where !user.IsHidden
                              where Staff.All(staff => staff.User.Id != user.Id)
                              select new DeviceWithUserModel(user))
                             .OrderBy(staff => staff.DisplayName, new NaturalSortComparer());
                foreach (var otherStaff in others.ToList())
                {
                    DereferenceStaff(otherStaff, UniteFacade);

                    SearchStaff.Add(otherStaff);
                }

                ShowSearchStaffList = true;
                FilterActiveStaffList();
            }
        }

        /// <summary>
        /// Searches only SearchStaff; both a null id and an id with no match return null.
        /// </summary>
        private DeviceWithUserModel FindSearchedStaff(int? userId)
        {
            if (!userId.HasValue)
            {
                return null;
            }

            return SearchStaff.FirstOrDefault(staff => staff.User?.Id == userId.Value);
        }

        /// <summary>
        /// Inserts at the natural-sort position by display name and selects the new entry. Clearing
        /// the search text then leaves search mode and refilters the local list.
        /// </summary>
        private void AddStaffToList(DeviceWithUserModel newStaff)
        {
            Staff.AddOrdered(newStaff, (x, y) => new NaturalSortComparer().CompareTo(x.DisplayName, y.DisplayName));
            SelectedStaff = newStaff;
            SearchStaffText = null;
        }

        #endregion

        #region Search Device

        public DelegateCommand SearchDeviceCommand { get; }

        /// <summary>
        /// Same pattern as SearchStaffText: empty text leaves device search mode before the list is
        /// refiltered.
        /// </summary>
        public string SearchDevicesText
        {
            get => searchDevicesText;
            set
            {
                SetProperty(ref searchDevicesText, value);
                if (searchDevicesText.IsNullOrEmpty())
                {
                    ShowSearchDeviceList = false;
                    IsEmptyDeviceSearch = false;
                }

                FilterActiveDeviceList();
            }
        }

        /// <summary>
        /// Works like FilterActiveStaffList but without re-selecting an existing choice. It also
        /// decides the hospital device search button: shown when the user may handle others, no
        /// search list is active, and either text is typed or the local Devices list is empty. With
        /// empty text and no local devices, the button appears.
        /// </summary>
        private void FilterActiveDeviceList()
        {
            FilterList(searchDevicesText, showSearchDeviceList ? SearchDevices : Devices);

            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(
                  showSearchDeviceList ? SearchDevices : Devices);
                if (collectionView != null)
                {
                    if (collectionView.Count == 1)
                    {
                        collectionView.MoveCurrentToFirst();
                        SelectedDevice = collectionView.CurrentItem as DeviceWithUserModel;
                    }

                    LastSearchDevicesText = searchDevicesText;
                    IsEmptyDeviceSearch = showSearchDeviceList && collectionView.IsEmpty;
                    ShowSearchHospitalDeviceButton = !UserCanOnlyHandleItself
                      && !showSearchDeviceList
                      && (!string.IsNullOrEmpty(searchDevicesText) || !Devices.Any());
                }
            });
        }

        public string LastSearchDevicesText
        {
            get => lastSearchDevicesText;
            set => SetProperty(ref lastSearchDevicesText, value);
        }

        public bool ShowSearchDeviceList
        {
            get => showSearchDeviceList;
            set => SetProperty(ref showSearchDeviceList, value);
        }

        /// <summary>
        /// Written only by the dispatcher callback in FilterActiveDeviceList.
        /// </summary>
        public bool ShowSearchHospitalDeviceButton
        {
            get => showSearchHospitalDeviceButton;
            set => SetProperty(ref showSearchHospitalDeviceButton, value);
        }

        public bool IsEmptyDeviceSearch
        {
            get => isEmptyDeviceSearch;
            set => SetProperty(ref isEmptyDeviceSearch, value);
        }

        public ObservableCollection<DeviceWithUserModel> SearchDevices { get; }

        #endregion
    }
}
