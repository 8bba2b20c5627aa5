/*
 * Saves per-assignment-area application settings for the work-shift settings shell and reacts to
 * settings notifications pushed by the server. Each save method sets a busy state under its own
 * name. It then calls SystemSetupFacade or CommandFacade, mostly with a key built from
 * CurrentAssignmentAreaForUnit.Id and the selected organization's server endpoint, and clears the
 * busy state when the call completes. The fire-and-forget savers update or restore their backing
 * field through the dispatcher and raise property-changed. The typed async helpers instead return
 * the value the caller should keep. Incoming notifications either patch one field, reload a whole
 * category, or are forwarded to StatusNotifications, and the Avaya flag is then pushed onto every
 * role collection.
 */
#nullable disable
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;

public partial class WorkShiftSettingsShellViewModel : ValidationObject
{
    /// <summary>
    /// A positive eventId is written as an int setting, while zero or a negative id deletes the
    /// setting instead. For example, eventId 0 takes the DeleteApplicationSetting branch. On
    /// failure selectedEvent is restored to oldEvent. On success nothing is assigned here, so the
    /// caller must already have stored the new event.
    /// </summary>
    private void TrySaveDefaultOverrideEventId(int eventId, EventLiteModel oldEvent)
    {
        BusyWaiter.SetBusyState(nameof (TrySaveDefaultOverrideEventId), true);
        Task saveEventIdTask = eventId > 0 ? SystemSetupFacade.Instance.AddOrUpdateApplicationIntSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetDefaultOverrideEventIdSettingsKey(this.CurrentAssignmentAreaForUnit.Id), eventId, null, this.selectedOrganization.Site.ServerEndpoint, null) : SystemSetupFacade.Instance.DeleteApplicationSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetDefaultOverrideEventIdSettingsKey(this.CurrentAssignmentAreaForUnit.Id), this.selectedOrganization.Site.ServerEndpoint, null);
        // ContinueWhenAll runs the callback whether or not the task faulted, so the busy state is
        // cleared on both success and failure.
        Task.Factory.ContinueWhenAll(new Task[]
        {
            saveEventIdTask
        }, tasks =>
        {
            BusyWaiter.SetBusyState(nameof (TrySaveDefaultOverrideEventId), false);
            if (saveEventIdTask.IsFaulted)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Settings_SaveOverrideEventId_Error_Title", "Settings_SaveOverrideEventId_Error_Text", ModalDialogIconType.Error);
                // The field reset and the property-changed raise are queued through the
                // dispatcher, so the UI sees the rollback from its own thread.
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.selectedEvent = oldEvent;
                    this.OnPropertyChanged<EventLiteModel>(() => this.SelectedEvent);
                });
            }
        });
    }

    /// <summary>
    /// Storing true deletes the setting and storing false writes false, so an absent key stands for
    /// true. The work-shift assignments of the current area are cleared in parallel for either
    /// value, so switching the tab mode in either direction wipes existing assignments. The field
    /// is set to the new value only after both tasks have finished without fault.
    /// </summary>
    private void TrySaveUsesAllAssignmentsTab(bool usesAllAssignmentsTab, bool oldValue)
    {
        BusyWaiter.SetBusyState(nameof (TrySaveUsesAllAssignmentsTab), true);
        Task saveSettingTask = usesAllAssignmentsTab ? SystemSetupFacade.Instance.DeleteApplicationSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetUsesAllEventTypeAssignmentsSettingsKey(this.CurrentAssignmentAreaForUnit.Id), this.selectedOrganization.Site.ServerEndpoint, null) : SystemSetupFacade.Instance.AddOrUpdateApplicationBoolSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetUsesAllEventTypeAssignmentsSettingsKey(this.CurrentAssignmentAreaForUnit.Id), usesAllAssignmentsTab, null, this.selectedOrganization.Site.ServerEndpoint, null);
        Task deleteEventAssignmentsTask = UserAssignmentFacade.Instance.ClearWorkShiftAssignmentsByAssignmentArea(this.CurrentAssignmentAreaForUnit.Id, null);
        Task.Factory.ContinueWhenAll(new Task[]
        {
            saveSettingTask,
            deleteEventAssignmentsTask
        }, tasks =>
        {
            BusyWaiter.SetBusyState(nameof (TrySaveUsesAllAssignmentsTab), false);
            // If either the save or the clear faulted, the dialog is shown and the field goes back
            // to oldValue.
            if (saveSettingTask.IsFaulted || deleteEventAssignmentsTask.IsFaulted)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Settings_SaveUsesAllEventAssignments_Error_Title", "Settings_SaveUsesAllEventAssignments_Error_Text", ModalDialogIconType.Error);
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.usesAllEventTypesTab = oldValue;
                    this.OnPropertyChanged<bool>(() => this.UsesAllAssignmentsTab);
                });
            }
            else
            {
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.usesAllEventTypesTab = usesAllAssignmentsTab;
                    this.OnPropertyChanged<bool>(() => this.UsesAllAssignmentsTab);
                });
            }
        });
    }

    /// <summary>
    /// The dock is stored as its enum name string, for example Dock.Left becomes "Left". The
    /// backing field changes only after the server call returns, and it changes to dock on success
    /// or back to oldValue on failure.
    /// </summary>
    private void TrySaveAlertTypeDock(Dock dock, Dock oldValue)
    {
        BusyWaiter.SetBusyState(nameof (TrySaveAlertTypeDock), true);
        SystemSetupFacade.Instance.AddOrUpdateApplicationStringSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetAlertTypeDockSettingsKey(this.CurrentAssignmentAreaForUnit.Id), dock.ToString(), null, this.selectedOrganization.Site.ServerEndpoint, null).ContinueWith(task =>
        {
            BusyWaiter.SetBusyState(nameof (TrySaveAlertTypeDock), false);
            if (task.IsFaulted)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Settings_SaveUsesAllEventAssignments_Error_Title", "Settings_SaveUsesAllEventAssignments_Error_Text", ModalDialogIconType.Error);
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.alertTypeDock = oldValue;
                    this.OnPropertyChanged<Dock>(() => this.SelectedAlertTypeDock);
                });
            }
            else
            {
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.alertTypeDock = dock;
                    this.OnPropertyChanged<Dock>(() => this.SelectedAlertTypeDock);
                });
            }
        });
    }

    /// <summary>
    /// No previous value is passed in, so a failed save sets the field to the negation of value.
    /// This assumes the setting was being toggled from its opposite.
    /// </summary>
    private void TrySaveExpandRoomsInRoleBasedAssign(bool value)
    {
        BusyWaiter.SetBusyState(nameof (TrySaveExpandRoomsInRoleBasedAssign), true);
        SystemSetupFacade.Instance.AddOrUpdateApplicationBoolSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetExpandRoomsInRoleBasedAssignSettingsKey(this.CurrentAssignmentAreaForUnit.Id), value, null, this.selectedOrganization.Site.ServerEndpoint, null).ContinueWith(task =>
        {
            BusyWaiter.SetBusyState(nameof (TrySaveExpandRoomsInRoleBasedAssign), false);
            if (task.IsFaulted)
            {
                // The error text is built inline here rather than read from the resource manager.
                CommonDialogHelpers.ShowInformationDialog(() => "Save error", () => "Server error when saving the setting whether to 'Show beds and toilets in their containing location'.", ModalDialogIconType.Error);
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.expandRoomsInRoleBasedAssign = !value;
                    this.OnPropertyChanged<bool>(() => this.ExpandRoomsInRoleBasedAssign);
                });
            }
            else
            {
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.expandRoomsInRoleBasedAssign = value;
                    this.OnPropertyChanged<bool>(() => this.ExpandRoomsInRoleBasedAssign);
                });
            }
        });
    }

    /// <summary>
    /// The method returns the value the caller should keep. That is whatever the facade call
    /// returns on success, or the current setting if the call throws. The key combines the area id
    /// with valueName, so each call site picks its own per-area setting.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> TrySaveBoolSetting(
    string valueName,
    bool setting,
    bool newValue)
    {
        bool result = newValue;
        BusyWaiter.SetBusyState(nameof (TrySaveBoolSetting), true);
        try
        {
            // The await is inside the try block, so any exception from the faulted server task is
            // caught below.
            result = await SystemSetupFacade.Instance.AddOrUpdateApplicationBoolSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetAssignmentAreaSettingsKey(this.CurrentAssignmentAreaForUnit.Id, valueName), newValue, null, this.selectedOrganization.Site.ServerEndpoint, null);
        }
        catch (Exception)
        {
            result = setting;
            CommonDialogHelpers.ShowInformationDialog(() => "Save error", () => "Server error when saving the setting '" + valueName + "'.", ModalDialogIconType.Error);
        }
        // The busy state is cleared on both paths because the exception is swallowed. The literal
        // must match nameof(TrySaveBoolSetting) so that the same busy entry is released.
        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("TrySaveBoolSetting", false));
        return result;
    }

    /// <summary>
    /// This is the int counterpart of TrySaveBoolSetting. It returns the server result on success
    /// or the unchanged setting on failure, for example setting 5 with newValue 10 yields 5 if the
    /// call throws.
    /// </summary>
    private async System.Threading.Tasks.Task<int> TrySaveIntSetting(
    string valueName,
    int setting,
    int newValue)
    {
        var result = newValue;
        BusyWaiter.SetBusyState(nameof (TrySaveIntSetting), true);
        try
        {
            result = await SystemSetupFacade.Instance.AddOrUpdateApplicationIntSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetAssignmentAreaSettingsKey(this.CurrentAssignmentAreaForUnit.Id, valueName), newValue, null, this.selectedOrganization.Site.ServerEndpoint, null);
        }
        catch (Exception)
        {
            result = setting;
            CommonDialogHelpers.ShowInformationDialog(() => "Save error", () => "Server error when saving the setting '" + valueName + "'.", ModalDialogIconType.Error);
        }
        // The literal must equal the name used when the busy state was set, or the busy entry
        // would stay set.
        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("TrySaveIntSetting", false));
        return result;
    }

    /// <summary>
    /// This is the string counterpart of TrySaveBoolSetting. A server error keeps the old setting
    /// string and shows a dialog naming valueName.
    /// </summary>
    private async System.Threading.Tasks.Task<string> TrySaveStringSetting(
    string valueName,
    string setting,
    string newValue)
    {
        string result = newValue;
        BusyWaiter.SetBusyState(nameof (TrySaveStringSetting), true);
        try
        {
            result = await SystemSetupFacade.Instance.AddOrUpdateApplicationStringSetting(Constants.PlatformApplicationIdentifierGuid, Constants.AssignApplication.GetAssignmentAreaSettingsKey(this.CurrentAssignmentAreaForUnit.Id, valueName), newValue, null, this.selectedOrganization.Site.ServerEndpoint, null);
        }
        catch (Exception)
        {
            result = setting;
            CommonDialogHelpers.ShowInformationDialog(() => "Save error", () => "Server error when saving the setting '" + valueName + "'.", ModalDialogIconType.Error);
        }
        // The busy state is cleared through the dispatcher after either outcome.
        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("TrySaveStringSetting", false));
        return result;
    }

    /// <summary>
    /// The setting is sent as a generic command under the "uniteassign" category with the key
    /// "AutoLockMinutes". It is not scoped to an assignment area, so it is shared by every area.
    /// </summary>
    private void SaveAutoLockMinutes()
    {
        BusyWaiter.SetBusyState(nameof (SaveAutoLockMinutes), true);
        ApplicationSettingAddOrUpdateLiteCommand updateCommand = new ApplicationSettingAddOrUpdateLiteCommand()
        {
            ApplicationIdentifier = Constants.PlatformApplicationIdentifierGuid,
            CategoryKey = "uniteassign",
            SettingKey = nameof (AutoLockMinutes),
            IntValue = new int?(this.autoLockMinutes)
        };
        // Only the busy state is handled after the command completes. No error dialog is shown and
        // autoLockMinutes is not reverted if the command fails.
        CommandFacade.Instance.SendCommand(updateCommand, null).ContinueWith(task => Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState(nameof (SaveAutoLockMinutes), false)));
    }

    /// <summary>
    /// The whole "uniteassign" category is loaded and the first "IsEnabled" setting across all
    /// returned categories is searched for. Its BoolValue becomes isAvayaIntegrationEnabled. A
    /// missing key or a null BoolValue yields false through GetValueOrDefault.
    /// </summary>
    private void GetCommonSettings()
    {
        BusyWaiter.SetBusyState(nameof (GetCommonSettings), true);
        string categoryKey = "uniteassign";
        CommandFacade.SendQuery<ApplicationSettingCategoryQueryResult>(new ApplicationSettingCategoryQuery(Constants.PlatformApplicationIdentifierGuid, categoryKey))
            .ContinueWith(task => Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                // IsFaulted is tested first because reading Result on a faulted task throws. The
                // Items?.Any() == true check treats null and empty lists alike.
                if (!task.IsFaulted && task.Result.Items?.Any() == true)
                {
                    WorkShiftSettingsShellViewModel settingsShellViewModel = this;
                    bool? nullable;
                    if (task.Result.Items == null)
                    {
                        nullable = new bool?();
                    }
                    else
                    {
                        var source = task.Result.Items.SelectMany(category => category.Settings).FirstOrDefault(setting => setting.SettingKey == "IsEnabled");
                        nullable = source == null ? new bool?() : source.BoolValue;
                    }
                    bool? nullable3 = nullable;
                    settingsShellViewModel.isAvayaIntegrationEnabled = nullable3.GetValueOrDefault();
                    // The new flag is copied onto the role models immediately, so the role UI
                    // reflects the reload.
                    this.SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit();
                }
                BusyWaiter.SetBusyState(nameof(GetCommonSettings), false);

                // An error dialog is shown when the query faulted or returned no items. The
                // short-circuit again keeps Result from being read on a faulted task.
                if (task.IsFaulted || task.Result.Items?.Any() != true)
                {
                    CommonDialogHelpers.ShowInformationDialog(new Func<string>("Error".ToString),
                        new Func<string>(("Cannot load category with key " + categoryKey).ToString), ModalDialogIconType.Error);
                }
            }));
    }

    /// <summary>
    /// This loads the "AvayaIntegration" category and sets isAvayaIntegrationEnabled from its
    /// "IsEnabled" setting, using the same null-to-false rule as GetCommonSettings. An empty or
    /// failed result shows a dialog with an information icon rather than an error icon.
    /// </summary>
    private void GetAvayaIntegrationSettings()
    {
        BusyWaiter.SetBusyState(nameof (GetAvayaIntegrationSettings), true);
        string categoryKey = "AvayaIntegration";
        CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(new ApplicationSettingLiteQuery(Constants.PlatformApplicationIdentifierGuid, categoryKey)).ContinueWith( 
            task => Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                // NullAsEmpty lets a null Items list count as empty instead of throwing.
                if (!task.IsFaulted && task.Result.Items.NullAsEmpty<ApplicationSettingLiteContract>().Any<ApplicationSettingLiteContract>())
                {
                    WorkShiftSettingsShellViewModel settingsShellViewModel = this;
                    bool? nullable1;
                    if (task.Result.Items == null)
                    {
                        nullable1 = new bool?();
                    }
                    else
                    {
                        // Each item is cast explicitly to ApplicationSettingAddOrUpdateLiteCommand
                        // to read SettingKey. Any item of another runtime type would throw
                        // InvalidCastException inside the dispatcher callback.
                        ApplicationSettingAddOrUpdateLiteCommand updateLiteCommand = (ApplicationSettingAddOrUpdateLiteCommand) task.Result.Items.FirstOrDefault<ApplicationSettingLiteContract>((System.Func<ApplicationSettingLiteContract, bool>) (s => ((ApplicationSettingAddOrUpdateLiteCommand) s).SettingKey == "IsEnabled"));
                        nullable1 = updateLiteCommand == null ? new bool?() : updateLiteCommand.BoolValue;
                    }
                    bool? nullable2 = nullable1;
                    settingsShellViewModel.isAvayaIntegrationEnabled = nullable2.GetValueOrDefault();
                    this.SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit();
                }
                BusyWaiter.SetBusyState(nameof (GetAvayaIntegrationSettings), false);
                if (task.IsFaulted || !task.Result.Items.NullAsEmpty<ApplicationSettingLiteContract>().Any<ApplicationSettingLiteContract>())
                    CommonDialogHelpers.ShowInformationDialog(() => "Error", () => "Cannot load category with key " + categoryKey, ModalDialogIconType.Information);
            }));
    }

    /// <summary>
    /// Notifications for any other application identifier are ignored. In the "uniteassign" and
    /// "AvayaIntegration" categories, a single-key update patches one field and a bulk change
    /// triggers a full category reload. Any other topic in those two categories is dropped.
    /// </summary>
    private void CheckForAssignSettings(NotificationData data)
    {
        SettingsNotification notification = SettingsNotification.Parse(data);
        if (!(notification.ApplicationIdentifier == Constants.PlatformApplicationIdentifierGuid))
            return;
        if (notification.CategoryKey == "uniteassign")
        {
            if (notification.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && notification.Key == "ExtendedAutoStartIsAllowed")
            {
                // The field is written on the notifying thread, and only the property-changed
                // raise is queued to the dispatcher.
                this.extendedAutoStartIsAllowed = notification.BoolValue.GetValueOrDefault();
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => this.OnPropertyChanged<bool>(() => this.AutoStartIsAllowed));
            }
            else
            {
                if (!(notification.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7"))
                    return;
                // A bulk add, update or delete may touch several keys, so the whole category is
                // fetched again rather than patched.
                this.GetCommonSettings();
            }
        }
        else if (notification.CategoryKey == "AvayaIntegration")
        {
            if (notification.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && notification.Key == "IsEnabled")
            {
                this.isAvayaIntegrationEnabled = notification.BoolValue.GetValueOrDefault();
                // Role models are touched only on the dispatcher thread, because
                // SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit updates bound UI models.
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => this.SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit());
            }
            else
            {
                if (!(notification.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7"))
                    return;
                this.GetAvayaIntegrationSettings();
            }
        }
        else if (notification.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId && this.CurrentAssignmentAreaForUnit != null)
            this.StatusNotifications.HandleSettingsNotification(notification, this.CurrentAssignmentAreaForUnit.Id);
    }

    /// <summary>
    /// Roles in AssignmentRolesByUnit get the flag only when the area's strategy is OnCall or
    /// OnCallWithRoles, while GeneralRoles and OnCallRoles take it unchanged. For example, with the
    /// flag true and any other strategy, the by-unit roles get false and the general roles get
    /// true.
    /// </summary>
    private void SetAvayaIntegrationIsEnabledInAssignmentRolesByUnit()
    {
        this.AssignmentRolesByUnit.ForEach<AssignmentRoleUiModel>((System.Action<AssignmentRoleUiModel>) (ar => ar.IsAvayaIntegrationEnabled = this.isAvayaIntegrationEnabled && this.CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf<WorkShiftStrategy>(WorkShiftStrategy.OnCall, WorkShiftStrategy.OnCallWithRoles)));
        this.GeneralRoles.ForEach<AssignmentRoleUiModel>((System.Action<AssignmentRoleUiModel>) (ar => ar.IsAvayaIntegrationEnabled = this.isAvayaIntegrationEnabled));
        this.OnCallRoles.ForEach<AssignmentRoleUiModel>((System.Action<AssignmentRoleUiModel>) (ar => ar.IsAvayaIntegrationEnabled = this.isAvayaIntegrationEnabled));
    }

    /// <summary>
    /// Each organization event whose Kind.IconRef is not Guid.Empty is renamed to its kind name, a
    /// hyphen and the name of the first assignment role that has an event level for that event. For
    /// example, kind "Call" and role "Nurse" give "Call-Nurse".
    /// </summary>
    private void CheckNamesOfExternalEvents()
    {
        IEnumerable<AssignmentRoleModel> allAssignmentRoles = this.GetAllAssignmentRoles();
        foreach (EventLiteModel externalEvent in this.OrganizationEvents.Where<EventLiteModel>(e => e.Kind.IconRef != Guid.Empty))
        {
            // First throws if no role references the event, so every such event must be linked to
            // at least one role's event levels.
            AssignmentRoleModel assignmentRoleModel = allAssignmentRoles.First<AssignmentRoleModel>(r => r.EventLevels.Any<EventLevelModel>(el => el.Event.Id == externalEvent.Id));
            externalEvent.Name = externalEvent.Kind.Name + "-" + assignmentRoleModel.Name;
            // The matching entry in StaticAssign.Events gets the same name, so both event lists
            // show the same label.
            if (this.StaticAssign.Events.Any<EventLiteModel>(e => e.Id == externalEvent.Id))
                this.StaticAssign.Events.First<EventLiteModel>(e => e.Id == externalEvent.Id).Name = externalEvent.Name;
        }
    }
}
