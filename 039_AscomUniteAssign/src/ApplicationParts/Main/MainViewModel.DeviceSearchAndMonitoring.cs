/*
 * Builds the device search list and keeps the main view's models in step with live repository
 * events. A search merges the known Devices with Bluetooth and B2 device addresses not yet among
 * them, resolves each new one, and filters the list's default collection view so that every typed
 * term must begin a word in one of several device or user fields. The monitoring part subscribes
 * to facade refresh events: patient changes move patient infos between location rows, user and
 * device connection changes re-notify matching staff, devices and roles, and activation notices
 * for the selected work shift raise partial-activation dialogs or ask the refresh manager to
 * reload the shift selector.
 */
namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Printing;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Xps;

    using Ascom.Unite.Assign.ApplicationParts.InformationDialog;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.ApplicationProperties;
    using Ascom.Unite.Assign.Common;
    using Ascom.Unite.Assign.Controls;
    using Ascom.Unite.Assign.Data;
    using Ascom.Unite.Assign.LocalizedResources;
    using Ascom.Unite.Assign.Models;
    using Ascom.Unite.UtilityLibrary;
    using Ascom.Unite.UtilityLibrary.DotNet;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using Prism.Logging;

    #endregion

    public partial class MainViewModel : ViewModelBase
    {
        #region Search Devices

        async Task DoSearchAllDevices(string searchText)
        {
            // The wait cursor is disposed only when the using block ends, so the busy state covers
            // every awaited call below, including the early return.
            using (new WaitCursor(BusyWaiter)) {
                // With empty text and a non-empty Devices list, SearchDevices and its current
                // filter are left exactly as they were.
                if (string.IsNullOrEmpty(searchText) &&
                    Devices.Any()) {
                    return;
                }

                SearchDevices.Clear();
                IsEmptyDeviceSearch = false;

                // Known devices go in first and keep their own order; the unknown Bluetooth and B2
                // addresses are appended after them.
                SearchDevices.AddRange(Devices);

                // Ordinal ordering compares character codes, so a CallId of "B10" sorts before
                // "B2" because '1' is lower than '2'.
                var btDevices = (await UniteFacade.DeviceAddresses.GetAll())
                    .Where(phone =>
                        phone.Kind == DeviceAddressKindModel.Bluetooth
                         || phone.Kind == DeviceAddressKindModel.B2)
                    .Where(phone =>
                        // bt device is not already known in DataBase
                        Devices.All(item => item.Device.Id != phone.Id))
                    .OrderBy(phone => phone.CallId, StringComparer.Ordinal)
                    .Select(phone => new DeviceWithUserModel(phone)).ToList();

                // Each device is resolved and awaited before it is added, so the list grows one
                // device at a time.
                foreach (var device in btDevices) {
                    await DereferenceDevice(device, UniteFacade);
                    SearchDevices.Add(device);
                }

                FilterList(searchText, SearchDevices);

                ShowSearchDeviceList = true;
                ShowSearchHospitalDeviceButton = false;
                FilterActiveDeviceList();
            }
        }

        void AddDeviceToList(DeviceWithUserModel newDevice)
        {
            // The device is inserted at its ordinal CallId position, becomes the selection, and
            // the search text is cleared.
            Devices.AddOrdered(newDevice, (x, y) => string.CompareOrdinal(x.CallId, y.CallId));
            SelectedDevice = newDevice;
            SearchDevicesText = null;
        }
        #endregion

        #region Predicates
        void FilterList(string searchText, object sourceList)
        {
            // The filter is set on the collection's default view, which every binding to that same
            // collection shares.
            var view = CollectionViewSource.GetDefaultView(sourceList);
            if (view == null) {
                return;
            }

            // Removing the filter and refreshing shows all items again.
            if (String.IsNullOrEmpty(searchText)) {
                view.Filter = null;
                view.Refresh();
                return;
            }

            // Compare options are derived once from the whole search text and reused for every
            // term.
            var options = AdvancedSearch.GetCompareOptions(CultureInfo.CurrentCulture.CompareInfo, searchText);
            // Runs of spaces or tabs yield no empty terms: "ab  cd" becomes ["ab", "cd"], while
            // text of only whitespace yields no terms at all.
            var parts = searchText.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            // The cast expects every item in the collection to be a DeviceWithUserModel; any other
            // item type throws InvalidCastException when filtered.
            view.Filter = item => FilterPredicate((DeviceWithUserModel)item, parts, options);
        }

        /// <summary>
        /// Terms are combined with AND and fields with OR: for "smith 12" an item passes only if
        /// some field has a word starting with "smith" and some field, possibly another, has a word
        /// starting with "12". With no terms, All returns true and every item passes.
        /// </summary>
        private static bool FilterPredicate(DeviceWithUserModel item, string[] searchParts, CompareOptions options)
        {
            var compareInfo = CultureInfo.CurrentCulture.CompareInfo;

            // The Kind field is matched by its enum name, so typing "Bluetooth" finds Bluetooth
            // devices; when Device is null the whole chain is null and that field cannot match.
            return searchParts.All(pattern =>
                SomeWordStartsWith(item.DisplayName, pattern, compareInfo, options)
                || SomeWordStartsWith(item.Device?.DeviceId, pattern, compareInfo, options)
                || SomeWordStartsWith(item.Device?.NumberAddress, pattern, compareInfo, options)
                || SomeWordStartsWith(item.Device?.Kind.ToString(), pattern, compareInfo, options)
                || SomeWordStartsWith(item.User?.OrganizationsByNameFull, pattern, compareInfo, options)
                || SomeWordStartsWith(item.User?.Title, pattern, compareInfo, options)
                || SomeWordStartsWith(item.CallId, pattern, compareInfo, options));
        }
        #endregion

        private static bool SomeWordStartsWith(string text, string pattern, CompareInfo compareInfo, CompareOptions options)
        {
            // Missing or empty fields never match, so items without a Device or User only match on
            // their other fields.
            if (String.IsNullOrEmpty(text)) {
                return false;
            }

            return AdvancedSearch.SomeWordBeginsWith(compareInfo, text, pattern, options);
        }

        #region Monitoring Model Updates
        // monitors desired updates only
        private async void SetPatientInformationForBeds()
        {
            // Patients are fetched once and then shared out to the rows.
            var patientInformations = await UniteFacade.Patients.GetPatients();

            // Extra rows are skipped; every other row gets the patients admitted to any location
            // it contains, and a row with no such patient is cleared by calling Set with no
            // arguments.
            foreach (var locationWithRole in LocationsWithRoles.Where(loc => !loc.IsExtraRow)) {

                var infos = patientInformations
                    .Where(pi => locationWithRole.ContainsLocation(pi.AdmittedLocationId)).ToArray();
                if (infos.Any()) {
                    locationWithRole.Patients?.Set(infos);
                }
                else {
                    locationWithRole.Patients?.Set();
                }
            }
        }

        void HandlePatientInformationAdded(int locationId, params PatientDemographicsDataModel[] patientInfos)
        {
            // If no row holds the location, or the row has no Patients collection, the added infos
            // are ignored.
            FindLocationWithRoleForLocation(locationId)?.Patients?.Add(patientInfos);
        }

        void HandlePatientInformationDeleted(int locationId, params PatientDemographicsDataModel[] patientInfos)
        {
            FindLocationWithRoleForLocation(locationId)?.Patients?.Remove(patientInfos);
        }

        void HandlePatientInformationUpdated(PatientDemographicsDataModel patientInfo)
        {
            // Removing by patient Id from its current row, then adding to the row for the new
            // admitted location, moves a patient between rows; if the location is unchanged the
            // patient is removed and re-added to the same row.
            FindLocationWithRoleWithPatientInfo(patientInfo.Id)?.Patients.Remove(patientInfo);
            FindLocationWithRoleForLocation(patientInfo.AdmittedLocationId)?.Patients.Add(patientInfo);
        }

        void StartListeningForPatientInfoChanges()
        {
            // The subscription is made only when EHR information is present; stopping checks the
            // same flag, so subscribe and unsubscribe stay paired.
            if (UniteFacade.Patients.HasEHRInformation) {
                UniteFacade.Patients.Refreshed += OnPatientsRefreshed;
            }
        }

        void OnPatientsRefreshed(object sender,
            RepositoryRefreshEventArgs<PatientDemographicsDataModel> e)
        {
            // Updates are applied first, then deletions and additions grouped by admitted location
            // so each row gets one call per event: three added patients, two at location 5 and one
            // at 7, lead to two Add calls.
            e.Updated.ForEach(HandlePatientInformationUpdated);
            e.Deleted.GroupBy(pi => pi.AdmittedLocationId)
                .ForEach(group =>
            {
                HandlePatientInformationDeleted(group.Key, group.ToArray());
            });
            e.Added.GroupBy(pi => pi.AdmittedLocationId)
                .ForEach(group =>
                {
                    HandlePatientInformationAdded(group.Key, group.ToArray());
                });
        }

        void StopListeningForPatientInfoChanges()
        {
            if (UniteFacade.Patients.HasEHRInformation) {
                UniteFacade.Patients.Refreshed -= OnPatientsRefreshed;
            }
        }

        void StartListeningForModelChanges()
        {
            // A new refresh manager is created on each call, and its two refresh events are wired
            // to the shift selector and assignment handlers.
            refreshManager = new MainViewRefreshManager();
            refreshManager.ShiftSelectorRefresh += OnShiftSelectorRefresh;
            refreshManager.AssignmentsAndLocationsRefresh += OnAssignmentsAndLocationsRefresh;

            UniteFacade.Users.Refreshed += OnUsersRefreshed;
            UniteFacade.DeviceAddresses.Refreshed += OnDeviceAddressesRefreshed;
            UniteFacade.DeviceAddresses.UserDeviceConnected += OnUserDeviceConnected;
            UniteFacade.DeviceAddresses.UserDeviceDisconnected += OnUserDeviceDisconnected;
            UniteFacade.RtlsBadges.Refreshed += OnRtlsBadgesRefreshed;
            UniteFacade.WorkShifts.Refreshed += OnWorkShiftsRefreshed;
            UniteFacade.WorkShifts.WorkShiftActivated += OnWorkShiftActivated;
            UniteFacade.Locations.Refreshed +=
                OnLocationsRefreshed;
            UniteFacade.Locations.LocationSwingUpdated += OnLocationSwingUpdated;
            UniteFacade.Locations.HiddenLocationsUpdated += OnHiddenLocationsUpdated;

            UniteFacade.AssignmentRoles.Refreshed +=
                OnAssignmentRolesRefreshed;

            UniteFacade.Events.Refreshed += OnEventsRefreshed;
            UniteFacade.Events.EventLocationRelationsUpdated += OnEventLocationRelationsRefreshed;
        }

        void OnUserDeviceDisconnected(object sender, (int userId, int deviceId) e)
        {
            OnDeviceConnectedOrDisconnected(e, false);
        }

        void OnUserDeviceConnected(object sender, (int userId, int deviceId) e)
        {
            OnDeviceConnectedOrDisconnected(e, true);
        }

        void OnDeviceConnectedOrDisconnected((int userId, int deviceId) e, bool connected)
        {
            // Staff entries are matched by user Id only, while device entries below are matched by
            // device Id.
            Staff.Where(s => s.User.Id == e.userId).ForEach(s => { s.NotifyChanged(); });
            SearchStaff.Where(s => s.User.Id == e.userId).ForEach(s => { s.NotifyChanged(); });
            // The async lambdas are not awaited by ForEach, so this method returns before devices
            // finish resolving; each device is notified only after its own resolution on connect,
            // or at once on disconnect.
            Devices.Where(d => d.Device?.Id == e.deviceId)
                .ForEach(async d =>
                {
                    if (connected) {
                        await DereferenceDevice(d, UniteFacade);
                    }

                    d.NotifyChanged();
                });
            SearchDevices.Where(d => d.Device?.Id == e.deviceId)
                .ForEach(async d =>
                {
                    if (connected) {
                        await DereferenceDevice(d, UniteFacade);
                    }
                    d.NotifyChanged();
                });
            // Roles in every location row are notified when the user or device matches either
            // their assigned or inherited holder.
            LocationsWithRoles.SelectMany(lwr => lwr.Roles).Where(
                    role => role.Assigned?.User?.Id == e.userId ||
                        role.Inherited?.User?.Id == e.userId ||
                        role.Assigned?.Device?.Id == e.deviceId ||
                        role.Inherited?.Device?.Id == e.deviceId)
                .ForEach(role => role.NotifyChanged());

            // Unit roles are checked against the assigned holder only.
            UnitRoles.Where(
                    x => x.Assigned?.User?.Id == e.userId
                         || x.Assigned?.Device?.Id == e.deviceId)
                .ForEach(x => x.NotifyChanged());
        }

        void OnWorkShiftActivated(
            object sender,
            Services.DataContracts.Notification.WorkShiftNotification notification)
        {
            // Notifications for shifts other than the selected one are ignored.
            if (notification.WorkShiftId != selectedWorkShift?.Id) {
                return; // this notification is not important
            }

            // The flag is set only when more than one shift exists and none is active, so a
            // database with a single shift never shows the shift list.
            NoShiftIsStarted = (WorkShifts.Count > 1 //to avoid displaying shiftlist for virgin dbs (25391)
                    && WorkShifts.All(ws => !ws.IsActive));

            var isOriginator = notification.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId;

            // A partial activation is fully handled by the dialogs there, and the refresh check
            // below is skipped.
            if (CheckForPartialActivation(notification)) {
                return; // this notification needs special handling
            }

            // The shift counts as modified if its active state differs from the one previously
            // recorded, or if the shift or its assignments have changes; only then, and only for a
            // notice started by another client, is the shift selector refreshed.
            var modified = selectedWorkShift.IsActive != previouslyActivated
                    || WorkShiftChanged || AssignmentsChanged;
            if (modified) {
                if (!isOriginator) {
                    // update task was triggered
                    // by someone else while the user was
                    // editing the selected work shift
                    refreshManager.ShiftSelectorNeedsRefresh(RefreshReason.WorkShiftActivation);
                }
            }
        }

        private bool CheckForPartialActivation(Services.DataContracts.Notification.WorkShiftNotification notification)
        {
            // Returns false, leaving normal handling to the caller, unless the notice is a partial
            // activation of the selected shift.
            if (!notification.IsPartiallyActivated
                || (notification.WorkShiftId != selectedWorkShift.Id)) {
                return false;
            }

            // partial activation of the selected shift was found.

            // initialization to show activation details
            selectedWorkShift.UnavailableIntegrationIds = string.Join(",", notification.UnavailableIntegrationIds);

            // The flag is raised before either dialog, so it is already set when the dialog is
            // shown.
            WorkShiftPartiallyActivated = true;

            var isOriginator = notification.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId;
            if (!isOriginator) {
                // A different client gets a warning; the originator gets the enhanced error dialog
                // below.
                ShellViewModel.ShowInformationDialog(Strings.MainView_Activation_by_other_client_Title,
                    Strings.MainView_Another_client_tried_to_activate_these_assignments
                    , FeedbackKind.Warning);

                WorkShiftPartiallyActivated = true;
            }
            else {
                // originator sees an error dialog
                ShellViewModel.ShowInformationDialog(
                    InformationDialog.DialogStyle.Enhanced,
                    Strings.MainView_Partial_Activation_Confirmation_Title,
                    Strings.MainView_PartialActivation_Message,
                    FeedbackKind.Error);

                WorkShiftPartiallyActivated = true;
            }


            return true;
        }

        private async Task ShowPartialActivationDetails()
        {
            // The comma-joined ids stored during partial activation, such as "3,8" for ids 3 and
            // 8, are parsed back into a list here.
            await ShowPartialActivationDetails(selectedWorkShift.UnavailableIntegrationIds.ToIntList());
        }

        private async Task ShowPartialActivationDetails(ICollection<int> unavailableIntegrationIds)
        {
            // All integrations are fetched and only those whose Id is in the list are kept, so ids
            // with no matching integration are silently left out.
            var integrationLites = await UniteFacade.Integrations.GetAll();
            var integrationKindText = string.Join(", ",
                integrationLites.Where(item => unavailableIntegrationIds.Contains(item.Id)
                    ).Select(item => item.IntegrationKind));

            // The message is the heading, a blank line, then the kinds joined by ", ".
            var message = $"{Strings.MainView_The_following_integration_s_could_not_be_activated}" +
                          $"{Environment.NewLine}{Environment.NewLine}" +
                          $"{integrationKindText}";

            ShellViewModel.ShowInformationDialog(
                Strings.MainView_Partial_Activation_Confirmation_Title,
                message, FeedbackKind.Warning);
        }

        #endregion
    }
}
